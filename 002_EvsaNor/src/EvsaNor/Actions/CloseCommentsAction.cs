/*
 * Defines a COM-visible action class that holds the VisioApplication2 wrapper supplied at
 * construction.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using GARLATORUtil;

namespace EvsaNor.Actions
{
    [ComVisible(true)]
    public class CloseCommentsAction
    {
        /// <summary>
        /// Readonly, so it is assigned once in the constructor and never replaced.
        /// </summary>
        readonly VisioApplication2 visioapp;

        public CloseCommentsAction(VisioApplication2 application)
        {
            this.visioapp = application;
        }

        public void Run()
        {
          
        }
        
    }
}
