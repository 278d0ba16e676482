/*
 * Registers a COM message filter on the current single-threaded apartment so that calls another
 * process rejects as busy are retried rather than failing. Register must run on an STA thread and
 * Revoke removes the filter again; the filter that was registered before is dropped.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using ActiveXHosts;
using App.Text;

namespace ZenvoNia.Models
{
    public class MessageFilter : IComMessageFilter
    {
        [DllImport("Ole32.dll")]
        private static extern int CoRegisterMessageFilter(IComMessageFilter newFilter, out IComMessageFilter oldFilter);

        public static void Register()
        {
            IComMessageFilter newFilter = new MessageFilter();
            IComMessageFilter oldFilter = null;
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                // The previous filter returned in oldFilter is not kept, so Revoke leaves the
                // thread with no filter rather than restoring it.
                CoRegisterMessageFilter(newFilter, out oldFilter);
            }
            else
            {
                throw new COMException(StringDecoder.DecodedString1869());
            }
        }

        public static void Revoke()
        {
            IComMessageFilter oldFilter = null;
            CoRegisterMessageFilter(null, out oldFilter);
        }

        #region IComMessageFilter Members

        int IComMessageFilter.HandleIncomingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // 0 is SERVERCALL_ISHANDLED: every incoming call is accepted.
            return 0;
        }

        int IComMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // Reject type 2 is SERVERCALL_RETRYLATER; returning 99 asks COM to retry after 99 ms,
            // and -1 cancels the call for any other rejection.
            if (dwRejectType == 2)
            {
                return 99;
            }
            return -1;
        }

        int IComMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // 2 is PENDINGMSG_WAITDEFPROCESS, letting default processing handle messages that
            // arrive during an outgoing call.
            return 2;
        }

        #endregion
    }
}
