/*
 * Keeps a service client, stored by the constructor, next to a flag for whether events are still
 * pending.
 */
using EvsaNor.API;

namespace EvsaNor.Utils
{
    public class WaitForFinishingEvents
    {
        private bool _noEventsPending;
        private VisioGarlatorServiceClient _client;

        public WaitForFinishingEvents(VisioGarlatorServiceClient client)
        {
            _client = client;
        }
    }
}
