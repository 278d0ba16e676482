using System.Collections.Generic;
using ZenvoNia.API;
using ZenvoNia.Models;
using ZenvoNia.Forms;
using stdole;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenvoNia.Utils;

namespace ZenvoNia
{
    [ComVisible(true)]
    public abstract class CommonCommandBar
    {
        public CommonGARLATORServiceClient client;
        public Product product;
        protected List<object> referenceHolder;

        #region Implemented by Host Programs

        protected abstract string GetProductName();
        protected abstract string getProductSKU();
        protected abstract IPictureDisp GetAboutIcon();
        protected abstract IPictureDisp GetAboutIconMask();
        protected abstract void ContributeCommandBar();
        protected abstract bool IsDocumentActive();
        #endregion

    }
}
