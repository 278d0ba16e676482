/*
 * Returns one generated identifier per resource identifier, creating it on first request and
 * reusing the stored value afterward.
 */
using System;
using System.Collections.Generic;

namespace EvsaNor.Accelerators
{
    internal partial class DropAccelerator
    {
        private string GetMappedId(string id)
        {
            if (_resourceIdMap.ContainsKey(id))
            {
                return _resourceIdMap[id];
            }

            // A new id gets "u" plus a fresh hyphenated Guid, stored so later calls return it
            // unchanged.
            _resourceIdMap[id] = $"{"u"}{Guid.NewGuid()}";
            return _resourceIdMap[id];
        }
    }
}
