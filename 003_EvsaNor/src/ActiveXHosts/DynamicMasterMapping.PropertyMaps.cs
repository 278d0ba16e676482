/*
 * Builds, for each kind of diagram element, a list of property mappings that tie a BPMN property
 * to a shape cell, and tests a stencil-to-master map for a supplementary entry. Each Build method
 * starts a new List<IPropertyMap>, appends CellPropertyMap entries and returns the list, and no
 * state is kept between calls. Each entry carries a BPMN name, a shape context, a cell name and an
 * expected value. Where a method adds several entries under one BPMN name and one cell name, only
 * the context and the expected value change, so together the entries give the value the cell
 * should hold in each context. The two Has helpers scan a master map's PropertyMaps with Any and
 * an exact-type check for MasterSupplementary.
 */
using System.Collections.Generic;
using System.Linq;
using App.Text;
using BpmnVisioMapping;
using EvsaNor.Models;
using EvsaNor.BpmnImportExport.Mapper;
using EvsaNor.BpmnImportExport.BpmnImportExport.Mapper;

namespace ActiveXHosts
{
    internal partial class DynamicMasterMapping
    {
        /// <summary>
        /// Returns three entries that share BPMN name DecodedString579 and cell DecodedString581
        /// and differ only in context and expected value: context 580 expects 582, 583 expects 584,
        /// and 110 expects 438. The 110-to-438 pairing appears again in the subprocess and data
        /// object lists.
        /// </summary>
        private List<IPropertyMap> BuildTaskPropertyMaps()
        {
            // The list is created on every call, so a caller may add to it or reorder it without
            // changing the list handed to any other caller.
            var propertyMaps = new List<IPropertyMap>();

            // Each entry gets all four settings before it is added. The variable is then pointed
            // at a new instance rather than reused, so every element in the list is a distinct
            // object. Reusing one instance would add the same object several times, holding only
            // the last settings.
            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString579());
            map.ShapeContext = StringDecoder.DecodedString580();
            map.SetCellName(StringDecoder.DecodedString581());
            map.SetExpectedValue(StringDecoder.DecodedString582());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString579());
            map.ShapeContext = StringDecoder.DecodedString583();
            map.SetCellName(StringDecoder.DecodedString581());
            map.SetExpectedValue(StringDecoder.DecodedString584());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString579());
            map.ShapeContext = StringDecoder.DecodedString110();
            map.SetCellName(StringDecoder.DecodedString581());
            map.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(map);

            // The list keeps insertion order, so callers see the entries in the order they were
            // added above.
            return propertyMaps;
        }

        /// <summary>
        /// Two entries on one BPMN name and one cell, where context DecodedString296 expects 587
        /// and context 295 expects 588. These two contexts also appear on their own in the start
        /// event, end event, text annotation and pool lists.
        /// </summary>
        private List<IPropertyMap> BuildSequenceFlowPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString585());
            map.ShapeContext = StringDecoder.DecodedString296();
            map.SetCellName(StringDecoder.DecodedString586());
            map.SetExpectedValue(StringDecoder.DecodedString587());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString585());
            map.ShapeContext = StringDecoder.DecodedString295();
            map.SetCellName(StringDecoder.DecodedString586());
            map.SetExpectedValue(StringDecoder.DecodedString588());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// A single entry that maps context DecodedString296 to expected value DecodedString551.
        /// </summary>
        private List<IPropertyMap> BuildStartEventPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString589());
            map.ShapeContext = StringDecoder.DecodedString296();
            map.SetCellName(StringDecoder.DecodedString590());
            map.SetExpectedValue(StringDecoder.DecodedString551());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Mirrors the start event list, with its own BPMN name (591) and cell (592) but the same
        /// context 296 and expected value 551.
        /// </summary>
        private List<IPropertyMap> BuildEndEventPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString591());
            map.ShapeContext = StringDecoder.DecodedString296();
            map.SetCellName(StringDecoder.DecodedString592());
            map.SetExpectedValue(StringDecoder.DecodedString551());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Seven entries, all on cell DecodedString595, in three pairs and one extra entry. Each
        /// pair has an entry under BPMN name 593 with a string context, then an entry under a
        /// second name (597, then 600 twice) whose context comes from DynamicJsonDiagram. Both
        /// entries of a pair expect the same value: 596, then 599, then 602. The last entry maps
        /// context 110 to 438. So each of those three cell values can be reached from a string
        /// context or from a loop-characteristics context.
        /// </summary>
        private List<IPropertyMap> BuildSubProcessPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString593());
            map.ShapeContext = StringDecoder.DecodedString594();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString596());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString597());
            // ShapeContext takes a DynamicJsonDiagram result here where most entries give a
            // string, so the property is not limited to strings.
            map.ShapeContext = DynamicJsonDiagram.GetNewStandardLoopCharacteristics();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString596());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString593());
            map.ShapeContext = StringDecoder.DecodedString598();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString599());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString600());
            // The parallel and sequential multi-instance entries share BPMN name DecodedString600.
            // Only their context objects and their expected values (599 against 602) tell them
            // apart.
            map.ShapeContext = DynamicJsonDiagram.GetNewParallelMultiInstanceLoopCharacteristics();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString599());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString593());
            map.ShapeContext = StringDecoder.DecodedString601();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString602());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString600());
            map.ShapeContext = DynamicJsonDiagram.GetNewSequentialMultiInstanceLoopCharacteristics();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString602());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString593());
            map.ShapeContext = StringDecoder.DecodedString110();
            map.SetCellName(StringDecoder.DecodedString595());
            map.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Four entries on BPMN name 603 and cell 604. The first context (594) and the expected
        /// values 596, 599, 602 and 438 are those the subprocess list uses. Contexts 605 and 606
        /// stand where that list has 598 and 601.
        /// </summary>
        private List<IPropertyMap> BuildDataObjectPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString603());
            map.ShapeContext = StringDecoder.DecodedString594();
            map.SetCellName(StringDecoder.DecodedString604());
            map.SetExpectedValue(StringDecoder.DecodedString596());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString603());
            map.ShapeContext = StringDecoder.DecodedString605();
            map.SetCellName(StringDecoder.DecodedString604());
            map.SetExpectedValue(StringDecoder.DecodedString599());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString603());
            map.ShapeContext = StringDecoder.DecodedString606();
            map.SetCellName(StringDecoder.DecodedString604());
            map.SetExpectedValue(StringDecoder.DecodedString602());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString603());
            map.ShapeContext = StringDecoder.DecodedString110();
            map.SetCellName(StringDecoder.DecodedString604());
            map.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Two entries that both expect DecodedString453, each on its own cell and BPMN name. The
        /// first is chosen by string context 295. The second has ShapeContext set to true rather
        /// than to a string.
        /// </summary>
        private List<IPropertyMap> BuildTextAnnotationPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString607());
            map.ShapeContext = StringDecoder.DecodedString295();
            map.SetCellName(StringDecoder.DecodedString608());
            map.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString562());
            // A boolean stands where other entries give a string, so ShapeContext also accepts a
            // bool value.
            map.ShapeContext = true;
            map.SetCellName(StringDecoder.DecodedString609());
            map.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// One entry pairing context 295 with expected value 453, the same pairing as the first
        /// text annotation entry but on its own BPMN name and cell.
        /// </summary>
        private List<IPropertyMap> BuildPoolPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString610());
            map.ShapeContext = StringDecoder.DecodedString295();
            map.SetCellName(StringDecoder.DecodedString611());
            map.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Three entries on cell 614, expecting 615, 617 and 618. The third switches to BPMN name
        /// 562 with the boolean context, the same name and context the text annotation list uses on
        /// a different cell.
        /// </summary>
        private List<IPropertyMap> BuildLanePropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString612());
            map.ShapeContext = StringDecoder.DecodedString613();
            map.SetCellName(StringDecoder.DecodedString614());
            map.SetExpectedValue(StringDecoder.DecodedString615());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString612());
            map.ShapeContext = StringDecoder.DecodedString616();
            map.SetCellName(StringDecoder.DecodedString614());
            map.SetExpectedValue(StringDecoder.DecodedString617());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString562());
            map.ShapeContext = true;
            map.SetCellName(StringDecoder.DecodedString614());
            map.SetExpectedValue(StringDecoder.DecodedString618());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// The first two entries are the same as in the lane list. The third keeps BPMN name 612
        /// and uses string context 619 where the lane list has name 562 with true, and it expects
        /// the same value, 618.
        /// </summary>
        private List<IPropertyMap> BuildMessageFlowPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString612());
            map.ShapeContext = StringDecoder.DecodedString613();
            map.SetCellName(StringDecoder.DecodedString614());
            map.SetExpectedValue(StringDecoder.DecodedString615());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString612());
            map.ShapeContext = StringDecoder.DecodedString616();
            map.SetCellName(StringDecoder.DecodedString614());
            map.SetExpectedValue(StringDecoder.DecodedString617());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString612());
            map.ShapeContext = StringDecoder.DecodedString619();
            map.SetCellName(StringDecoder.DecodedString614());
            map.SetExpectedValue(StringDecoder.DecodedString618());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Nine entries on one BPMN name (620) and one cell (621). The nine contexts are all
        /// different and so are the nine expected values, so each context selects exactly one
        /// value.
        /// </summary>
        private List<IPropertyMap> BuildEventDefinitionPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString92();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString463());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString622();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString469());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString623();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString481());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString624();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString473());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString625();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString461());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString626();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString475());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString627();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString477());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString628();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString465());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString620());
            map.ShapeContext = StringDecoder.DecodedString629();
            map.SetCellName(StringDecoder.DecodedString621());
            map.SetExpectedValue(StringDecoder.DecodedString479());
            propertyMaps.Add(map);

            return propertyMaps;
        }

        /// <summary>
        /// Two runs of three cell entries, first BPMN name 630 on cell 631, then name 636 on cell
        /// 637, followed by one PropertySubsitution. Here context 110 expects 635 rather than the
        /// 438 it expects in the task list, and 438 is reached through context 334 instead.
        /// </summary>
        private List<IPropertyMap> BuildGroupPropertyMaps()
        {
            var propertyMaps = new List<IPropertyMap>();

            var map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString630());
            map.ShapeContext = StringDecoder.DecodedString254();
            map.SetCellName(StringDecoder.DecodedString631());
            map.SetExpectedValue(StringDecoder.DecodedString632());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString630());
            map.ShapeContext = StringDecoder.DecodedString633();
            map.SetCellName(StringDecoder.DecodedString631());
            map.SetExpectedValue(StringDecoder.DecodedString634());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString630());
            map.ShapeContext = StringDecoder.DecodedString110();
            map.SetCellName(StringDecoder.DecodedString631());
            map.SetExpectedValue(StringDecoder.DecodedString635());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString636());
            map.ShapeContext = StringDecoder.DecodedString334();
            map.SetCellName(StringDecoder.DecodedString637());
            map.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString636());
            map.ShapeContext = StringDecoder.DecodedString638();
            map.SetCellName(StringDecoder.DecodedString637());
            map.SetExpectedValue(StringDecoder.DecodedString639());
            propertyMaps.Add(map);

            map = new CellPropertyMap();
            map.SetBpmnName(StringDecoder.DecodedString636());
            map.ShapeContext = StringDecoder.DecodedString640();
            map.SetCellName(StringDecoder.DecodedString637());
            map.SetExpectedValue(StringDecoder.DecodedString641());
            propertyMaps.Add(map);

            // The only entry in the file that is not a CellPropertyMap: it pairs a BPMN property
            // name with a cell name and has no context or expected value. It is added last, after
            // the six cell entries.
            propertyMaps.Add(new PropertySubsitution()
                { BpmnPropName = StringDecoder.DecodedString642(), VisioCellName = StringDecoder.DecodedString643() });

            return propertyMaps;
        }

        /// <summary>
        /// Returns true when at least one entry in the master map's PropertyMaps has the exact
        /// runtime type MasterSupplementary. An empty list gives false, and Any stops at the first
        /// match.
        /// </summary>
        private static bool HasSupplementaryMaster(BpmnStencilToVisioMasterMap masterMap)
        {
            // A null PropertyMaps makes Any throw ArgumentNullException, and a null element makes
            // GetType throw NullReferenceException inside the predicate.
            var list = masterMap.PropertyMaps;
            return list.Any(IsSupplementaryMap);
        }

        /// <summary>
        /// Gives the same result as HasSupplementaryMaster, because its predicate
        /// IsSupplementaryMapAlt runs the same exact-type test.
        /// </summary>
        private static bool HasSupplementaryMasterAlt(BpmnStencilToVisioMasterMap masterMap)
        {
            var list = masterMap.PropertyMaps;
            return list.Any(IsSupplementaryMapAlt);
        }

        private static bool IsSupplementaryMap(IPropertyMap map)
        {
            // Compares runtime types with ==, so only an object whose runtime type is
            // MasterSupplementary itself matches. An instance of a class derived from it gives
            // false.
            return map.GetType() == typeof(MasterSupplementary);
        }

        private static bool IsSupplementaryMapAlt(IPropertyMap map)
        {
            // Same test as IsSupplementaryMap: the runtime type must equal MasterSupplementary
            // exactly, so derived classes give false.
            return map.GetType() == typeof(MasterSupplementary);
        }

        private sealed partial class DynamicMatchPredicate
        {
            /// <summary>
            /// Typed as object, so it can hold a reference of any type, and a value-type value is
            /// boxed when it is stored.
            /// </summary>
            public object dynamicValue;
        }
    }
}
