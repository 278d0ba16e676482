/*
 * A Windows Forms AxHost subclass whose only constructor is private and passes null to the base,
 * so no code outside the class can create it.
 */
using System.Web;
using ZenvoNia;
using ZenvoNia.Models;
using ZenvoNia.API;
using EvsaNor.CustomProperties;
using EvsaNor.Managers;
using EvsaNor.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;
using System.Windows.Forms;
using EvsaNor.Toolbar;
using EvsaNor.Forms;

namespace ActiveXHosts
{
    internal class PlaceholderAxHost : System.Windows.Forms.AxHost
    {
        //Do not allow instantiation.
        private PlaceholderAxHost() : base(null) { }
    }
}
