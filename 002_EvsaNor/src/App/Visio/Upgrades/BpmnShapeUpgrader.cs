/*
 * Rewrites the ShapeSheet of existing Visio shapes so they match a newer layout. It deletes
 * obsolete rows by name, adds property and action rows, rewrites a few action, height and width
 * formulas, and stores one table formula in the invisible cell of every custom property row. Each
 * protected override works only on the Shape it is given, and one shape kind often reuses
 * another's method by calling it directly. The only shared state is the inherited NeedToTrigger
 * list: several overrides add cell addresses to it, and nothing in this class reads it. Within a
 * method, old rows are deleted before new ones are added, and row indexes are looked up only after
 * those edits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using App.Text;
using EvsaNor.Upgrade;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace App.Visio.Upgrades
{
    /// <summary>
    /// Every override changes the passed shape in place and returns nothing. Rows are found by name
    /// through the Ext_ helpers rather than by position, so deleting one row never redirects a
    /// later delete. Running a method twice on the same shape repeats its deletes and adds. Whether
    /// that is harmless depends on how Ext_DeleteRow and Ext_AddActionRow handle a missing or an
    /// existing row, and that is not decided here.
    /// </summary>
    class BpmnShapeUpgrader : UpgradeToVersionBase
    {
        /// <summary>
        /// Replaces one or two old action rows with three new ones and queues one trigger address.
        /// Upgrade_SubProcess calls this method first and then adjusts the result, so any change
        /// here also reaches subprocess shapes. The first row added below uses the same five
        /// arguments that GeneralShapePreUpgrade adds for most shapes.
        /// </summary>
        protected override void Upgrade_Task(Shape shp)
        {
            // Both deletes run before any add, so the new rows go into a section that no longer
            // holds the old ones. Because lookup is by name, swapping these two lines would not
            // change which rows are removed.
            shp.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, StringTable.GetString1457());
            shp.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, StringTable.GetString1456());
            // Every Ext_AddActionRow call in this class passes true as the sixth argument, and
            // each passes five table strings in the same positions. Five of the same six arguments
            // appear in GeneralShapePreUpgrade, so a shape handled by both methods gets this row
            // requested twice. The effect of the second request depends on Ext_AddActionRow.
            shp.Ext_AddActionRow(StringTable.GetString2027(), StringTable.GetString1375(), StringTable.GetString1374(), StringTable.GetString1716(), StringTable.GetString1008(), true);
            shp.Ext_AddActionRow(StringTable.GetString1802(), StringTable.GetString1803(), StringTable.GetString2028(), StringTable.GetString1718(), StringTable.GetString1008(), true);
            // The first four arguments are the same ones Upgrade_SequenceFlow passes for its
            // single new row; only the fifth argument differs between the two methods.
            shp.Ext_AddActionRow(StringTable.GetString2029(), StringTable.GetString2030(), StringTable.GetString2031(), StringTable.GetString1720(), StringTable.GetString2032(), true);
            // Only one address is queued for the three rows added above. It names a cell through
            // CellName and selects the flip-X transform column through Column. The entry stays in
            // NeedToTrigger for whatever code reads that list.
            this.NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1570(), Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Builds on the Task upgrade, then points the Action cell of two named rows at new
        /// formulas. Upgrade_ExpandedSubProcess repeats the same two writes, with the same names
        /// and formulas, but it does not call Upgrade_Task first.
        /// </summary>
        protected override void Upgrade_SubProcess(Shape shp)
        {
            // This must run before the lookups below. Upgrade_Task deletes and adds rows, and
            // deleting a row moves every later row up by one, so an index read earlier could point
            // at the wrong row.
            Upgrade_Task(shp);
            // Only the Row of the returned cell is used; the column is then fixed to the Action
            // cell of that row. Unlike Upgrade_EndEvent, no existence check is made, so a shape
            // lacking this name gets whatever Ext_GetCell does for a missing cell.
            short index = shp.Ext_GetCell(StringTable.GetString1561()).Row;
            // FormulaU takes universal syntax, so the formula text is stored the same way whatever
            // language Visio runs in.
            shp.CellsSRC[(short)VisSectionIndices.visSectionAction, index, (short)VisCellIndices.visActionAction].FormulaU = StringTable.GetString2033();
            // This second lookup runs after the first write. Changing a formula does not add or
            // remove rows, so this index is still current.
            short index2 = shp.Ext_GetCell(StringTable.GetString1563()).Row;
            shp.CellsSRC[(short)VisSectionIndices.visSectionAction, index2, (short)VisCellIndices.visActionAction].FormulaU = StringTable.GetString2034();
        }

        /// <summary>
        /// Adds one property row to the shape it is given. The same row name is added to every
        /// shape in GeneralShapePreUpgrade and to matching sub-shapes in Upgrade_ChoreographyTask.
        /// This method is public while every other override here is protected.
        /// </summary>
        public override void UpgradeDocument(Shape doc)
        {
            // Nothing is deleted and no trigger is queued for this shape.
            doc.Ext_AddPropRow(StringTable.GetString1132(), true);
        }

        /// <summary>
        /// Deletes two rows by name from section 243. Nothing is added and no trigger is queued.
        /// </summary>
        protected override void Upgrade_Gateway(Shape shp)
        {
            shp.Ext_DeleteRow(243, StringTable.GetString2035());
            shp.Ext_DeleteRow(243, StringTable.GetString2036());
        }

        /// <summary>
        /// Rewrites one existing action formula when its row is present. It then replaces an old
        /// action row with five new ones and queues five trigger addresses, one for each added row.
        /// Upgrade_StartEvent and Upgrade_IntermediateEvent follow the same pattern with
        /// overlapping argument lists, so a shared row changed here should be checked in those two
        /// methods as well.
        /// </summary>
        protected override void Upgrade_EndEvent(Shape shp)
        {
            // The check guards the lookup on the next line. Shapes without this cell skip the
            // rewrite and still go on to the row replacement below.
            if (shp.Ext_IfCellExist(StringTable.GetString1524()))
            {
                // The name is looked up twice, once for the test and once for the row index. The
                // column is given as the literal 16 rather than through VisCellIndices.
                shp.CellsSRC[(short)VisSectionIndices.visSectionAction, shp.Ext_GetCell(StringTable.GetString1524()).Row, 16].FormulaU = StringTable.GetString2037();
            }

            // This runs after the rewrite above, so the row index read there was used before this
            // delete could shift any rows.
            shp.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, StringTable.GetString1456());
            // All five rows pass the same fourth argument, and each has its own fifth. Several of
            // these first-three-argument groups are reused by Upgrade_StartEvent and
            // Upgrade_IntermediateEvent, paired there with different fifth arguments.
            shp.Ext_AddActionRow(StringTable.GetString2038(), StringTable.GetString2039(), StringTable.GetString2040(), StringTable.GetString1718(), StringTable.GetString2041(), true);
            shp.Ext_AddActionRow(StringTable.GetString2042(), StringTable.GetString2043(), StringTable.GetString2044(), StringTable.GetString1718(), StringTable.GetString2045(), true);
            // Arguments two and three of this row are reused by the fourth row of
            // Upgrade_StartEvent, which has a different first argument.
            shp.Ext_AddActionRow(StringTable.GetString2046(), StringTable.GetString2047(), StringTable.GetString2048(), StringTable.GetString1718(), StringTable.GetString2049(), true);
            shp.Ext_AddActionRow(StringTable.GetString2050(), StringTable.GetString2051(), StringTable.GetString2052(), StringTable.GetString1718(), StringTable.GetString2053(), true);
            shp.Ext_AddActionRow(StringTable.GetString2054(), StringTable.GetString2055(), StringTable.GetString2056(), StringTable.GetString1718(), StringTable.GetString2057(), true);
            // Each Add creates a separate CellAddress. The list can therefore hold entries with
            // equal content added by different methods, and they are not merged here.
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1629(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1631(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1633(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1636(), Column = VisCellIndices.visXFormFlipX });
            // Five addresses are queued for five added rows. Three of these CellNames also appear
            // in Upgrade_StartEvent's list.
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1639(), Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Applies the changes common to every kind: one property row, an action row for all but
        /// three universal names, and a long run of named deletes from section 243. nameU is used
        /// only for the three-way exclusion; every shape gets the same deletions.
        /// </summary>
        protected override void GeneralShapePreUpgrade(Shape shp, string nameU)
        {
            // This is the same row name that UpgradeDocument adds to the document shape.
            shp.Ext_AddPropRow(StringTable.GetString1132(), true);
            // String != is ordinal and case-sensitive, so a name that differs from one of the
            // three only in letter case still gets the action row. A null nameU compares unequal
            // to any non-null string, so it also gets the row.
            if (nameU != StringTable.GetString1246() && nameU != StringTable.GetString1192() && nameU != StringTable.GetString489())
            {
                // These are the same five arguments as the first action row in Upgrade_Task.
                shp.Ext_AddActionRow(StringTable.GetString2027(), StringTable.GetString1375(), StringTable.GetString1374(), StringTable.GetString1716(), StringTable.GetString1008(), true);
            }

            // From here to the end of the method, every call removes one row by name from section
            // 243. Because removal is by name, the order of these calls does not change which row
            // each one removes. Adding or dropping a name only means adding or dropping one line.
            shp.Ext_DeleteRow(243, StringTable.GetString2058());
            shp.Ext_DeleteRow(243, StringTable.GetString2059());
            shp.Ext_DeleteRow(243, StringTable.GetString2060());
            shp.Ext_DeleteRow(243, StringTable.GetString2061());
            shp.Ext_DeleteRow(243, StringTable.GetString2062());
            shp.Ext_DeleteRow(243, StringTable.GetString2063());
            shp.Ext_DeleteRow(243, StringTable.GetString2064());
            shp.Ext_DeleteRow(243, StringTable.GetString2065());
            shp.Ext_DeleteRow(243, StringTable.GetString2066());
            shp.Ext_DeleteRow(243, StringTable.GetString2067());
            shp.Ext_DeleteRow(243, StringTable.GetString2068());
            // Each call fetches its name from StringTable when it runs. Changing a table entry
            // therefore changes every method that uses it, including entries like this one that
            // fall outside the consecutive numbering around them.
            shp.Ext_DeleteRow(243, StringTable.GetString630());
            shp.Ext_DeleteRow(243, StringTable.GetString2069());
            shp.Ext_DeleteRow(243, StringTable.GetString2070());
            shp.Ext_DeleteRow(243, StringTable.GetString2071());
            shp.Ext_DeleteRow(243, StringTable.GetString2072());
            shp.Ext_DeleteRow(243, StringTable.GetString2073());
            shp.Ext_DeleteRow(243, StringTable.GetString2074());
            shp.Ext_DeleteRow(243, StringTable.GetString2075());
            shp.Ext_DeleteRow(243, StringTable.GetString2076());
            shp.Ext_DeleteRow(243, StringTable.GetString2077());
            shp.Ext_DeleteRow(243, StringTable.GetString2078());
            shp.Ext_DeleteRow(243, StringTable.GetString2079());
            shp.Ext_DeleteRow(243, StringTable.GetString2080());
            shp.Ext_DeleteRow(243, StringTable.GetString2081());
            shp.Ext_DeleteRow(243, StringTable.GetString2082());
            // This name also comes from outside the consecutive run; it is deleted from the same
            // section as its neighbours.
            shp.Ext_DeleteRow(243, StringTable.GetString1329());
            shp.Ext_DeleteRow(243, StringTable.GetString2083());
            shp.Ext_DeleteRow(243, StringTable.GetString2084());
            shp.Ext_DeleteRow(243, StringTable.GetString2085());
            shp.Ext_DeleteRow(243, StringTable.GetString2086());
            // This is another out-of-run table entry; it is handled the same way as the lines
            // around it.
            shp.Ext_DeleteRow(243, StringTable.GetString1448());
            shp.Ext_DeleteRow(243, StringTable.GetString2087());
            shp.Ext_DeleteRow(243, StringTable.GetString2088());
            shp.Ext_DeleteRow(243, StringTable.GetString2089());
            shp.Ext_DeleteRow(243, StringTable.GetString2090());
            shp.Ext_DeleteRow(243, StringTable.GetString2091());
            shp.Ext_DeleteRow(243, StringTable.GetString2092());
            shp.Ext_DeleteRow(243, StringTable.GetString2093());
            shp.Ext_DeleteRow(243, StringTable.GetString2094());
            shp.Ext_DeleteRow(243, StringTable.GetString2095());
            shp.Ext_DeleteRow(243, StringTable.GetString2096());
            shp.Ext_DeleteRow(243, StringTable.GetString2097());
            shp.Ext_DeleteRow(243, StringTable.GetString2098());
            shp.Ext_DeleteRow(243, StringTable.GetString2099());
            shp.Ext_DeleteRow(243, StringTable.GetString2100());
            shp.Ext_DeleteRow(243, StringTable.GetString2101());
            shp.Ext_DeleteRow(243, StringTable.GetString2102());
            shp.Ext_DeleteRow(243, StringTable.GetString2103());
            shp.Ext_DeleteRow(243, StringTable.GetString2104());
            shp.Ext_DeleteRow(243, StringTable.GetString2105());
            shp.Ext_DeleteRow(243, StringTable.GetString2106());
            shp.Ext_DeleteRow(243, StringTable.GetString2107());
            shp.Ext_DeleteRow(243, StringTable.GetString2108());
            shp.Ext_DeleteRow(243, StringTable.GetString2109());
            shp.Ext_DeleteRow(243, StringTable.GetString2110());
            shp.Ext_DeleteRow(243, StringTable.GetString2111());
            shp.Ext_DeleteRow(243, StringTable.GetString2112());
            shp.Ext_DeleteRow(243, StringTable.GetString2113());
            shp.Ext_DeleteRow(243, StringTable.GetString2114());
            shp.Ext_DeleteRow(243, StringTable.GetString2115());
            shp.Ext_DeleteRow(243, StringTable.GetString2116());
            shp.Ext_DeleteRow(243, StringTable.GetString2117());
            shp.Ext_DeleteRow(243, StringTable.GetString2118());
            shp.Ext_DeleteRow(243, StringTable.GetString2119());
            shp.Ext_DeleteRow(243, StringTable.GetString2120());
            shp.Ext_DeleteRow(243, StringTable.GetString2121());
            shp.Ext_DeleteRow(243, StringTable.GetString2122());
            shp.Ext_DeleteRow(243, StringTable.GetString2123());
            shp.Ext_DeleteRow(243, StringTable.GetString2124());
            shp.Ext_DeleteRow(243, StringTable.GetString2125());
            shp.Ext_DeleteRow(243, StringTable.GetString2126());
            shp.Ext_DeleteRow(243, StringTable.GetString2127());
            shp.Ext_DeleteRow(243, StringTable.GetString2128());
            shp.Ext_DeleteRow(243, StringTable.GetString2129());
            shp.Ext_DeleteRow(243, StringTable.GetString2130());
            shp.Ext_DeleteRow(243, StringTable.GetString2131());
            shp.Ext_DeleteRow(243, StringTable.GetString2132());
            shp.Ext_DeleteRow(243, StringTable.GetString2133());
            shp.Ext_DeleteRow(243, StringTable.GetString2134());
            shp.Ext_DeleteRow(243, StringTable.GetString2135());
            shp.Ext_DeleteRow(243, StringTable.GetString2136());
            shp.Ext_DeleteRow(243, StringTable.GetString2137());
            shp.Ext_DeleteRow(243, StringTable.GetString2138());
            shp.Ext_DeleteRow(243, StringTable.GetString2139());
            shp.Ext_DeleteRow(243, StringTable.GetString2140());
            shp.Ext_DeleteRow(243, StringTable.GetString2141());
            shp.Ext_DeleteRow(243, StringTable.GetString2142());
            shp.Ext_DeleteRow(243, StringTable.GetString2143());
            shp.Ext_DeleteRow(243, StringTable.GetString2144());
            shp.Ext_DeleteRow(243, StringTable.GetString2145());
            shp.Ext_DeleteRow(243, StringTable.GetString2146());
            shp.Ext_DeleteRow(243, StringTable.GetString2147());
            shp.Ext_DeleteRow(243, StringTable.GetString2148());
            shp.Ext_DeleteRow(243, StringTable.GetString2149());
            shp.Ext_DeleteRow(243, StringTable.GetString2150());
            shp.Ext_DeleteRow(243, StringTable.GetString2151());
            shp.Ext_DeleteRow(243, StringTable.GetString2152());
            shp.Ext_DeleteRow(243, StringTable.GetString2153());
            shp.Ext_DeleteRow(243, StringTable.GetString2154());
            shp.Ext_DeleteRow(243, StringTable.GetString2155());
            shp.Ext_DeleteRow(243, StringTable.GetString2156());
            shp.Ext_DeleteRow(243, StringTable.GetString2157());
            shp.Ext_DeleteRow(243, StringTable.GetString2158());
            shp.Ext_DeleteRow(243, StringTable.GetString2159());
            shp.Ext_DeleteRow(243, StringTable.GetString2160());
            shp.Ext_DeleteRow(243, StringTable.GetString2161());
            shp.Ext_DeleteRow(243, StringTable.GetString2162());
            shp.Ext_DeleteRow(243, StringTable.GetString2163());
            shp.Ext_DeleteRow(243, StringTable.GetString2164());
            shp.Ext_DeleteRow(243, StringTable.GetString2165());
            shp.Ext_DeleteRow(243, StringTable.GetString2166());
            shp.Ext_DeleteRow(243, StringTable.GetString2167());
            shp.Ext_DeleteRow(243, StringTable.GetString2168());
            shp.Ext_DeleteRow(243, StringTable.GetString2169());
            shp.Ext_DeleteRow(243, StringTable.GetString2170());
            shp.Ext_DeleteRow(243, StringTable.GetString2171());
            shp.Ext_DeleteRow(243, StringTable.GetString2172());
            shp.Ext_DeleteRow(243, StringTable.GetString2173());
            shp.Ext_DeleteRow(243, StringTable.GetString2174());
            shp.Ext_DeleteRow(243, StringTable.GetString2175());
            shp.Ext_DeleteRow(243, StringTable.GetString2176());
            shp.Ext_DeleteRow(243, StringTable.GetString2177());
            shp.Ext_DeleteRow(243, StringTable.GetString2178());
            shp.Ext_DeleteRow(243, StringTable.GetString2179());
            shp.Ext_DeleteRow(243, StringTable.GetString2180());
            shp.Ext_DeleteRow(243, StringTable.GetString2181());
            shp.Ext_DeleteRow(243, StringTable.GetString2182());
            shp.Ext_DeleteRow(243, StringTable.GetString2183());
            shp.Ext_DeleteRow(243, StringTable.GetString2184());
            shp.Ext_DeleteRow(243, StringTable.GetString2185());
            shp.Ext_DeleteRow(243, StringTable.GetString2186());
            shp.Ext_DeleteRow(243, StringTable.GetString2187());
            shp.Ext_DeleteRow(243, StringTable.GetString2188());
            shp.Ext_DeleteRow(243, StringTable.GetString2189());
            shp.Ext_DeleteRow(243, StringTable.GetString2190());
            shp.Ext_DeleteRow(243, StringTable.GetString2191());
            shp.Ext_DeleteRow(243, StringTable.GetString2192());
            shp.Ext_DeleteRow(243, StringTable.GetString2193());
            shp.Ext_DeleteRow(243, StringTable.GetString2194());
            shp.Ext_DeleteRow(243, StringTable.GetString2195());
            shp.Ext_DeleteRow(243, StringTable.GetString2196());
            shp.Ext_DeleteRow(243, StringTable.GetString2197());
            shp.Ext_DeleteRow(243, StringTable.GetString2198());
            shp.Ext_DeleteRow(243, StringTable.GetString2199());
            shp.Ext_DeleteRow(243, StringTable.GetString2200());
            shp.Ext_DeleteRow(243, StringTable.GetString2201());
            shp.Ext_DeleteRow(243, StringTable.GetString2202());
            shp.Ext_DeleteRow(243, StringTable.GetString2203());
            shp.Ext_DeleteRow(243, StringTable.GetString2204());
            shp.Ext_DeleteRow(243, StringTable.GetString2205());
            shp.Ext_DeleteRow(243, StringTable.GetString2206());
            shp.Ext_DeleteRow(243, StringTable.GetString2207());
            shp.Ext_DeleteRow(243, StringTable.GetString2208());
            shp.Ext_DeleteRow(243, StringTable.GetString2209());
            shp.Ext_DeleteRow(243, StringTable.GetString2210());
            shp.Ext_DeleteRow(243, StringTable.GetString2211());
            shp.Ext_DeleteRow(243, StringTable.GetString2212());
            shp.Ext_DeleteRow(243, StringTable.GetString2213());
            shp.Ext_DeleteRow(243, StringTable.GetString2214());
            shp.Ext_DeleteRow(243, StringTable.GetString2215());
            shp.Ext_DeleteRow(243, StringTable.GetString2216());
            shp.Ext_DeleteRow(243, StringTable.GetString2217());
            shp.Ext_DeleteRow(243, StringTable.GetString2218());
            shp.Ext_DeleteRow(243, StringTable.GetString2219());
            shp.Ext_DeleteRow(243, StringTable.GetString2220());
            shp.Ext_DeleteRow(243, StringTable.GetString2221());
            shp.Ext_DeleteRow(243, StringTable.GetString2222());
            shp.Ext_DeleteRow(243, StringTable.GetString2223());
            shp.Ext_DeleteRow(243, StringTable.GetString2224());
            shp.Ext_DeleteRow(243, StringTable.GetString2225());
            shp.Ext_DeleteRow(243, StringTable.GetString2226());
            shp.Ext_DeleteRow(243, StringTable.GetString2227());
            shp.Ext_DeleteRow(243, StringTable.GetString2228());
            shp.Ext_DeleteRow(243, StringTable.GetString2229());
            shp.Ext_DeleteRow(243, StringTable.GetString2230());
            shp.Ext_DeleteRow(243, StringTable.GetString2231());
            shp.Ext_DeleteRow(243, StringTable.GetString2232());
            shp.Ext_DeleteRow(243, StringTable.GetString2233());
            shp.Ext_DeleteRow(243, StringTable.GetString2234());
            shp.Ext_DeleteRow(243, StringTable.GetString2235());
            shp.Ext_DeleteRow(243, StringTable.GetString2236());
            shp.Ext_DeleteRow(243, StringTable.GetString2237());
            shp.Ext_DeleteRow(243, StringTable.GetString2238());
            shp.Ext_DeleteRow(243, StringTable.GetString2239());
            shp.Ext_DeleteRow(243, StringTable.GetString2240());
            shp.Ext_DeleteRow(243, StringTable.GetString2241());
            shp.Ext_DeleteRow(243, StringTable.GetString2242());
            shp.Ext_DeleteRow(243, StringTable.GetString2243());
            shp.Ext_DeleteRow(243, StringTable.GetString2244());
            shp.Ext_DeleteRow(243, StringTable.GetString2245());
            shp.Ext_DeleteRow(243, StringTable.GetString2246());
            shp.Ext_DeleteRow(243, StringTable.GetString2247());
            shp.Ext_DeleteRow(243, StringTable.GetString2248());
            shp.Ext_DeleteRow(243, StringTable.GetString2249());
            shp.Ext_DeleteRow(243, StringTable.GetString2250());
            shp.Ext_DeleteRow(243, StringTable.GetString2251());
            shp.Ext_DeleteRow(243, StringTable.GetString2252());
            shp.Ext_DeleteRow(243, StringTable.GetString2253());
            shp.Ext_DeleteRow(243, StringTable.GetString2254());
            shp.Ext_DeleteRow(243, StringTable.GetString2255());
            shp.Ext_DeleteRow(243, StringTable.GetString2256());
            shp.Ext_DeleteRow(243, StringTable.GetString2257());
            shp.Ext_DeleteRow(243, StringTable.GetString2258());
            shp.Ext_DeleteRow(243, StringTable.GetString2259());
            shp.Ext_DeleteRow(243, StringTable.GetString2260());
            shp.Ext_DeleteRow(243, StringTable.GetString2261());
            shp.Ext_DeleteRow(243, StringTable.GetString2262());
            shp.Ext_DeleteRow(243, StringTable.GetString2263());
            shp.Ext_DeleteRow(243, StringTable.GetString2264());
            shp.Ext_DeleteRow(243, StringTable.GetString2265());
            shp.Ext_DeleteRow(243, StringTable.GetString2266());
            shp.Ext_DeleteRow(243, StringTable.GetString2267());
            shp.Ext_DeleteRow(243, StringTable.GetString2268());
            shp.Ext_DeleteRow(243, StringTable.GetString2269());
            shp.Ext_DeleteRow(243, StringTable.GetString2270());
            shp.Ext_DeleteRow(243, StringTable.GetString2271());
            shp.Ext_DeleteRow(243, StringTable.GetString2272());
            shp.Ext_DeleteRow(243, StringTable.GetString2273());
            shp.Ext_DeleteRow(243, StringTable.GetString2274());
            shp.Ext_DeleteRow(243, StringTable.GetString2275());
            shp.Ext_DeleteRow(243, StringTable.GetString2276());
            shp.Ext_DeleteRow(243, StringTable.GetString2277());
            shp.Ext_DeleteRow(243, StringTable.GetString2278());
            shp.Ext_DeleteRow(243, StringTable.GetString2279());
            shp.Ext_DeleteRow(243, StringTable.GetString2280());
            shp.Ext_DeleteRow(243, StringTable.GetString2281());
            shp.Ext_DeleteRow(243, StringTable.GetString2282());
            shp.Ext_DeleteRow(243, StringTable.GetString2283());
            shp.Ext_DeleteRow(243, StringTable.GetString2284());
            shp.Ext_DeleteRow(243, StringTable.GetString2285());
            shp.Ext_DeleteRow(243, StringTable.GetString2286());
            shp.Ext_DeleteRow(243, StringTable.GetString2287());
            shp.Ext_DeleteRow(243, StringTable.GetString2288());
            shp.Ext_DeleteRow(243, StringTable.GetString2289());
            shp.Ext_DeleteRow(243, StringTable.GetString2290());
            shp.Ext_DeleteRow(243, StringTable.GetString2291());
            shp.Ext_DeleteRow(243, StringTable.GetString2292());
            shp.Ext_DeleteRow(243, StringTable.GetString2293());
            shp.Ext_DeleteRow(243, StringTable.GetString2294());
            shp.Ext_DeleteRow(243, StringTable.GetString2295());
            shp.Ext_DeleteRow(243, StringTable.GetString2296());
            shp.Ext_DeleteRow(243, StringTable.GetString2297());
            shp.Ext_DeleteRow(243, StringTable.GetString2298());
            shp.Ext_DeleteRow(243, StringTable.GetString2299());
            shp.Ext_DeleteRow(243, StringTable.GetString2300());
            shp.Ext_DeleteRow(243, StringTable.GetString2301());
            shp.Ext_DeleteRow(243, StringTable.GetString2302());
            shp.Ext_DeleteRow(243, StringTable.GetString2303());
            shp.Ext_DeleteRow(243, StringTable.GetString2304());
            shp.Ext_DeleteRow(243, StringTable.GetString2305());
            shp.Ext_DeleteRow(243, StringTable.GetString2306());
            shp.Ext_DeleteRow(243, StringTable.GetString2307());
            shp.Ext_DeleteRow(243, StringTable.GetString2308());
            shp.Ext_DeleteRow(243, StringTable.GetString2309());
            shp.Ext_DeleteRow(243, StringTable.GetString2310());
            shp.Ext_DeleteRow(243, StringTable.GetString2311());
            shp.Ext_DeleteRow(243, StringTable.GetString2312());
            shp.Ext_DeleteRow(243, StringTable.GetString2313());
            shp.Ext_DeleteRow(243, StringTable.GetString2314());
            shp.Ext_DeleteRow(243, StringTable.GetString2315());
            shp.Ext_DeleteRow(243, StringTable.GetString2316());
            shp.Ext_DeleteRow(243, StringTable.GetString2317());
            shp.Ext_DeleteRow(243, StringTable.GetString2318());
            shp.Ext_DeleteRow(243, StringTable.GetString2319());
            shp.Ext_DeleteRow(243, StringTable.GetString2320());
            shp.Ext_DeleteRow(243, StringTable.GetString2321());
            shp.Ext_DeleteRow(243, StringTable.GetString2322());
            shp.Ext_DeleteRow(243, StringTable.GetString2323());
            shp.Ext_DeleteRow(243, StringTable.GetString2324());
            shp.Ext_DeleteRow(243, StringTable.GetString2325());
            shp.Ext_DeleteRow(243, StringTable.GetString2326());
            shp.Ext_DeleteRow(243, StringTable.GetString2327());
            shp.Ext_DeleteRow(243, StringTable.GetString2328());
            shp.Ext_DeleteRow(243, StringTable.GetString2329());
            shp.Ext_DeleteRow(243, StringTable.GetString2330());
            shp.Ext_DeleteRow(243, StringTable.GetString2331());
            shp.Ext_DeleteRow(243, StringTable.GetString2332());
            shp.Ext_DeleteRow(243, StringTable.GetString2333());
            shp.Ext_DeleteRow(243, StringTable.GetString2334());
            shp.Ext_DeleteRow(243, StringTable.GetString2335());
            shp.Ext_DeleteRow(243, StringTable.GetString2336());
            shp.Ext_DeleteRow(243, StringTable.GetString2337());
            shp.Ext_DeleteRow(243, StringTable.GetString2338());
            shp.Ext_DeleteRow(243, StringTable.GetString2339());
            shp.Ext_DeleteRow(243, StringTable.GetString2340());
            shp.Ext_DeleteRow(243, StringTable.GetString2341());
            shp.Ext_DeleteRow(243, StringTable.GetString2342());
            shp.Ext_DeleteRow(243, StringTable.GetString2343());
            shp.Ext_DeleteRow(243, StringTable.GetString2344());
            shp.Ext_DeleteRow(243, StringTable.GetString2345());
            shp.Ext_DeleteRow(243, StringTable.GetString2346());
            shp.Ext_DeleteRow(243, StringTable.GetString2347());
            shp.Ext_DeleteRow(243, StringTable.GetString2348());
            shp.Ext_DeleteRow(243, StringTable.GetString2349());
            shp.Ext_DeleteRow(243, StringTable.GetString2350());
            shp.Ext_DeleteRow(243, StringTable.GetString2351());
            shp.Ext_DeleteRow(243, StringTable.GetString2352());
            shp.Ext_DeleteRow(243, StringTable.GetString2353());
            shp.Ext_DeleteRow(243, StringTable.GetString2354());
            shp.Ext_DeleteRow(243, StringTable.GetString2355());
            shp.Ext_DeleteRow(243, StringTable.GetString2356());
            shp.Ext_DeleteRow(243, StringTable.GetString2357());
            shp.Ext_DeleteRow(243, StringTable.GetString2358());
            shp.Ext_DeleteRow(243, StringTable.GetString2359());
            shp.Ext_DeleteRow(243, StringTable.GetString2360());
            shp.Ext_DeleteRow(243, StringTable.GetString2361());
            shp.Ext_DeleteRow(243, StringTable.GetString2362());
            shp.Ext_DeleteRow(243, StringTable.GetString2363());
            shp.Ext_DeleteRow(243, StringTable.GetString2364());
            shp.Ext_DeleteRow(243, StringTable.GetString2365());
            shp.Ext_DeleteRow(243, StringTable.GetString2366());
            shp.Ext_DeleteRow(243, StringTable.GetString2367());
            shp.Ext_DeleteRow(243, StringTable.GetString2368());
            shp.Ext_DeleteRow(243, StringTable.GetString2369());
            shp.Ext_DeleteRow(243, StringTable.GetString2370());
            shp.Ext_DeleteRow(243, StringTable.GetString2371());
            shp.Ext_DeleteRow(243, StringTable.GetString2372());
            shp.Ext_DeleteRow(243, StringTable.GetString2373());
            shp.Ext_DeleteRow(243, StringTable.GetString2374());
            shp.Ext_DeleteRow(243, StringTable.GetString2375());
            shp.Ext_DeleteRow(243, StringTable.GetString2376());
            shp.Ext_DeleteRow(243, StringTable.GetString2377());
            shp.Ext_DeleteRow(243, StringTable.GetString2378());
            shp.Ext_DeleteRow(243, StringTable.GetString2379());
            shp.Ext_DeleteRow(243, StringTable.GetString2380());
            shp.Ext_DeleteRow(243, StringTable.GetString2381());
            shp.Ext_DeleteRow(243, StringTable.GetString2382());
            shp.Ext_DeleteRow(243, StringTable.GetString2383());
            shp.Ext_DeleteRow(243, StringTable.GetString2384());
            shp.Ext_DeleteRow(243, StringTable.GetString2385());
            shp.Ext_DeleteRow(243, StringTable.GetString2386());
            shp.Ext_DeleteRow(243, StringTable.GetString2387());
            shp.Ext_DeleteRow(243, StringTable.GetString2388());
            shp.Ext_DeleteRow(243, StringTable.GetString2389());
            shp.Ext_DeleteRow(243, StringTable.GetString2390());
            shp.Ext_DeleteRow(243, StringTable.GetString2391());
            shp.Ext_DeleteRow(243, StringTable.GetString2392());
            shp.Ext_DeleteRow(243, StringTable.GetString2393());
            shp.Ext_DeleteRow(243, StringTable.GetString2394());
            shp.Ext_DeleteRow(243, StringTable.GetString2395());
            shp.Ext_DeleteRow(243, StringTable.GetString2396());
            shp.Ext_DeleteRow(243, StringTable.GetString2397());
            shp.Ext_DeleteRow(243, StringTable.GetString2398());
            shp.Ext_DeleteRow(243, StringTable.GetString2399());
            shp.Ext_DeleteRow(243, StringTable.GetString2400());
            shp.Ext_DeleteRow(243, StringTable.GetString2401());
            shp.Ext_DeleteRow(243, StringTable.GetString2402());
            shp.Ext_DeleteRow(243, StringTable.GetString2403());
            shp.Ext_DeleteRow(243, StringTable.GetString2404());
            shp.Ext_DeleteRow(243, StringTable.GetString2237());
            shp.Ext_DeleteRow(243, StringTable.GetString2238());
            shp.Ext_DeleteRow(243, StringTable.GetString2239());
            shp.Ext_DeleteRow(243, StringTable.GetString2240());
            shp.Ext_DeleteRow(243, StringTable.GetString2241());
            shp.Ext_DeleteRow(243, StringTable.GetString2242());
            shp.Ext_DeleteRow(243, StringTable.GetString2243());
            shp.Ext_DeleteRow(243, StringTable.GetString2244());
            shp.Ext_DeleteRow(243, StringTable.GetString2245());
            shp.Ext_DeleteRow(243, StringTable.GetString2246());
            shp.Ext_DeleteRow(243, StringTable.GetString2247());
            shp.Ext_DeleteRow(243, StringTable.GetString2248());
            shp.Ext_DeleteRow(243, StringTable.GetString2249());
            shp.Ext_DeleteRow(243, StringTable.GetString2250());
            shp.Ext_DeleteRow(243, StringTable.GetString2251());
            shp.Ext_DeleteRow(243, StringTable.GetString2252());
            shp.Ext_DeleteRow(243, StringTable.GetString2253());
            shp.Ext_DeleteRow(243, StringTable.GetString2254());
            // The run continues with a fresh block of consecutive table entries, all still deleted
            // from section 243.
            shp.Ext_DeleteRow(243, StringTable.GetString2405());
            shp.Ext_DeleteRow(243, StringTable.GetString2406());
            shp.Ext_DeleteRow(243, StringTable.GetString2407());
            shp.Ext_DeleteRow(243, StringTable.GetString2408());
            shp.Ext_DeleteRow(243, StringTable.GetString2409());
            shp.Ext_DeleteRow(243, StringTable.GetString2410());
            shp.Ext_DeleteRow(243, StringTable.GetString2411());
            shp.Ext_DeleteRow(243, StringTable.GetString2412());
            shp.Ext_DeleteRow(243, StringTable.GetString2413());
            shp.Ext_DeleteRow(243, StringTable.GetString2414());
            shp.Ext_DeleteRow(243, StringTable.GetString2415());
            shp.Ext_DeleteRow(243, StringTable.GetString2416());
            shp.Ext_DeleteRow(243, StringTable.GetString2417());
            shp.Ext_DeleteRow(243, StringTable.GetString2418());
            shp.Ext_DeleteRow(243, StringTable.GetString2419());
            shp.Ext_DeleteRow(243, StringTable.GetString2420());
            shp.Ext_DeleteRow(243, StringTable.GetString2421());
            shp.Ext_DeleteRow(243, StringTable.GetString2422());
            shp.Ext_DeleteRow(243, StringTable.GetString2423());
            shp.Ext_DeleteRow(243, StringTable.GetString2424());
            shp.Ext_DeleteRow(243, StringTable.GetString2425());
            shp.Ext_DeleteRow(243, StringTable.GetString2426());
            shp.Ext_DeleteRow(243, StringTable.GetString2427());
            shp.Ext_DeleteRow(243, StringTable.GetString2428());
            shp.Ext_DeleteRow(243, StringTable.GetString2429());
            shp.Ext_DeleteRow(243, StringTable.GetString2430());
            shp.Ext_DeleteRow(243, StringTable.GetString2431());
            shp.Ext_DeleteRow(243, StringTable.GetString2432());
            shp.Ext_DeleteRow(243, StringTable.GetString2433());
            shp.Ext_DeleteRow(243, StringTable.GetString2434());
            shp.Ext_DeleteRow(243, StringTable.GetString2435());
            shp.Ext_DeleteRow(243, StringTable.GetString2436());
            shp.Ext_DeleteRow(243, StringTable.GetString2437());
        }

        /// <summary>
        /// Deletes a fixed list of named rows from section 243. Unlike the event methods, it adds
        /// nothing and queues no trigger, so the shape only loses rows here.
        /// </summary>
        protected override void Upgrade_Lane(Shape shp)
        {
            // As in GeneralShapePreUpgrade, every call is an independent delete by name, so these
            // lines can be reordered without changing the result.
            shp.Ext_DeleteRow(243, StringTable.GetString2438());
            shp.Ext_DeleteRow(243, StringTable.GetString2439());
            shp.Ext_DeleteRow(243, StringTable.GetString2440());
            shp.Ext_DeleteRow(243, StringTable.GetString2441());
            shp.Ext_DeleteRow(243, StringTable.GetString2442());
            shp.Ext_DeleteRow(243, StringTable.GetString2443());
            shp.Ext_DeleteRow(243, StringTable.GetString2444());
            shp.Ext_DeleteRow(243, StringTable.GetString2445());
            shp.Ext_DeleteRow(243, StringTable.GetString2446());
            shp.Ext_DeleteRow(243, StringTable.GetString2447());
            shp.Ext_DeleteRow(243, StringTable.GetString2448());
            shp.Ext_DeleteRow(243, StringTable.GetString2449());
            shp.Ext_DeleteRow(243, StringTable.GetString2450());
            shp.Ext_DeleteRow(243, StringTable.GetString2451());
            shp.Ext_DeleteRow(243, StringTable.GetString2452());
            shp.Ext_DeleteRow(243, StringTable.GetString2453());
            shp.Ext_DeleteRow(243, StringTable.GetString2454());
            shp.Ext_DeleteRow(243, StringTable.GetString2455());
            shp.Ext_DeleteRow(243, StringTable.GetString2456());
            shp.Ext_DeleteRow(243, StringTable.GetString2457());
            shp.Ext_DeleteRow(243, StringTable.GetString2458());
            shp.Ext_DeleteRow(243, StringTable.GetString2459());
            shp.Ext_DeleteRow(243, StringTable.GetString2460());
            shp.Ext_DeleteRow(243, StringTable.GetString2461());
            shp.Ext_DeleteRow(243, StringTable.GetString2462());
            shp.Ext_DeleteRow(243, StringTable.GetString2463());
            shp.Ext_DeleteRow(243, StringTable.GetString2464());
            shp.Ext_DeleteRow(243, StringTable.GetString2465());
            shp.Ext_DeleteRow(243, StringTable.GetString2466());
            shp.Ext_DeleteRow(243, StringTable.GetString2467());
            shp.Ext_DeleteRow(243, StringTable.GetString2468());
            shp.Ext_DeleteRow(243, StringTable.GetString2469());
            shp.Ext_DeleteRow(243, StringTable.GetString2470());
            shp.Ext_DeleteRow(243, StringTable.GetString2471());
            shp.Ext_DeleteRow(243, StringTable.GetString2472());
            shp.Ext_DeleteRow(243, StringTable.GetString2473());
            shp.Ext_DeleteRow(243, StringTable.GetString2474());
            shp.Ext_DeleteRow(243, StringTable.GetString2475());
            shp.Ext_DeleteRow(243, StringTable.GetString2476());
            shp.Ext_DeleteRow(243, StringTable.GetString2477());
            shp.Ext_DeleteRow(243, StringTable.GetString2478());
            shp.Ext_DeleteRow(243, StringTable.GetString2479());
            shp.Ext_DeleteRow(243, StringTable.GetString2480());
            shp.Ext_DeleteRow(243, StringTable.GetString2481());
            shp.Ext_DeleteRow(243, StringTable.GetString2482());
            shp.Ext_DeleteRow(243, StringTable.GetString2483());
            shp.Ext_DeleteRow(243, StringTable.GetString2484());
            shp.Ext_DeleteRow(243, StringTable.GetString2485());
            shp.Ext_DeleteRow(243, StringTable.GetString2486());
            shp.Ext_DeleteRow(243, StringTable.GetString2487());
            shp.Ext_DeleteRow(243, StringTable.GetString2488());
            shp.Ext_DeleteRow(243, StringTable.GetString2489());
            shp.Ext_DeleteRow(243, StringTable.GetString2490());
            shp.Ext_DeleteRow(243, StringTable.GetString2491());
            shp.Ext_DeleteRow(243, StringTable.GetString2492());
            shp.Ext_DeleteRow(243, StringTable.GetString2493());
            shp.Ext_DeleteRow(243, StringTable.GetString2494());
            shp.Ext_DeleteRow(243, StringTable.GetString2495());
            shp.Ext_DeleteRow(243, StringTable.GetString2496());
            shp.Ext_DeleteRow(243, StringTable.GetString2497());
            shp.Ext_DeleteRow(243, StringTable.GetString2498());
            shp.Ext_DeleteRow(243, StringTable.GetString2499());
            shp.Ext_DeleteRow(243, StringTable.GetString2500());
            shp.Ext_DeleteRow(243, StringTable.GetString2501());
            shp.Ext_DeleteRow(243, StringTable.GetString2502());
            shp.Ext_DeleteRow(243, StringTable.GetString2503());
            shp.Ext_DeleteRow(243, StringTable.GetString2504());
            shp.Ext_DeleteRow(243, StringTable.GetString2505());
            shp.Ext_DeleteRow(243, StringTable.GetString2506());
            shp.Ext_DeleteRow(243, StringTable.GetString2507());
            shp.Ext_DeleteRow(243, StringTable.GetString2508());
            shp.Ext_DeleteRow(243, StringTable.GetString2509());
            shp.Ext_DeleteRow(243, StringTable.GetString2510());
            shp.Ext_DeleteRow(243, StringTable.GetString2511());
            shp.Ext_DeleteRow(243, StringTable.GetString2512());
        }

        /// <summary>
        /// Deletes a separate fixed list of named rows from section 243. Nothing is added and no
        /// trigger is queued.
        /// </summary>
        protected override void Upgrade_Pool(Shape shp)
        {
            // None of the table entries in this list appear in the Lane list above, so the two
            // methods remove different row sets.
            shp.Ext_DeleteRow(243, StringTable.GetString2513());
            shp.Ext_DeleteRow(243, StringTable.GetString2514());
            shp.Ext_DeleteRow(243, StringTable.GetString2515());
            shp.Ext_DeleteRow(243, StringTable.GetString2516());
            shp.Ext_DeleteRow(243, StringTable.GetString2517());
            shp.Ext_DeleteRow(243, StringTable.GetString2518());
            shp.Ext_DeleteRow(243, StringTable.GetString2519());
            shp.Ext_DeleteRow(243, StringTable.GetString2520());
            shp.Ext_DeleteRow(243, StringTable.GetString2521());
            shp.Ext_DeleteRow(243, StringTable.GetString2522());
            shp.Ext_DeleteRow(243, StringTable.GetString2523());
            shp.Ext_DeleteRow(243, StringTable.GetString2524());
            shp.Ext_DeleteRow(243, StringTable.GetString2525());
            shp.Ext_DeleteRow(243, StringTable.GetString2526());
            shp.Ext_DeleteRow(243, StringTable.GetString2527());
            shp.Ext_DeleteRow(243, StringTable.GetString2528());
            shp.Ext_DeleteRow(243, StringTable.GetString2529());
            shp.Ext_DeleteRow(243, StringTable.GetString2530());
            shp.Ext_DeleteRow(243, StringTable.GetString2531());
            shp.Ext_DeleteRow(243, StringTable.GetString2532());
            shp.Ext_DeleteRow(243, StringTable.GetString2533());
            shp.Ext_DeleteRow(243, StringTable.GetString2534());
            shp.Ext_DeleteRow(243, StringTable.GetString2535());
            shp.Ext_DeleteRow(243, StringTable.GetString2536());
            shp.Ext_DeleteRow(243, StringTable.GetString2537());
            shp.Ext_DeleteRow(243, StringTable.GetString2538());
            shp.Ext_DeleteRow(243, StringTable.GetString2539());
            shp.Ext_DeleteRow(243, StringTable.GetString2540());
            shp.Ext_DeleteRow(243, StringTable.GetString2541());
            shp.Ext_DeleteRow(243, StringTable.GetString2542());
            shp.Ext_DeleteRow(243, StringTable.GetString2543());
            shp.Ext_DeleteRow(243, StringTable.GetString2544());
            shp.Ext_DeleteRow(243, StringTable.GetString2545());
            shp.Ext_DeleteRow(243, StringTable.GetString2546());
            shp.Ext_DeleteRow(243, StringTable.GetString2547());
            shp.Ext_DeleteRow(243, StringTable.GetString2548());
            shp.Ext_DeleteRow(243, StringTable.GetString2549());
            shp.Ext_DeleteRow(243, StringTable.GetString2550());
            shp.Ext_DeleteRow(243, StringTable.GetString2551());
            shp.Ext_DeleteRow(243, StringTable.GetString2552());
            shp.Ext_DeleteRow(243, StringTable.GetString2553());
            shp.Ext_DeleteRow(243, StringTable.GetString2554());
            shp.Ext_DeleteRow(243, StringTable.GetString2555());
            shp.Ext_DeleteRow(243, StringTable.GetString2556());
            shp.Ext_DeleteRow(243, StringTable.GetString2557());
            shp.Ext_DeleteRow(243, StringTable.GetString2558());
            shp.Ext_DeleteRow(243, StringTable.GetString2559());
            shp.Ext_DeleteRow(243, StringTable.GetString2560());
            shp.Ext_DeleteRow(243, StringTable.GetString2561());
            shp.Ext_DeleteRow(243, StringTable.GetString2562());
            shp.Ext_DeleteRow(243, StringTable.GetString2563());
            shp.Ext_DeleteRow(243, StringTable.GetString2564());
            shp.Ext_DeleteRow(243, StringTable.GetString2565());
            shp.Ext_DeleteRow(243, StringTable.GetString2566());
            shp.Ext_DeleteRow(243, StringTable.GetString2567());
            shp.Ext_DeleteRow(243, StringTable.GetString2568());
            shp.Ext_DeleteRow(243, StringTable.GetString2569());
            shp.Ext_DeleteRow(243, StringTable.GetString2570());
            shp.Ext_DeleteRow(243, StringTable.GetString2571());
            shp.Ext_DeleteRow(243, StringTable.GetString2572());
            shp.Ext_DeleteRow(243, StringTable.GetString2573());
            shp.Ext_DeleteRow(243, StringTable.GetString2574());
            shp.Ext_DeleteRow(243, StringTable.GetString2575());
            shp.Ext_DeleteRow(243, StringTable.GetString2576());
            shp.Ext_DeleteRow(243, StringTable.GetString2577());
            shp.Ext_DeleteRow(243, StringTable.GetString2578());
            shp.Ext_DeleteRow(243, StringTable.GetString2579());
            shp.Ext_DeleteRow(243, StringTable.GetString2580());
            shp.Ext_DeleteRow(243, StringTable.GetString2581());
            shp.Ext_DeleteRow(243, StringTable.GetString2582());
            shp.Ext_DeleteRow(243, StringTable.GetString2583());
            shp.Ext_DeleteRow(243, StringTable.GetString2584());
            shp.Ext_DeleteRow(243, StringTable.GetString2585());
            shp.Ext_DeleteRow(243, StringTable.GetString2586());
            shp.Ext_DeleteRow(243, StringTable.GetString2587());
            shp.Ext_DeleteRow(243, StringTable.GetString2588());
            shp.Ext_DeleteRow(243, StringTable.GetString2589());
            shp.Ext_DeleteRow(243, StringTable.GetString2590());
            shp.Ext_DeleteRow(243, StringTable.GetString2591());
            shp.Ext_DeleteRow(243, StringTable.GetString2592());
            shp.Ext_DeleteRow(243, StringTable.GetString2593());
            shp.Ext_DeleteRow(243, StringTable.GetString2594());
            shp.Ext_DeleteRow(243, StringTable.GetString2595());
            shp.Ext_DeleteRow(243, StringTable.GetString2596());
            shp.Ext_DeleteRow(243, StringTable.GetString2597());
            shp.Ext_DeleteRow(243, StringTable.GetString2598());
            shp.Ext_DeleteRow(243, StringTable.GetString2599());
            shp.Ext_DeleteRow(243, StringTable.GetString2600());
            shp.Ext_DeleteRow(243, StringTable.GetString2601());
            shp.Ext_DeleteRow(243, StringTable.GetString2602());
            shp.Ext_DeleteRow(243, StringTable.GetString2603());
            shp.Ext_DeleteRow(243, StringTable.GetString2604());
            shp.Ext_DeleteRow(243, StringTable.GetString2605());
            shp.Ext_DeleteRow(243, StringTable.GetString2606());
            shp.Ext_DeleteRow(243, StringTable.GetString2607());
            shp.Ext_DeleteRow(243, StringTable.GetString2608());
            shp.Ext_DeleteRow(243, StringTable.GetString2609());
            shp.Ext_DeleteRow(243, StringTable.GetString2610());
            shp.Ext_DeleteRow(243, StringTable.GetString2611());
            shp.Ext_DeleteRow(243, StringTable.GetString2612());
            shp.Ext_DeleteRow(243, StringTable.GetString2613());
            shp.Ext_DeleteRow(243, StringTable.GetString2614());
            shp.Ext_DeleteRow(243, StringTable.GetString2615());
            shp.Ext_DeleteRow(243, StringTable.GetString2616());
            shp.Ext_DeleteRow(243, StringTable.GetString2617());
            shp.Ext_DeleteRow(243, StringTable.GetString2618());
            shp.Ext_DeleteRow(243, StringTable.GetString2619());
            shp.Ext_DeleteRow(243, StringTable.GetString2620());
            shp.Ext_DeleteRow(243, StringTable.GetString2621());
            shp.Ext_DeleteRow(243, StringTable.GetString2622());
            shp.Ext_DeleteRow(243, StringTable.GetString2623());
            shp.Ext_DeleteRow(243, StringTable.GetString2624());
            shp.Ext_DeleteRow(243, StringTable.GetString2625());
            shp.Ext_DeleteRow(243, StringTable.GetString2626());
            shp.Ext_DeleteRow(243, StringTable.GetString2627());
            shp.Ext_DeleteRow(243, StringTable.GetString2628());
            shp.Ext_DeleteRow(243, StringTable.GetString2629());
            shp.Ext_DeleteRow(243, StringTable.GetString2630());
            shp.Ext_DeleteRow(243, StringTable.GetString2631());
            shp.Ext_DeleteRow(243, StringTable.GetString2632());
            shp.Ext_DeleteRow(243, StringTable.GetString2633());
            shp.Ext_DeleteRow(243, StringTable.GetString2634());
            shp.Ext_DeleteRow(243, StringTable.GetString2635());
            shp.Ext_DeleteRow(243, StringTable.GetString2636());
            shp.Ext_DeleteRow(243, StringTable.GetString2637());
            shp.Ext_DeleteRow(243, StringTable.GetString2638());
            shp.Ext_DeleteRow(243, StringTable.GetString2639());
            shp.Ext_DeleteRow(243, StringTable.GetString2640());
        }

        /// <summary>
        /// The parameter is named doc but takes an ordinary shape, like the other overrides. The
        /// method removes one row from section 240 and fourteen rows from section 243, then adds
        /// one action row and queues one trigger.
        /// </summary>
        protected override void Upgrade_DataStore(Shape doc)
        {
            // valiable item need to delete.
            doc.Ext_DeleteRow(240, StringTable.GetString1456());
            // The names from entry 2645 through 2653, and entry 2641 below, are also deleted by
            // Upgrade_DataObject. A renamed row in that shared set needs changing in both methods.
            doc.Ext_DeleteRow(243, StringTable.GetString911());
            doc.Ext_DeleteRow(243, StringTable.GetString2641());
            doc.Ext_DeleteRow(243, StringTable.GetString2642());
            doc.Ext_DeleteRow(243, StringTable.GetString2643());
            doc.Ext_DeleteRow(243, StringTable.GetString2644());
            doc.Ext_DeleteRow(243, StringTable.GetString2645());
            doc.Ext_DeleteRow(243, StringTable.GetString2646());
            doc.Ext_DeleteRow(243, StringTable.GetString2647());
            doc.Ext_DeleteRow(243, StringTable.GetString2648());
            doc.Ext_DeleteRow(243, StringTable.GetString2649());
            doc.Ext_DeleteRow(243, StringTable.GetString2650());
            doc.Ext_DeleteRow(243, StringTable.GetString2651());
            doc.Ext_DeleteRow(243, StringTable.GetString2652());
            doc.Ext_DeleteRow(243, StringTable.GetString2653());

            // add action row.
            doc.Ext_AddActionRow(StringTable.GetString2654(), StringTable.GetString1798(), StringTable.GetString2655(), StringTable.GetString1718(), StringTable.GetString1008(), true);
            // One address is queued for the one row added just above. Upgrade_DataObject queues
            // the same CellName first.
            this.NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1783(), Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Deletes forty-one named rows from section 243 and one row from section 240, then adds
        /// three action rows and queues three triggers. All deletes come before the adds, so the
        /// new action rows go into a section already cleared of the old row.
        /// </summary>
        protected override void Upgrade_DataObject(Shape shp)
        {
            // Entry 2641 is also removed by Upgrade_DataStore; most of the names that follow are
            // specific to this method.
            shp.Ext_DeleteRow(243, StringTable.GetString2641());
            shp.Ext_DeleteRow(243, StringTable.GetString2656());
            shp.Ext_DeleteRow(243, StringTable.GetString2657());
            shp.Ext_DeleteRow(243, StringTable.GetString2658());
            shp.Ext_DeleteRow(243, StringTable.GetString2659());
            shp.Ext_DeleteRow(243, StringTable.GetString2660());
            shp.Ext_DeleteRow(243, StringTable.GetString2661());
            shp.Ext_DeleteRow(243, StringTable.GetString2662());
            shp.Ext_DeleteRow(243, StringTable.GetString2663());
            shp.Ext_DeleteRow(243, StringTable.GetString2664());
            shp.Ext_DeleteRow(243, StringTable.GetString2665());
            shp.Ext_DeleteRow(243, StringTable.GetString2666());
            shp.Ext_DeleteRow(243, StringTable.GetString2667());
            shp.Ext_DeleteRow(243, StringTable.GetString2668());
            shp.Ext_DeleteRow(243, StringTable.GetString2669());
            shp.Ext_DeleteRow(243, StringTable.GetString2670());
            shp.Ext_DeleteRow(243, StringTable.GetString2671());
            shp.Ext_DeleteRow(243, StringTable.GetString2672());
            shp.Ext_DeleteRow(243, StringTable.GetString2673());
            shp.Ext_DeleteRow(243, StringTable.GetString2674());
            shp.Ext_DeleteRow(243, StringTable.GetString2675());
            shp.Ext_DeleteRow(243, StringTable.GetString2676());
            shp.Ext_DeleteRow(243, StringTable.GetString2677());
            shp.Ext_DeleteRow(243, StringTable.GetString2678());
            shp.Ext_DeleteRow(243, StringTable.GetString2679());
            shp.Ext_DeleteRow(243, StringTable.GetString2680());
            shp.Ext_DeleteRow(243, StringTable.GetString2681());
            shp.Ext_DeleteRow(243, StringTable.GetString2682());
            shp.Ext_DeleteRow(243, StringTable.GetString2683());
            shp.Ext_DeleteRow(243, StringTable.GetString2684());
            shp.Ext_DeleteRow(243, StringTable.GetString2685());
            // The names from here through entry 2653, except entry 2686, form the run that
            // Upgrade_DataStore also deletes.
            shp.Ext_DeleteRow(243, StringTable.GetString2645());
            shp.Ext_DeleteRow(243, StringTable.GetString2646());
            shp.Ext_DeleteRow(243, StringTable.GetString2647());
            shp.Ext_DeleteRow(243, StringTable.GetString2648());
            shp.Ext_DeleteRow(243, StringTable.GetString2649());
            shp.Ext_DeleteRow(243, StringTable.GetString2650());
            shp.Ext_DeleteRow(243, StringTable.GetString2651());
            shp.Ext_DeleteRow(243, StringTable.GetString2652());
            shp.Ext_DeleteRow(243, StringTable.GetString2686());
            shp.Ext_DeleteRow(243, StringTable.GetString2653());
            // This section-240 delete comes last here but first in Upgrade_DataStore. It uses the
            // same row name that other methods delete from the action section.
            shp.Ext_DeleteRow(240, StringTable.GetString1456());

            // This row shares its first, third and fourth arguments with the single row that
            // Upgrade_DataStore adds. The second and fifth arguments differ.
            shp.Ext_AddActionRow(StringTable.GetString2654(), StringTable.GetString1785(), StringTable.GetString2655(), StringTable.GetString1718(), StringTable.GetString1786(), true);
            // The fourth argument here matches the one Upgrade_Task passes for its third row.
            shp.Ext_AddActionRow(StringTable.GetString2687(), StringTable.GetString1789(), StringTable.GetString2688(), StringTable.GetString1720(), StringTable.GetString1791(), true);
            shp.Ext_AddActionRow(StringTable.GetString2689(), StringTable.GetString1794(), StringTable.GetString2690(), StringTable.GetString1722(), StringTable.GetString1796(), true);
            // Three addresses are queued for the three rows above, in the same order the rows were
            // added.
            this.NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1783(), Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1787(), Column = VisCellIndices.visXFormFlipX });
            this.NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1792(), Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Prunes the shape's custom property section to an allowed list. It then adds two property
        /// rows to each direct sub-shape whose Name is in a second list. Upgrade_SubChoreography
        /// and Upgrade_ExpandedSubChoreography both delegate here, so any change reaches all three
        /// kinds.
        /// </summary>
        protected override void Upgrade_ChoreographyTask(Shape shp)
        {
            // These are the row names CheckSection keeps. Any custom property row whose universal
            // row name is missing from this array is deleted. Membership is an exact ordinal
            // match.
            string[] rightShapeSheet = { StringTable.GetString2691(), StringTable.GetString2692(), StringTable.GetString570(), StringTable.GetString1333(), StringTable.GetString2693(),
                                         StringTable.GetString1218(),
                                        StringTable.GetString483(),
                                        StringTable.GetString2694(),
                                        StringTable.GetString1330(),
                                        StringTable.GetString1986(),
                                        StringTable.GetString2695()};

            // Pruning touches only the parent shape; CheckSection does not look into sub-shapes.
            this.CheckSection(rightShapeSheet, shp);

            // These are the sub-shape names that receive the two extra property rows. This list is
            // separate from the row-name list above.
            string[] addPropSheet = { StringTable.GetString2696(), StringTable.GetString2697(),
                                     StringTable.GetString2698(),
                                     StringTable.GetString2699(),
                                     StringTable.GetString2700(),
                                     StringTable.GetString2701(),
                                     StringTable.GetString2702(),
                                     StringTable.GetString2703(),
                                     StringTable.GetString2704(),
                                     StringTable.GetString2705()};

            // shp.Shapes yields only the shape's direct children, so a matching shape nested
            // deeper is not visited. A shape with no children skips the loop.
            foreach (Shape subShp in shp.Shapes)
            {
                // The test uses Name rather than NameU and needs an exact match, so a child whose
                // name carries any extra text is not matched.
                if (addPropSheet.Contains(subShp.Name))
                {
                    // The first row name is the one UpgradeDocument and GeneralShapePreUpgrade
                    // add. The second row name is also on the allowed list that CheckSection uses
                    // for the parent.
                    subShp.Ext_AddPropRow(StringTable.GetString1132(), true);
                    subShp.Ext_AddPropRow(StringTable.GetString483(), true);
                }
            }
        }

        /// <summary>
        /// Has no handling of its own and is treated exactly like a choreography task, including
        /// the sub-shape loop.
        /// </summary>
        protected override void Upgrade_SubChoreography(Shape shp)
        {
            Upgrade_ChoreographyTask(shp);
        }
        
        /// <summary>
        /// Like Upgrade_SubChoreography, this only delegates to Upgrade_ChoreographyTask.
        /// </summary>
        protected override void Upgrade_ExpandedSubChoreography(Shape shp)
        {
            Upgrade_ChoreographyTask(shp);
        }

        /// <summary>
        /// Keeps only the six listed custom property rows and deletes the rest. No action rows or
        /// triggers are involved.
        /// </summary>
        protected override void Upgrade_Conversation(Shape shp)
        {
            // An empty allowed list would delete every custom property row, so each name here is
            // what keeps its row alive.
            string[] rightShapeSheet = { StringTable.GetString566(), StringTable.GetString2693(), StringTable.GetString1218(), StringTable.GetString483(),
                                         StringTable.GetString1986(), StringTable.GetString2695()};

            this.CheckSection(rightShapeSheet, shp);
        }

        /// <summary>
        /// Uses a list identical to Upgrade_Conversation's but built separately, so the two must be
        /// edited together to stay alike.
        /// </summary>
        protected override void Upgrade_SubConversation(Shape shp)
        {
            string[] rightShapeSheet = { StringTable.GetString566(), StringTable.GetString2693(), StringTable.GetString1218(), StringTable.GetString483(),
                                         StringTable.GetString1986(), StringTable.GetString2695()};
            this.CheckSection(rightShapeSheet, shp);
        }

        /// <summary>
        /// Prunes custom properties to eleven allowed names, then swaps one old action row for one
        /// new row and queues one trigger. Upgrade_MessageFlow, Upgrade_ConversationLink,
        /// Upgrade_Association, Upgrade_DataAssociation and Upgrade_Dynamicconnector all delegate
        /// here.
        /// </summary>
        protected override void Upgrade_SequenceFlow(Shape shp)
        {
            string[] rightShapeSheet = { StringTable.GetString2693(), StringTable.GetString2706(), StringTable.GetString1218(),
                                         StringTable.GetString483(), StringTable.GetString1986(), StringTable.GetString2695(),
                                         StringTable.GetString1371(), StringTable.GetString578(),
                                         StringTable.GetString2707(), StringTable.GetString2708(), StringTable.GetString2709() };
            // Pruning affects only the custom property section, so running it before the
            // action-section edits leaves those edits unaffected.
            this.CheckSection(rightShapeSheet, shp);
            shp.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, StringTable.GetString1456());
            // The first four arguments match Upgrade_Task's third action row, and the fifth is
            // specific to this method.
            shp.Ext_AddActionRow(StringTable.GetString2029(), StringTable.GetString2030(), StringTable.GetString2031(), StringTable.GetString1720(), StringTable.GetString2710(), true);
            // This is the same CellName that Upgrade_Task queues.
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1570(), Column = VisCellIndices.visXFormFlipX });

        }

        /// <summary>
        /// Delegates entirely, so message flows get the same pruning list, action row and trigger
        /// as sequence flows.
        /// </summary>
        protected override void Upgrade_MessageFlow(Shape shp)
        {
            Upgrade_SequenceFlow(shp);
        }
        
        /// <summary>
        /// Delegates to Upgrade_SequenceFlow, so conversation links share its allowed property
        /// list.
        /// </summary>
        protected override void Upgrade_ConversationLink(Shape shp)
        {
            Upgrade_SequenceFlow(shp);
        }

        /// <summary>
        /// Delegates to Upgrade_SequenceFlow; a change there also changes this kind.
        /// </summary>
        protected override void Upgrade_Association(Shape shp)
        {
            Upgrade_SequenceFlow(shp);
        }

        /// <summary>
        /// Delegates to Upgrade_SequenceFlow with no extra steps.
        /// </summary>
        protected override void Upgrade_DataAssociation(Shape shp)
        {
            Upgrade_SequenceFlow(shp);
        }

        /// <summary>
        /// Delegates to Upgrade_SequenceFlow, so generic connectors are pruned to the same eleven
        /// names.
        /// </summary>
        protected override void Upgrade_Dynamicconnector(Shape shp)
        {
            Upgrade_SequenceFlow(shp);
        }

        /// <summary>
        /// Replaces one old action row with six new ones and queues six trigger addresses. The rows
        /// reuse first-three-argument groups from Upgrade_EndEvent and add new ones. The fifth
        /// argument often differs from the one the other event methods pair with the same group.
        /// </summary>
        protected override void Upgrade_StartEvent(Shape shp)
        {
            shp.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, StringTable.GetString1456());
            // The first three arguments match the first row of Upgrade_EndEvent, while the fifth
            // argument here is shared with the first row of Upgrade_IntermediateEvent.
            shp.Ext_AddActionRow(StringTable.GetString2038(), StringTable.GetString2039(), StringTable.GetString2040(), StringTable.GetString1718(), StringTable.GetString2711(), true);
            shp.Ext_AddActionRow(StringTable.GetString2042(), StringTable.GetString2043(), StringTable.GetString2044(), StringTable.GetString1718(), StringTable.GetString2712(), true);
            shp.Ext_AddActionRow(StringTable.GetString2713(), StringTable.GetString2714(), StringTable.GetString2715(), StringTable.GetString1718(), StringTable.GetString2716(), true);
            // Arguments two and three match the third row of Upgrade_EndEvent, but the first
            // argument differs.
            shp.Ext_AddActionRow(StringTable.GetString2717(), StringTable.GetString2047(), StringTable.GetString2048(), StringTable.GetString1718(), StringTable.GetString2718(), true);
            shp.Ext_AddActionRow(StringTable.GetString2050(), StringTable.GetString2051(), StringTable.GetString2052(), StringTable.GetString1718(), StringTable.GetString2719(), true);
            shp.Ext_AddActionRow(StringTable.GetString2720(), StringTable.GetString2721(), StringTable.GetString2722(), StringTable.GetString1718(), StringTable.GetString2723(), true);
            // Six addresses are queued in the order the rows were added. Three CellNames overlap
            // with Upgrade_EndEvent's list, and all six appear again in Upgrade_IntermediateEvent.
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1629(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1631(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1661(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1663(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1636(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1668(), Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Follows the same pattern with eight action rows and eight triggers. It reuses row
        /// arguments from both Upgrade_StartEvent and Upgrade_EndEvent but pairs several with
        /// different fifth arguments. For example, the second row here takes the fifth argument
        /// that Upgrade_StartEvent gives its fifth row.
        /// </summary>
        protected override void Upgrade_IntermediateEvent(Shape shp)
        {
            shp.Ext_DeleteRow((short)VisSectionIndices.visSectionAction, StringTable.GetString1456());
            shp.Ext_AddActionRow(StringTable.GetString2038(), StringTable.GetString2039(), StringTable.GetString2040(), StringTable.GetString1718(), StringTable.GetString2711(), true);
            shp.Ext_AddActionRow(StringTable.GetString2042(), StringTable.GetString2043(), StringTable.GetString2044(), StringTable.GetString1718(), StringTable.GetString2719(), true);
            shp.Ext_AddActionRow(StringTable.GetString2713(), StringTable.GetString2714(), StringTable.GetString2715(), StringTable.GetString1718(), StringTable.GetString2724(), true);
            shp.Ext_AddActionRow(StringTable.GetString2717(), StringTable.GetString2047(), StringTable.GetString2048(), StringTable.GetString1718(), StringTable.GetString2716(), true);
            // This row's first three arguments come from the fifth row of Upgrade_EndEvent, which
            // Upgrade_StartEvent does not use.
            shp.Ext_AddActionRow(StringTable.GetString2054(), StringTable.GetString2055(), StringTable.GetString2056(), StringTable.GetString1718(), StringTable.GetString2725(), true);
            shp.Ext_AddActionRow(StringTable.GetString2726(), StringTable.GetString2727(), StringTable.GetString2728(), StringTable.GetString1718(), StringTable.GetString2718(), true);
            shp.Ext_AddActionRow(StringTable.GetString2720(), StringTable.GetString2721(), StringTable.GetString2722(), StringTable.GetString1718(), StringTable.GetString2723(), true);
            shp.Ext_AddActionRow(StringTable.GetString2050(), StringTable.GetString2051(), StringTable.GetString2052(), StringTable.GetString1718(), StringTable.GetString2729(), true);
            // The eight CellNames are the six from Upgrade_StartEvent plus two more, in a
            // different order. The order in NeedToTrigger follows the order of these Add calls.
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1629(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1631(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1661(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1663(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1639(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1665(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1668(), Column = VisCellIndices.visXFormFlipX });
            NeedToTrigger.Add(new CellAddress() { CellName = StringTable.GetString1636(), Column = VisCellIndices.visXFormFlipX });
        }

        /// <summary>
        /// Stores the same table formula in the invisible cell of every custom property row. nameU
        /// is not used. The loop only writes cells and never adds or deletes rows, so the count
        /// read at the start stays valid throughout.
        /// </summary>
        protected override void GeneralShapePostUpgrade(Shape shp, string nameU)
        {
            // RowCount is read once and cast to short because the row argument of CellsSRC is a
            // short. If the section holds no rows, the count is zero and the loop body never runs;
            // for three rows, rows 0, 1 and 2 are written.
            var rowcount = (short)shp.get_RowCount((short)VisSectionIndices.visSectionProp);
            for (short cnt = 0; cnt < rowcount; cnt++)
            {
                // get_CellsSRC is the accessor form of the CellsSRC indexer used elsewhere.
                // Writing through FormulaU stores the formula in universal syntax.
                shp.get_CellsSRC((short)VisSectionIndices.visSectionProp, cnt, (short)VisCellIndices.visCustPropsInvis).FormulaU = StringTable.GetString858();
            }
        }

        #region SubProcess
        /// <summary>
        /// Replaces the height and width formulas with new ones built around their current values.
        /// It then sets the same two action formulas as Upgrade_SubProcess. Unlike
        /// Upgrade_SubProcess, it does not call Upgrade_Task, so no action rows are deleted or
        /// added here.
        /// </summary>
        protected override void Upgrade_ExpandedSubProcess(Shape shp)
        {
            // The value is read in inches through visInches, so it does not depend on the
            // drawing's display units. It must be read before the next line replaces the formula,
            // because the new formula is built from it.
            double height = shp.Ext_GetCell(StringTable.GetString509())[VisUnitCodes.visInches];
            // InvariantCulture keeps a period as the decimal separator. A height of 2.25 becomes
            // "2.25" even under a locale that writes "2,25", which would not read as one number in
            // a universal-syntax formula. The number sits between a prefix and a suffix from
            // StringTable.
            shp.Ext_GetCell(StringTable.GetString509()).FormulaU = StringTable.GetString2004() + height.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2730();

            // Width gets the same read-then-rewrite. It shares the prefix string with height but
            // has its own suffix on the next line.
            double width = shp.Ext_GetCell(StringTable.GetString508())[VisUnitCodes.visInches];
            shp.Ext_GetCell(StringTable.GetString508()).FormulaU = StringTable.GetString2004() + width.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2731();

            // The size edits change formulas only, not rows, so these row lookups still see the
            // original row positions.
            var isAtomicRow = shp.Ext_GetCell(StringTable.GetString1561()).Row;
            // Same name and formula as the first write in Upgrade_SubProcess.
            shp.CellsSRC[(short)VisSectionIndices.visSectionAction, isAtomicRow, (short)VisCellIndices.visActionAction].FormulaU = StringTable.GetString2033();
            var isSubProcessRow = shp.Ext_GetCell(StringTable.GetString1563()).Row;
            // Same name and formula as the second write in Upgrade_SubProcess.
            shp.CellsSRC[(short)VisSectionIndices.visSectionAction, isSubProcessRow, (short)VisCellIndices.visActionAction].FormulaU = StringTable.GetString2034();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Deletes every custom property row of the shape whose universal row name is not in
        /// correctShapeSheet. Names are gathered in one pass and deleted in a second. For example,
        /// with rows A, B and C and only C allowed, A and B are collected and then removed by name.
        /// </summary>
        private void CheckSection(string[] correctShapeSheet, Shape subShp)
        {
            // The helper is created once, bound to the shape, and then used for every delete at
            // the end of the method.
            RowDeleter sc = new RowDeleter();
            sc.ctx = subShp;

            //get row count
            var rowCount = subShp.get_RowCount((short)VisSectionIndices.visSectionProp);

            //get error shape sheet name
            List<string> errorShapeSheet = new List<string>();
            // Deleting inside this loop would shift rows under the index. With rows A, B and C and
            // only C allowed, removing A at index 0 moves B to index 0; the loop then moves on to
            // index 1, reads C, and never checks B. The count would also go stale.
            for (short cnt = 0; cnt < rowCount; cnt++)
            {
                // The prompt cell is read only to reach its row; RowNameU is the row's universal
                // name, the same for any cell in that row.
                var name = subShp.CellsSRC[(short)VisSectionIndices.visSectionProp, cnt, (short)VisCellIndices.visCustPropsPrompt].RowNameU;
                // Contains on the array is LINQ's exact ordinal match. An empty allowed array
                // marks every row, and a shape with no rows leaves the list empty, so nothing is
                // deleted.
                if (!correctShapeSheet.Contains(name))
                {
                    errorShapeSheet.Add(name);
                }
            }

            //delete error shape sheet.
            errorShapeSheet.ForEach(o => sc.DeleteNamedRow(o));
        }

        /// <summary>
        /// Wraps a Shape so that rows of its custom property section can be deleted by name with
        /// one call. ctx must be set before DeleteNamedRow is used, or the call dereferences null.
        /// </summary>
        private sealed class RowDeleter
        {
            /// <summary>
            /// A public, mutable field; CheckSection sets it right after construction and does not
            /// change it afterwards.
            /// </summary>
            public Shape ctx;
            /// <summary>
            /// Always deletes from the custom property section, whichever shape ctx holds. A
            /// missing name is handled however Ext_DeleteRow handles it.
            /// </summary>
            public void DeleteNamedRow(string name)
            {
                this.ctx.Ext_DeleteRow((short)VisSectionIndices.visSectionProp, name);
            }
        }
        #endregion
    }
}
