/*
 * For a shape whose business object has the one type compared here, stores its JSON RefMsv.RefType
 * as the shape's HyperLinks entry. Blank values, missing business objects and other types leave
 * HyperLinks unchanged.
 */
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using App.Text;

using Microsoft.Office.Interop.Visio;

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        private void SetSubProcessProperties(Shape newShape, dynamic bpmnShape)
        {
            if (bpmnShape.businessObject != null &&
                StringDecoder.DecodedString269() == (string)bpmnShape.businessObject.type)
            {
                var refType = (string)bpmnShape.RefMsv.RefType;
                if (!string.IsNullOrWhiteSpace(refType ))
                    HyperLinks[newShape] = refType;
            }
        }
    }
}
