// Stand-in declaration of the OLE Automation type library's (stdole) IPictureDisp interface (stdole.dll is not referenced here): no members, the add-in uses none.
namespace stdole
{
    public interface IPictureDisp
    {
    }
}
