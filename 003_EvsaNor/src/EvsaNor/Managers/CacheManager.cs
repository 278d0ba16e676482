/*
 * Keeps a process-wide snapshot of the mapped shapes of the active Visio document, so other code
 * can look shapes up by page and name without reading Visio cells again. Initialize must run
 * before Instance is used; TurnOnActiveDocCache then reads every page, caching each top-level
 * shape together with its mapped subshapes, and TurnOffActivetDocCache drops the snapshot. Each
 * cached shape carries formulas and inch values read in two batched calls, a bounding rectangle in
 * a top-down frame, and an id that is generated and written back into the shape when it has none.
 */
using ActiveXHosts;
using EvsaNor.API;
using EvsaNor.Models;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvsaNor.Managers
{
    public class CacheManager
    {
        /// <summary>
        /// Keyed by page name followed by shape NameU; null until the cache is turned on, and null
        /// again after it is turned off.
        /// </summary>
        private SortedList<string, ShapeCached> _Shapes;
        public SortedList<string, ShapeCached> Shapes { get { return _Shapes; } }

        private VisioGarlatorServiceClient client;

        /// <summary>
        /// The only instance; the first client passed to Initialize is the one kept, since nothing
        /// here resets this field.
        /// </summary>
        private static CacheManager _Instance;

        /// <summary>
        /// Fixed table from cell names to section, row and cell indexes.
        /// </summary>
        public static Dictionary<string, CellAddress> CellAddressCache = new Dictionary<string, CellAddress>()
        {
            { "BeginTrigger", new CellAddress{ Section = 1, Row = 17, Cell = 11 } },
            { "EndTrigger", new CellAddress{ Section = 1, Row = 17, Cell = 12 } },
            { "Relationships.FormulaU", new CellAddress{ Section = 1, Row = 4, Cell = 0 } },
            { "RelationshipDirection.FormulaU", new CellAddress{ Section = 1, Row = 4, Cell = 2 } },
            { "RelationshipRole.FormulaU", new CellAddress{ Section = 1, Row = 4, Cell = 1 } },
            { "RelationshipCardinality.FormulaU", new CellAddress{ Section = 1, Row = 4, Cell = 3 } },
            { "PinXFormulaU", new CellAddress{ Section = 1, Row = 1, Cell = 0 } },
            { "PinYFormulaU", new CellAddress{ Section = 1, Row = 1, Cell = 1 } },
            { "Manual.FormulaU", new CellAddress{ Section = 1, Row = 1, Cell = 2 } },
            { "InformationSystem.FormulaU", new CellAddress{ Section = 1, Row = 1, Cell = 3 } },
            { "Documents.FormulaU", new CellAddress{ Section = 1, Row = 1, Cell = 4 } },
            { "Facility.FormulaU", new CellAddress{ Section = 1, Row = 1, Cell = 5 } },
            { "Actor.FormulaU", new CellAddress{ Section = 1, Row = 3, Cell = 3 } },
            { "Decomposition.FormulaU", new CellAddress{ Section = 1, Row = 3, Cell = 0 } },
            { "Sequence.FormulaU", new CellAddress{ Section = 1, Row = 2, Cell = 1 } },
            { "Transition.FormulaU", new CellAddress{ Section = 3, Row = 0, Cell = 1 } },
            { "Crossfunctional.FormulaU", new CellAddress{ Section = 1, Row = 3, Cell = 1 } },
            { "VisualType.FormulaU", new CellAddress{ Section = 1, Row = 10, Cell = 0 } },
            { "PageWidth", new CellAddress{ Section = 1, Row = 10, Cell = 0 } },
            { "PageHeight", new CellAddress{ Section = 1, Row = 10, Cell = 1 } },
            { "Relationships", new CellAddress{ Section = 1, Row = 23, Cell = 3 } },
            { "Trigger.FormulaU", new CellAddress{ Section = 1, Row = 12, Cell = 0 } },
            { "TriggerType.FormulaU", new CellAddress{ Section = 1, Row = 12, Cell = 1 } },
            { "Gateway.FormulaU", new CellAddress{ Section = 1, Row = 17, Cell = 13 } },
            { "IsInterrupting.FormulaU", new CellAddress{ Section = 1, Row = 23, Cell = 12 } },
            { "Env.FormulaU", new CellAddress{ Section = 1, Row = 15, Cell = 13 } },
            { "TypeWorkUnit.FormulaU", new CellAddress{ Section = 1, Row = 2, Cell = 9 } },
            { "Quantifier.FormulaU", new CellAddress{ Section = 1, Row = 21, Cell = 6 } },
            { "PlanNum.FormulaU", new CellAddress{ Section = 1, Row = 17, Cell = 0 } },
            { "Weight.FormulaU", new CellAddress{ Section = 1, Row = 2, Cell = 0 } },
            { "Content.FormulaU", new CellAddress{ Section = 10, Row = 0, Cell = 0 } },
            { "ShapeReaderGetID.FormulaU", new CellAddress{ Section = 10, Row = 0, Cell = 1 } },
            { "ShapeReaderOk.FormulaU", new CellAddress{ Section = 10, Row = 0, Cell = 2 } },
            { "ShapeReader1.Formula", new CellAddress{ Section = 11, Row = 0, Cell = 0 } },
            { "ShapeReader2.Formula", new CellAddress{ Section = 11, Row = 0, Cell = 1 } },
            { "ShapeReader3.Formula", new CellAddress{ Section = 11, Row = 0, Cell = 2 } },
            { "Charts.FormulaU", new CellAddress{ Section = 1, Row = 2, Cell = 2 } },
            { "DatasourceCharts.FormulaU", new CellAddress{ Section = 1, Row = 3, Cell = 2 } },
            { "PinX", new CellAddress{ Section = 1, Row = 1, Cell = 0 } },
            { "PinY", new CellAddress{ Section = 1, Row = 1, Cell = 1 } },
            { "Width", new CellAddress{ Section = 1, Row = 1, Cell = 2 } },
            { "Height", new CellAddress{ Section = 1, Row = 1, Cell = 3 } },
            { "LocPinX", new CellAddress{ Section = 1, Row = 1, Cell = 4 } },
            { "LocPinY", new CellAddress{ Section = 1, Row = 1, Cell = 5 } },
            { "LineWeight", new CellAddress{ Section = 1, Row = 2, Cell = 0 } },
            { "LineColor", new CellAddress{ Section = 1, Row = 2, Cell = 1 } },
            { "LineColorTrans", new CellAddress{ Section = 1, Row = 2, Cell = 9 } },
            { "FillForegnd", new CellAddress{ Section = 1, Row = 3, Cell = 0 } },
            { "LockGroup", new CellAddress{ Section = 1, Row = 15, Cell = 13 } },
        };

        private CacheManager(VisioGarlatorServiceClient client)
        {
            _IsOn = false;
            this.client = client;
        }

        /// <summary>
        /// Later calls return the existing instance and ignore their client argument.
        /// </summary>
        public static CacheManager Initialize(VisioGarlatorServiceClient client)
        {
            if (_Instance == null)
                _Instance = new CacheManager(client);
            return _Instance;
        }
        public static CacheManager Instance
        {
            get
            {
                // Throws instead of creating an instance, because a client is needed and only
                // Initialize receives one.
                if (_Instance == null)
                    throw new Exception("Cache manager is not initialized.");
                return _Instance;
            }

        }

        private bool _IsOn;
        public bool IsOn
        {
            get { return _IsOn; }
        }
        /// <summary>
        /// Rebuilds the list from scratch on each call. Only top-level shapes get keys; subshapes
        /// are reachable only through ChildShapes. Add throws on a repeated key, which happens when
        /// two page and shape names join to the same text, such as page P1 with shape 0A and page
        /// P10 with shape A.
        /// </summary>
        public void TurnOnActiveDocCache()
        {
            _Shapes = new SortedList<string, ShapeCached>();
            foreach (Page page in client.VisioApplication.ActiveDocument.Pages)
            {
                // Read once per page, in inches, and passed down to every shape on the page for
                // the top-down rectangle.
                var pageHeight = page.PageSheet.Ext_GetCell("PageHeight")[VisUnitCodes.visInches];
                foreach (Shape shape in page.Shapes)
                {

                    ShapeCached shapeCached = CreateCachedShape(shape, page.Name, pageHeight);
                    if (shapeCached != null)
                        Shapes.Add(page.Name + shape.NameU, shapeCached);
                }
            }
            // Set only after every page has been read, so an exception while reading leaves IsOn
            // false.
            _IsOn = true;
        }
        public void TurnOffActivetDocCache()
        {

            // GetShape reads the list without a null check, so lookups need the cache to be on.
            _Shapes = null;
            _IsOn = false;
        }

        /// <summary>
        /// Returns null for shapes the dynamic master mapping does not cover, and the subshapes of
        /// such shapes are not visited either.
        /// </summary>
        private ShapeCached CreateCachedShape(Shape shape, string pageName, double pageHeight)
        {
            string masterName = shape.Ext_GetMasterName();
            if (!DynamicMasterMapping.Instance().IsMappedShape(shape))
                return null;
            string[] cellNames = { "Relationships", "Prop.Id", "BeginTrigger", "EndTrigger", "PinXFormulaU", "PinYFormulaU" };
            string[,] cellNames_type = { 
                    { "Relationships.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "RelationshipDirection.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "RelationshipRole.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "RelationshipCardinality.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "PinXFormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "PinYFormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "Manual.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "InformationSystem.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "Documents.FormulaU", ((short)VisUnitCodes.visInches).ToString() },
                    { "Facility.FormulaU", ((short)VisUnitCodes.visInches).ToString() }
                };
            // GetFormulasU takes one flat array with three entries per cell (section, then row,
            // then cell) and returns the formulas in the same order; for example, Prop.Id, the
            // second name, fills slots 3 to 5, and its formula comes back at index 1.
            short[] cell_addresses = new short[(cellNames.Length) * 3];
            for (int i = 0; i < cellNames.Length; i++)
            {
                var addr = VisioCellUtil.GetCellAddress(shape, cellNames[i]);
                cell_addresses[i * 3] = addr.Section;
                cell_addresses[i * 3 + 1] = addr.Row;
                cell_addresses[i * 3 + 2] = addr.Cell;
            }
            Array retArray_formulaU = null;
            Array formulaSource = cell_addresses;
            shape.GetFormulasU(ref formulaSource, out retArray_formulaU);
            string[] retString_formulaU = new string[retArray_formulaU.Length];
            retArray_formulaU.CopyTo(retString_formulaU, 0);

            cell_addresses = new short[(cellNames_type.GetLength(0)) * 3];
            object[] cell_types = new object[cellNames_type.GetLength(0)];
            for (int i = 0; i < cellNames_type.GetLength(0); i++)
            {
                var addr = VisioCellUtil.GetCellAddress(shape, cellNames_type[i, 0]);
                cell_addresses[i * 3] = addr.Section;
                cell_addresses[i * 3 + 1] = addr.Row;
                cell_addresses[i * 3 + 2] = addr.Cell;
                // Every unit is inches; the codes are stored as strings in the table and turned
                // back into short values here for GetResults.
                cell_types[i] = Convert.ToInt16(cellNames_type[i, 1]);
            }
            short flags = 0;
            Array retArray_results = null;
            Array resultSource = cell_addresses;
            Array resultUnits = cell_types;
            // Results come back in the order of the names above, and the initializer below assigns
            // them by position, so result 0 becomes PropBeginX and result 9 becomes PropLocPinY;
            // the name list and the assignments must be kept in the same order.
            shape.GetResults(ref resultSource, flags, ref resultUnits, out retArray_results);
            object[] retObj_results = new object[retArray_results.Length];
            retArray_results.CopyTo(retObj_results, 0);
            // Formulas are taken in the order of cellNames, and quotes and apostrophes are trimmed
            // from both ends, so a string formula such as "abc" is stored as abc.
            ShapeCached shapeCached = new ShapeCached()
            {
                NameU = shape.NameU,
                PageName = pageName,
                MasterName = masterName,
                HasMaster = shape.Master == null ? false : true,
                JsonShape = shape.Ext_GetJsonShape(),
                OriginalShape = shape,

                Text = shape.Text,
                PropRelationships = retString_formulaU[0].Trim(new char[] { '\'', '"' }),
                Id = retString_formulaU[1].Trim(new char[] { '\'', '"' }),
                PropBeginTrigger = retString_formulaU[2].Trim(new char[] { '\'', '"' }),
                PropEndTrigger = retString_formulaU[3].Trim(new char[] { '\'', '"' }),
                PropPinXFormulaU = retString_formulaU[4].Trim(new char[] { '\'', '"' }),
                PropPinYFormulaU = retString_formulaU[5].Trim(new char[] { '\'', '"' }),
                PropBeginX = Convert.ToDouble(retObj_results[0]),
                PropEndX = Convert.ToDouble(retObj_results[1]),
                PropBeginY = Convert.ToDouble(retObj_results[2]),
                PropEndY = Convert.ToDouble(retObj_results[3]),
                PropPinX = Convert.ToDouble(retObj_results[4]),
                PropPinY = Convert.ToDouble(retObj_results[5]),
                PropWidth = Convert.ToDouble(retObj_results[6]),
                PropHeight = Convert.ToDouble(retObj_results[7]),
                PropLocPinX = Convert.ToDouble(retObj_results[8]),
                PropLocPinY = Convert.ToDouble(retObj_results[9])
            };
            // Visio measures Y upward from the bottom of the page; these lines turn the shape into
            // a top-down box in thousandths of an inch. Example: with page height 11, PinY 5,
            // LocPinY 1 and height 2, the bottom edge is at 4 and the top at 6, so top is 11 - 4 -
            // 2 = 5, and the rectangle gets Y 5000 and height 2000; Convert.ToInt32 rounds half
            // values to the nearest even number.
            var left = shapeCached.PropPinX - shapeCached.PropLocPinX;
            var top = pageHeight - ((shapeCached.PropPinY) - shapeCached.PropLocPinY) - shapeCached.PropHeight;
            shapeCached.ShapeRectangel = new Rectangle(Convert.ToInt32(left * 1000),
                Convert.ToInt32(top * 1000),
                Convert.ToInt32(shapeCached.PropWidth * 1000),
                Convert.ToInt32(shapeCached.PropHeight * 1000));
            // An id that is blank, or that holds only the prefix, gets a new prefixed GUID, which
            // is also written into the shape's Id cell as a quoted string, so turning the cache on
            // can change the document.
            if (string.IsNullOrWhiteSpace(shapeCached.Id.Replace(VisioMacroUtil.SHAPE_UNIQUE_ID_PREFIX, string.Empty))
                && shape.Ext_IfCellExist("Id"))
            {
                shapeCached.Id = VisioMacroUtil.SHAPE_UNIQUE_ID_PREFIX + Guid.NewGuid().ToString();
                Cell cell = shape.Ext_GetCell("Id");
                cell.FormulaU = "\"" + shapeCached.Id + "\"";
            }

            // Subshapes use the same page name and page height; unmapped ones are left out, so
            // ChildShapes can be empty but is created whenever the Shapes collection is not null.
            if (shape.Shapes != null)
            {
                shapeCached.ChildShapes = new List<ShapeCached>();
                foreach (Shape childShape in shape.Shapes)
                {

                    ShapeCached childShapeCached = CreateCachedShape(childShape, pageName, pageHeight);
                    if (childShapeCached != null)
                        shapeCached.ChildShapes.Add(childShapeCached);
                }
            }
            return shapeCached;
        }
        /// <summary>
        /// Returns null when no shape has that key.
        /// </summary>
        public ShapeCached GetShape(string pageName, string shapeName)
        {
            ShapeCached shapeCached;
            Shapes.TryGetValue(pageName + shapeName, out shapeCached);
            return shapeCached;
        }
        /// <summary>
        /// Keeps the input order and count, and puts null in place of each name that is not found.
        /// </summary>
        public List<ShapeCached> GetShapes(string pageName, List<string> shapeNames)
        {
            List<ShapeCached> shapeCacheds = new List<ShapeCached>();
            foreach (var shapeName in shapeNames)
            {
                shapeCacheds.Add(GetShape(pageName, shapeName));
            }
            return shapeCacheds;
        }


    }
}
