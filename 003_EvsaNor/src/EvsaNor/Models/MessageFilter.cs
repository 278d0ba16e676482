using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace EvsaNor.Models
{
	public class MessageFilter : IOleMessageFilter
	{
		//
		// Class containing the IOleMessageFilter
		// thread error-handling functions.

		// Start the filter.
		public static void Register()
		{
			IOleMessageFilter newFilter = new MessageFilter();
			IOleMessageFilter oldFilter = null;
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
			{
				CoRegisterMessageFilter(newFilter, out oldFilter);
				return;
			}
			throw new COMException("Unable to register message filter because the current thread apartment state is not STA.");
		}

		// Done with the filter, close it.
		public static void Revoke()
		{
			IOleMessageFilter oldFilter = null;
			CoRegisterMessageFilter(null, out oldFilter);
		}

		//
		// IOleMessageFilter functions.
		// Handle incoming thread requests.
		int IOleMessageFilter.HandleInComingCall(int dwCallType,
		System.IntPtr hTaskCaller, int dwTickCount, System.IntPtr
		lpInterfaceInfo)
		{
			//Return the flag SERVERCALL_ISHANDLED.
			return 0;
		}

		// Thread call was rejected, so try again.
		int IOleMessageFilter.RetryRejectedCall(System.IntPtr
		hTaskCallee, int dwTickCount, int dwRejectType)
		{
			if (dwRejectType == 2)
			//SERVERCALL_RETRYLATER
			{
				// Retry the thread call immediately if return >=0 & <100.
				return 99;
			}
			// Too busy; cancel call.
			System.Windows.Forms.MessageBox.Show("toooo busy");
			return -1;
		}

		int IOleMessageFilter.MessagePending(System.IntPtr hTaskCallee, int
		dwTickCount, int dwPendingType)
		{
			//Return the flag PENDINGMSG_WAITDEFPROCESS.
			return 2;
		}

		[DllImport("Ole32.dll")]
		private static extern int
		CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter
		oldFilter);
	}
}
