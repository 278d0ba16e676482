/*
 * Gives ZenvoNia code the Office command bars of one Visio application by casting that
 * application's CommandBars object through an explicitly implemented provider interface.
 */
namespace EvsaNor
{
    using Microsoft.Office.Core;

    public class VisioCommandBarsProvider : ZenvoNia.Interfaces.CommandBarsProvider
    {
        private Microsoft.Office.Interop.Visio.Application _application;

        public VisioCommandBarsProvider(Microsoft.Office.Interop.Visio.Application application)
        {
            this._application = application;
        }

        CommandBars ZenvoNia.Interfaces.CommandBarsProvider.GetCommandBars()
        {
            return (CommandBars)this._application.CommandBars;
        }
    }
}
