using System;
using System.Collections.Generic;
using App.Text;
using Newtonsoft.Json.Linq;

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

        /// <summary>
        /// The match value a shape and its rule carry: an object that holds the identifier, so
        /// that a rule built from a widget and a shape merged into that rule compare alike.
        /// </summary>
        private dynamic GetMatchValue(dynamic identifier)
        {
            dynamic matchValue = new JObject();
            matchValue.IDENTIFIER = identifier;
            return matchValue;
        }
    }
}
