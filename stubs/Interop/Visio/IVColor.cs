// Stand-in declaration of the Visio type library's IVColor interface (the Visio PIA is not on NuGet; its coclass name Color is left out, it would clash with System.Drawing.Color where a file imports both): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface IVColor
    {
        short Blue { get; }

        short Green { get; }

        short Red { get; }
    }
}
