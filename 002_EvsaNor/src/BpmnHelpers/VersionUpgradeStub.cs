/*
 * Derives from the upgrade base class without overriding anything, so it keeps the inherited
 * behaviour.
 */
using EvsaNor.Upgrade;

namespace BpmnHelpers
{
    internal class VersionUpgradeStub : UpgradeToVersionBase
    {
    }
}
