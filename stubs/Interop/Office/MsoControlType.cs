// Stand-in declaration of the Office type library's MsoControlType enum (the Office PIA is not on NuGet): only the values the add-in uses.
namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10,
    }
}
