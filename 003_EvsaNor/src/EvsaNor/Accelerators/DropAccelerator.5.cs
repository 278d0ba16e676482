using System;
using System.Collections.Generic;
using App.Text;

namespace EvsaNor.Accelerators
{
    internal partial class DropAccelerator
    {
        private string GetMappedId(string id)
        {
            if (_resourceIdMap.ContainsKey(id)) return _resourceIdMap[id];
            _resourceIdMap[id] = StringDecoder.DecodedString184() + Guid.NewGuid().ToString();
            return _resourceIdMap[id];
        }
    }
}
