/*
 * Records a group shape as a new category in the exported diagram JSON, creating the groups object
 * and categories array on first use.
 */
using System;
using EvsaNor.Models;
using Newtonsoft.Json.Linq;
using ZenvoNia.Utils;
using App.Text;

namespace EvsaNor.BpmnImportExport.Export
{
    partial class BpmnJsonExportPage
    {
        private void SetGroupProperties(ShapeCached visioShape)
        {
            // Shapes whose master name lacks the decoded prefix add nothing.
            if (visioShape.MasterName.StartsWith(StringDecoder.DecodedString263()))
            {
                if (_jsonDiagram.groups == null)
                {
                    _jsonDiagram.groups = new JObject();
                }
                if (_jsonDiagram.groups.categories == null)
                {
                    _jsonDiagram.groups.categories = new JArray();
                }
                var groupJson = DynamicJson.GetCategory(_jsonDiagram.groups.categories);
                // A new GUID per call keeps ids distinct even when group texts repeat.
                var categoryId = StringDecoder.DecodedString184() + Guid.NewGuid();
                groupJson.Add(DynamicJson.GetCategory(categoryId, visioShape.Text));
            }
        }
    }
}
