// Stand-in declaration of the Office type library's CommandBars interface (the Office PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Core
{
    public interface CommandBars : System.Collections.IEnumerable
    {
        CommandBar this[object Index] { get; }

        CommandBar Add(object Name, object Position, object MenuBar, object Temporary);
    }
}
