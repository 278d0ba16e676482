// Stand-in declaration of the Active Accessibility IAccessible interface that the Office type library's command-bar interfaces inherit (Accessibility.dll is not referenced here): no members, the add-in uses none.
namespace Microsoft.Office.Core
{
    public interface IAccessible
    {
    }
}
