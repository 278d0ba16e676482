#pragma warning disable All
using System.Linq;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using EvsaNor.BpmnImportExport.Mapper;
using EvsaNor.Forms;
using ZenvoNia.Models;
using ZenvoNia.Utils;
using Newtonsoft.Json;
using ZenvoNia.API;
using EvsaNor.CustomProperties;

namespace EvsaNor.BpmnImportExport.Import
{
    /// <summary>
    /// This class is used to import a page from a bpmn Json file to the 
    /// visio drawing page
    /// </summary>
    internal partial class BpmnJsonImportPage
    {
    }
}
