/*
 * Installs an OLE message filter on the calling thread so that COM calls the host rejects as busy
 * are retried instead of failing. Register must run on an STA thread and throws otherwise. Revoke
 * installs no filter in its place, and the filter that Register replaces is neither kept nor
 * restored.
 */
using System;
using System.Runtime.InteropServices;
using App;

namespace ZenvoNia.Models
{
    [ComVisible(true)]
    public class MessageFilter : IOleMessageFilter
    {
        [DllImport("Ole32.dll")]
        private static extern int CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter oldFilter);

        public static void Register()
        {
            IOleMessageFilter newFilter = new MessageFilter();
            IOleMessageFilter oldFilter = null;
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA)
            {
                CoRegisterMessageFilter(newFilter, out oldFilter);
            }
            else
            {
                throw new COMException("Accessing the WMP .Net Control on a non-STA thread could cause unpredictable behavior. Please make sure that your thread is STA (single-threaded apartment) before calling this method.");
            }
        }

        public static void Revoke()
        {
            IOleMessageFilter revokedFilter;
            IOleMessageFilter currentFilter = null;
            int hr = CoRegisterMessageFilter(currentFilter, out revokedFilter);
        }

        /// <summary>
        /// Every incoming call is accepted, whatever its call type.
        /// </summary>
        int IOleMessageFilter.HandleIncomingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            return 0; // SERVERCALL_ISHANDLED=0          
        }

        int IOleMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            const int SERVERCALL_RETRYLATER = 2;
            // Any reject type other than retry-later, such as an outright rejection, cancels the
            // call.
            if (dwRejectType == SERVERCALL_RETRYLATER)
            {
                return 99; // Retry immediately
            }
            return -1; // Cancel the call         
        }

        /// <summary>
        /// Leaves pending window messages to default processing while an outgoing call waits.
        /// </summary>
        int IOleMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            return 2; // PENDINGMSG_WAITDEFPROCESS=2           
        }
    }
}
