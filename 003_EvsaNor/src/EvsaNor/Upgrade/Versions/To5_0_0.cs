/*
 * Adds nothing to UpgradeToVersionBase; everything this step does is inherited.
 */
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using EvsaNor.BpmnImportExport.Mapper;

namespace EvsaNor.Upgrade.Versions
{
    class To5_0_0 : UpgradeToVersionBase
    {
    }
}
