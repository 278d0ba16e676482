using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

#pragma warning disable All
namespace EvsaNor.Actions
{
    /// <summary>
    /// A class to fire a event on the specified Application instance. Used to run the event later and avoid modal dialogs from being displayed immediately.
    /// </summary>
    public class QueueMarkerEventAction
    {
        private Microsoft.Office.Interop.Visio.Application _application;
        private string MarkerEvent;

        /// <summary>
        /// Creates an instance of the QueueMarkerEventAction class.
        /// </summary>
        /// <param name="application">A Visio application instance.</param>
        /// <param name="markerEvent">The Visio event marker.</param>
        public QueueMarkerEventAction(Microsoft.Office.Interop.Visio.Application application, string markerEvent)
        {
            this._application = application;
            this.MarkerEvent = markerEvent;
        }

        /// <summary>
        /// Fires the specified event.
        /// </summary>
        public void Run()
        {
            _application.QueueMarkerEvent(MarkerEvent);
        }

    }
}
