/*
 * Captures the text from a CEF string visit, adding a newline, and lets the caller wait for it
 * while Windows Forms messages keep being processed.
 */
using Xilium.CefGlue;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using System;

namespace BpmnVisioMapping
{
    using System.Windows.Forms;

    class TextVisitor : CefStringVisitor
    {
        private String responseBody;

        protected override void Visit(string p)
        {
            responseBody = p + GlobalConstants.NEW_LINE;
        }

        public String WaitForText()
        {
            while (responseBody == null)
            {
                Application.DoEvents();
            }

            return responseBody;
        }

    }
}
