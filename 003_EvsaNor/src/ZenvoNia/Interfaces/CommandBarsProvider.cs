using Microsoft.Office.Core;

namespace ZenvoNia.Interfaces
{
    /// <summary>
    /// Hands the host's command bars to the code that builds the add-in's toolbars.
    /// </summary>
    public interface CommandBarsProvider
    {
        CommandBars GetCommandBars();
    }
}
