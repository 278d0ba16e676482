using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;

namespace EvsaNor.BpmnImportExport.Export
{
    partial class BpmnJsonExportPage
    {
    }
}
