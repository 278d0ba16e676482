// The add-in's own EvsaNor.Forms.LogoManager (missing from the tree), written from its callers
// (ApplicationEventManager, Preferences, PafEditorWindowWrapper).
using Microsoft.Office.Interop.Visio;
using EvsaNor.API;
using EvsaNor.CustomProperties;
using EvsaNor.Utils;

namespace EvsaNor.Forms
{
    /// <summary>
    /// Keeps the watermark logo of the unlicensed product on the pages of its drawings: a shape
    /// with the product's name in the lower right corner of each foreground page, marked by a
    /// custom property of its own. Once the product is licensed the logos go.
    /// </summary>
    public static class LogoManager
    {
        private const string LogoProperty = "WatermarkLogo";
        private const double LogoWidth = 2.75;
        private const double LogoHeight = 0.5;
        private const double LogoMargin = 0.25;

        /// <summary>
        /// Brings the logos of every open drawing of the product up to date: one on each foreground
        /// page while the product is unlicensed, none once it is licensed. With getLatest the logos
        /// there are drawn anew, so that they show the product's current name.
        /// </summary>
        public static void AssignOrUpdateWatermarkLogo(Application application, bool getLatest)
        {
            ZenvoNia.Models.Product product = VisioGarlatorServiceClient.Instance.Product;
            bool licensed = product.Licensed;
            foreach (Document document in application.Documents)
            {
                if (!VisioMacroUtil.IsPeldabexDocument(document))
                {
                    continue;
                }
                foreach (Page page in document.Pages)
                {
                    if (page.Background != 0)
                    {
                        continue;
                    }
                    Shape logo = GetBackgroundLogoShape(page);
                    if (logo != null && (licensed || getLatest))
                    {
                        logo.Delete();
                        logo = null;
                    }
                    if (logo == null && !licensed)
                    {
                        AddLogo(page, product.ProductName);
                    }
                }
            }
        }

        /// <summary>
        /// The watermark logo of the page, or null when it has none.
        /// </summary>
        public static Shape GetBackgroundLogoShape(Page page)
        {
            foreach (Shape shape in page.Shapes)
            {
                if (shape.Ext_IfCellExist("Prop." + LogoProperty))
                {
                    return shape;
                }
            }
            return null;
        }

        private static void AddLogo(Page page, string productName)
        {
            double pageWidth = page.PageSheet.get_CellsU(VisioMacroUtil.PAGE_WIDTH_CODE).ResultIU;
            Shape logo = page.DrawRectangle(pageWidth - LogoMargin - LogoWidth, LogoMargin, pageWidth - LogoMargin, LogoMargin + LogoHeight);
            logo.Text = productName + " - unlicensed";
            CustomPropertiesManager.AddCustomProperty(logo, LogoProperty, productName);
        }
    }
}
