/*
 * COM-visible class that stores a given service client and a shape-sync flag starting at false.
 */
using System;
using EvsaNor.API;

namespace EvsaNor.Utils
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class WaitForFinishingEvents
	{
		private Boolean _isShapeSyncDone = false;
		private VisioGarlatorServiceClient _client;
		

		public WaitForFinishingEvents(VisioGarlatorServiceClient client)
		{
			_client = client;
		}
	}
}
