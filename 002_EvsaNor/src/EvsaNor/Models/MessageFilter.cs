/*
 * Installs a COM message filter on the current single-threaded apartment, so that outgoing calls
 * into a busy Visio are retried rather than failing at once.
 */
using Microsoft.Office.Interop.Visio;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using App;

namespace EvsaNor.Models
{
    [ComVisible(true)]
    public class MessageFilter : IMessageFilter
    {
        [DllImport("Ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);

        public static void Register()
        {
            IMessageFilter newFilter = new MessageFilter();
            IMessageFilter oldFilter = null;

            // CoRegisterMessageFilter works only on STA threads, so any other apartment gets a
            // COMException.
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                CoRegisterMessageFilter(newFilter, out oldFilter);
                return;
            }

            throw new COMException("Message filter cannot register on a non-STA thread.");
        }

        public static void Revoke()
        {
            IMessageFilter oldFilter = null;
            CoRegisterMessageFilter(null, out oldFilter);
        }

        int IMessageFilter.HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0;
        }

        int IMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int DwRejectType)
        {
            // Reject type 2 means the callee asked to retry later; returning 99 retries after 99
            // ms, while -1 cancels the call after the prompt.
            if (DwRejectType == 2)
                return 99;

            System.Windows.Forms.MessageBox.Show("Please switch to Visio, choose a command and try again.");
            return -1;
        }

        int IMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // Returning 2 tells COM to wait and apply default processing to the pending message.
            return 2;
        }
    }
}
