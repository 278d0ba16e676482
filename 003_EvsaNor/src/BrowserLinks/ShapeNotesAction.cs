/*
 * Shows a modal rich text window for one Visio shape and writes what the user entered back into a
 * cell of that shape when the window closes. The window starts with text built from the shape's
 * own text and one of its custom property values. On close, the entered text is placed between two
 * copies of the same StringDecoder value and stored as the cell's FormulaU.
 */
using Microsoft.Office.Interop.Visio;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ZenvoNia.API;
using ZenvoNia.Forms;
using ZenvoNia.Utils;
using EvsaNor.CustomProperties;
using EvsaNor.Forms;
using EvsaNor.Managers;
using EvsaNor.Utils;
using App.Text;

namespace BrowserLinks
{
    /// <summary>
    /// Opens a rich text window for a shape and writes the entered text back to a cell of the shape.
    /// </summary>
    internal class ShapeNotesAction : ZenvoNia.Actions.AbstractClientAction
    {
        private Microsoft.Office.Interop.Visio.Shape _shape;
        public ShapeNotesAction(CommonGARLATORServiceClient client, Microsoft.Office.Interop.Visio.Shape shape) : base(client)
        {
            _shape = shape;
        }    
        protected override void InternalRun()
        {
            // The starting text depends on the shape: a shape with empty Text gets one fixed
            // StringDecoder value, otherwise another value is put in front of the shape's text.
            ZenvoNia.Forms.RichTextWindow setExpectedResultWindow = new ZenvoNia.Forms.RichTextWindow(Client, _shape.Text.Length==0? StringDecoder.IY() : StringDecoder.TO() + _shape.Text, CustomPropertiesManager.GetCustomProperyValue(_shape, StringDecoder.To()));
            // FormClosing fires however the window is closed, so the text is written back on every
            // close and not only on confirmation.
            setExpectedResultWindow.FormClosing += SetExpectedResultWindowOnFormClosing;

            setExpectedResultWindow.ShowDialog(this);
        }

        private void SetExpectedResultWindowOnFormClosing(object sender, FormClosingEventArgs formClosingEventArgs)
        {
            try
            {
                // Each occurrence of the wrapping value inside the entered text is replaced before
                // the text is wrapped and written.
                string ExpectedText = ((ZenvoNia.Forms.RichTextWindow)sender).RichTextData.Replace(StringDecoder.DecodedString185(), StringDecoder.EU());
                _shape.CellsU[StringDecoder.TP()].FormulaU = StringDecoder.DecodedString185() + ExpectedText + StringDecoder.DecodedString185();
            }
            catch (Exception ex)
            {
                // A failure while reading the text or writing the cell is traced with its message
                // and not rethrown, so the window still closes.
                ZenvoNia.Models.Configuration.Instance.Trace(StringDecoder.Tp() + ex.Message);
            }
        }
    }
}
