// Stand-in declaration of the Visio type library's Shape interface (the Visio PIA is not on NuGet): as in the type library, its members are those of IVShape.
namespace Microsoft.Office.Interop.Visio
{
    public interface Shape : IVShape
    {
    }
}
