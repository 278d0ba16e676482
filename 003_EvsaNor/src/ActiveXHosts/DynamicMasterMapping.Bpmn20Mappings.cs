/*
 * Fills one list with stencil-to-master entries and hands it to SetMaps in a single call. Each
 * entry pairs a BPMN stencil id with a Visio master id and carries the property maps for that
 * pair. Three kinds of map appear: CellPropertyMap (a BPMN name, a shape context, a cell name and
 * an expected value), MasterSupplementary (a fixed Visio cell name and value) and
 * PropertySubsitution (a Visio cell name linked to a BPMN property name). Shared groups of maps
 * come from the Build…PropertyMaps helpers and are merged with entry-specific maps through LINQ
 * Union and then ToList. The working variables propertyMaps and cellMap are reused from block to
 * block, so each block first assigns a fresh list or object before filling it.
 */
using System.Collections.Generic;
using System.Linq;
using App.Text;
using EvsaNor.BpmnImportExport.BpmnImportExport.Mapper;
using EvsaNor.BpmnImportExport.Mapper;
using BpmnVisioMapping;

namespace ActiveXHosts
{
    partial class DynamicMasterMapping
    {
        /// <summary>
        /// Builds every entry in a fixed sequence and reads no outside state before SetMaps is
        /// called. Every id, cell name and expected value comes from a StringDecoder call, and each
        /// entry is written out in full rather than produced by a loop. Changing one kind of
        /// stencil therefore means editing its own block, and any helper it unions with.
        /// </summary>
        private void InitMappingForBPMN20()
        {
            // Entries are appended in source order, and the list may hold several entries with the
            // same BpmnStencilId: there are three for DecodedString429 and two for
            // DecodedString269. Nothing in this method treats the stencil id as a unique key.
            var bpmnStencilMapper = new List<BpmnStencilToVisioMasterMap>();
            // Reused by every block that builds a local list. Each block assigns a new List here
            // instead of clearing the old one, because some entries store this list object
            // directly; clearing it would empty the maps of an entry already added.
            List<IPropertyMap> propertyMaps;
            // CellPropertyMap is set up through setters after construction, so each map needs its
            // own new instance. Running the setters again on the previous instance would rewrite a
            // map that is already inside propertyMaps.
            CellPropertyMap cellMap;

            // In the first block, all eight cell maps share the BPMN name DecodedString430 and the
            // cell name DecodedString432. Each map pairs one shape context with one expected
            // value, for example context DecodedString431 with value DecodedString433, and context
            // DecodedString434 with value DecodedString435.
            propertyMaps = new List<IPropertyMap>();
            cellMap = new CellPropertyMap();
            // The BPMN name is set through a method, whereas ShapeContext is assigned as a
            // property. The order of these four calls does not matter, because none of them reads
            // another's value.
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString431();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString433());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString434();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString435());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString436();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString437());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            // This context is DecodedString429, the same string this block's entry uses as its
            // BpmnStencilId; the other seven maps in the block use different contexts.
            cellMap.ShapeContext = StringDecoder.DecodedString429();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString439();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString440());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString441();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString442());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString443();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString444());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString445();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString446());
            propertyMaps.Add(cellMap);
            // This first entry for stencil DecodedString429 targets master DecodedString76 and
            // sets no Direction; the two later entries for the same stencil are marked OneWay.
            // Union yields the local cell maps first, then the elements of each helper list in the
            // order called. Anything equal under the default equality comparer to an earlier
            // element is dropped, including repeats within the first list. ToList turns the result
            // into a new list, so reassigning propertyMaps afterwards leaves this entry unchanged.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString429(),
                VisioMasterId = StringDecoder.DecodedString76(),
                PropertyMaps = propertyMaps
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .Union(BuildEventDefinitionPropertyMaps())
                    .Union(BuildPoolPropertyMaps())
                    .ToList()
            });

            // The second block opens with a supplementary cell DecodedString447 set to
            // DecodedString76. DecodedString76 is the master id of the entry just added, so this
            // cell on the new master holds the other master's id.
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    // The initializer sets VisioCellName and VisioCellValue together. A
                    // MasterSupplementary map holds a fixed pair and reads nothing from the BPMN
                    // side.
                    VisioCellName = StringDecoder.DecodedString447(),
                    VisioCellValue = StringDecoder.DecodedString76()
                }
            };
            // New CellPropertyMap objects are created again even though their first eight value
            // sets match the first block exactly. The earlier instances already belong to the
            // first entry's merged list, so they are not reused.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString431();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString433());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString434();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString435());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString436();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString437());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString429();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString439();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString440());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString441();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString442());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString443();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString444());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString445();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString446());
            propertyMaps.Add(cellMap);
            // This ninth map does not appear in the first block. It uses the BPMN name
            // DecodedString448 with the same context DecodedString445 and expected value
            // DecodedString446 as the map just above, so two BPMN names map to one context-value
            // pair on this master.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString448());
            cellMap.ShapeContext = StringDecoder.DecodedString445();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString446());
            propertyMaps.Add(cellMap);
            // This entry has the same stencil DecodedString429 but targets master DecodedString115
            // and is marked OneWay. It unions with the same four helpers as the first entry, after
            // its local list, which starts with the supplementary cell.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString429(),
                VisioMasterId = StringDecoder.DecodedString115(),
                Direction = BpmnStencilToVisioMasterMap.MappingDirection.OneWay,
                PropertyMaps = propertyMaps
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .Union(BuildEventDefinitionPropertyMaps())
                    .Union(BuildPoolPropertyMaps())
                    .ToList()
            });

            // The third block again starts with cell DecodedString447 set to DecodedString76. The
            // eight shared cell maps follow, and then one extra map that differs from the second
            // block's extra.
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    // The same cell name and value as in the second block, even though this
                    // block's entry uses a different master, DecodedString116.
                    VisioCellName = StringDecoder.DecodedString447(),
                    VisioCellValue = StringDecoder.DecodedString76()
                }
            };
            // The eight maps from here on repeat the first block's context-value pairs, each as a
            // new instance.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString431();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString433());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString434();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString435());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString436();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString437());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString429();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString438());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString439();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString440());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString441();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString442());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString443();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString444());
            propertyMaps.Add(cellMap);
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString430());
            cellMap.ShapeContext = StringDecoder.DecodedString445();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString446());
            propertyMaps.Add(cellMap);
            // Like the second block's extra map, this one has the BPMN name DecodedString448 and
            // expected value DecodedString446, but its context is DecodedString449 instead of
            // DecodedString445.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString448());
            cellMap.ShapeContext = StringDecoder.DecodedString449();
            cellMap.SetCellName(StringDecoder.DecodedString432());
            cellMap.SetExpectedValue(StringDecoder.DecodedString446());
            propertyMaps.Add(cellMap);
            // The third entry for DecodedString429 targets master DecodedString116 and is marked
            // OneWay. It leaves out BuildEventDefinitionPropertyMaps, so this entry carries no
            // event-definition maps while the other two entries for the stencil do.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString429(),
                VisioMasterId = StringDecoder.DecodedString116(),
                Direction = BpmnStencilToVisioMasterMap.MappingDirection.OneWay,
                PropertyMaps = propertyMaps
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .Union(BuildPoolPropertyMaps())
                    .ToList()
            });

            // The task block fetches the shared task maps first. In the union below they come
            // ahead of the single local cell map, which is appended only if no equal element is
            // already present.
            List<IPropertyMap> taskPropertyMaps = BuildTaskPropertyMaps();
            // A new list is used because the third entry's source list must not gain this block's
            // map; that entry holds a ToList copy in any case.
            propertyMaps = new List<IPropertyMap>();
            // A single cell map: BPMN name DecodedString451 in context DecodedString295 on cell
            // DecodedString452, expecting DecodedString453. The expected value DecodedString453
            // recurs in several later single-map blocks.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString451());
            cellMap.ShapeContext = StringDecoder.DecodedString295();
            cellMap.SetCellName(StringDecoder.DecodedString452());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // Stencil DecodedString450 maps to master DecodedString131 with no Direction set. Here
            // the helper list is the first operand of Union, the reverse of the first three
            // entries.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString450(),
                VisioMasterId = StringDecoder.DecodedString131(),
                PropertyMaps = taskPropertyMaps.Union(propertyMaps).ToList()
            });

            // The start-event entries follow. All of them go to master DecodedString126, and each
            // places two supplementary cells, DecodedString455 and DecodedString457, ahead of the
            // shared start-event maps. Because they share one master, only the pair of values
            // written into these two cells tells the stencils apart. This stencil,
            // DecodedString454, writes DecodedString456 and DecodedString458.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString454(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // Cell DecodedString455 takes a different value in each of the first
                        // thirteen start-event entries, while cell DecodedString457 stays at
                        // DecodedString458 throughout that run.
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString456()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString459 writes DecodedString438 into cell DecodedString455. The
            // later stencil DecodedString482 writes the same value and differs only by writing
            // DecodedString483 into DecodedString457, so both cells are needed to separate the
            // two.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString459(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // DecodedString438 is also used as an expected value in the first block's
                        // cell maps and as a supplementary value for the DecodedString129 and
                        // DecodedString124 masters.
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString438()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString460 writes DecodedString461. That value returns in the
            // end-event run, on master DecodedString124 under a different cell name.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString460(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString461()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString462 writes DecodedString463. The second run pairs the same
            // DecodedString455 value with DecodedString483 for stencil DecodedString484.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString462(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString463()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString464 writes DecodedString465. No entry in the second start-event
            // run reuses it, so this value alone identifies the stencil on this master.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString464(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString465()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString466 writes DecodedString467. Stencil DecodedString486 later
            // reuses it with DecodedString483 in the second cell.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString466(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString467()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString468 writes DecodedString469. The same value is used by the
            // DecodedString129 and DecodedString124 runs, each under its own cell name.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString468(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString469()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString470 writes DecodedString471. Within the start events it appears
            // only with DecodedString458.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString470(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString471()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString472 writes DecodedString473. Stencil DecodedString487 later
            // pairs the same value with DecodedString483.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString472(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString473()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString474 writes DecodedString475. The second run's stencil
            // DecodedString488 shares it.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString474(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString475()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString476 writes DecodedString477. The second run's stencil
            // DecodedString489 shares it.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString476(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString477()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString478 writes DecodedString479. It is not repeated in the second
            // run, but it appears again as an end-event value.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString478(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString479()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString480 writes DecodedString481, the last entry that uses
            // DecodedString458. DecodedString485 later reuses the same first value.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString480(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString481()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString458()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // From here on the start-event entries write DecodedString483 into cell
            // DecodedString457. Each of these seven stencils, DecodedString482 and
            // DecodedString484 through DecodedString489, reuses a DecodedString455 value from the
            // first run. The pair of values is unique per stencil, but neither value is unique on
            // its own.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString482(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // Same value as stencil DecodedString459; the second cell below is what
                        // differs.
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString438()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString484 has the same first value as DecodedString462 and differs by
            // its second value.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString484(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString463()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString485 has the same first value as DecodedString480.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString485(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString481()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString486 has the same first value as DecodedString466.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString486(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString467()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString487 has the same first value as DecodedString472.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString487(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString473()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString488 has the same first value as DecodedString474.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString488(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString475()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });
            // Stencil DecodedString489 has the same first value as DecodedString476, and it is the
            // last start-event entry.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString489(),
                VisioMasterId = StringDecoder.DecodedString126(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString455(),
                        VisioCellValue = StringDecoder.DecodedString477()
                    },
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString457(),
                        VisioCellValue = StringDecoder.DecodedString483()
                    }
                }.Union(BuildStartEventPropertyMaps()).ToList()
            });

            // Nine stencils, DecodedString490 and DecodedString492 through DecodedString499, map
            // to master DecodedString129. Each carries a single supplementary cell,
            // DecodedString491, and no helper maps. The nine values are all different, so this one
            // cell is enough to separate the stencils on this master.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString490(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // The value DecodedString438 is set in a list built inline and assigned
                        // without Union or ToList, so PropertyMaps holds exactly this one element.
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString438()
                    }
                }
            });
            // Stencil DecodedString492 writes DecodedString463.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString492(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString463()
                    }
                }
            });
            // Stencil DecodedString493 writes DecodedString481.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString493(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString481()
                    }
                }
            });
            // Stencil DecodedString494 writes DecodedString469.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString494(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString469()
                    }
                }
            });
            // Stencil DecodedString495 writes DecodedString471.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString495(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString471()
                    }
                }
            });
            // Stencil DecodedString496 writes DecodedString473.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString496(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString473()
                    }
                }
            });
            // Stencil DecodedString497 writes DecodedString475.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString497(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString475()
                    }
                }
            });
            // Stencil DecodedString498 writes DecodedString477.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString498(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString477()
                    }
                }
            });
            // Stencil DecodedString499 writes DecodedString500.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString499(),
                VisioMasterId = StringDecoder.DecodedString129(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // DecodedString500 is the only value in this run that no start-event entry
                        // also writes.
                        VisioCellName = StringDecoder.DecodedString491(),
                        VisioCellValue = StringDecoder.DecodedString500()
                    }
                }
            });

            // Stencil DecodedString269 maps to master DecodedString115 with no Direction set. The
            // union places the lane, sub-process, text-annotation and event-definition maps in
            // that order.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString269(),
                VisioMasterId = StringDecoder.DecodedString115(),
                PropertyMaps = BuildLanePropertyMaps()
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .Union(BuildEventDefinitionPropertyMaps())
                    .ToList()
            });
            // The second entry for DecodedString269 is marked OneWay and targets master
            // DecodedString76. Its supplementary cell DecodedString447 holds DecodedString115, the
            // master of the entry above. This mirrors the DecodedString429 entries, where the same
            // cell on master DecodedString115 holds DecodedString76.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString269(),
                VisioMasterId = StringDecoder.DecodedString76(),
                Direction = BpmnStencilToVisioMasterMap.MappingDirection.OneWay,
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // The supplementary map is the first operand here, so it comes ahead of
                        // the lane maps in the final list.
                        VisioCellName = StringDecoder.DecodedString447(),
                        VisioCellValue = StringDecoder.DecodedString115()
                    }
                }
                .Union(BuildLanePropertyMaps())
                .Union(BuildSubProcessPropertyMaps())
                .Union(BuildTextAnnotationPropertyMaps())
                .Union(BuildEventDefinitionPropertyMaps())
                .ToList()
            });
            // Stencil DecodedString501 maps to master DecodedString502 with no Direction set. Here
            // the supplementary cell is unioned last, after all the helper maps, and would be
            // dropped if an equal element came earlier.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString501(),
                VisioMasterId = StringDecoder.DecodedString502(),
                PropertyMaps = BuildLanePropertyMaps()
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .Union(BuildEventDefinitionPropertyMaps())
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            // Cell DecodedString447 is given DecodedString503, the same value the
                            // message-flow entry for stencil DecodedString505 writes.
                            VisioCellName = StringDecoder.DecodedString447(),
                            VisioCellValue = StringDecoder.DecodedString503()
                        }
                    })
                    .ToList()
            });
            // The message-flow entry targets master DecodedString116, the same master as the third
            // DecodedString429 entry. Unlike that entry, it is not marked OneWay and it carries no
            // pool or event-definition maps.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString504(),
                VisioMasterId = StringDecoder.DecodedString116(),
                PropertyMaps = BuildMessageFlowPropertyMaps()
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .ToList()
            });
            // Stencil DecodedString505 maps to master DecodedString506 and has the same helper
            // order as the entry above, plus the supplementary cell at the end.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString505(),
                VisioMasterId = StringDecoder.DecodedString506(),
                PropertyMaps = BuildMessageFlowPropertyMaps()
                    .Union(BuildSubProcessPropertyMaps())
                    .Union(BuildTextAnnotationPropertyMaps())
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            // The same cell and value as in the DecodedString501 entry.
                            VisioCellName = StringDecoder.DecodedString447(),
                            VisioCellValue = StringDecoder.DecodedString503()
                        }
                    })
                    .ToList()
            });

            // A block for master DecodedString122. The first stencil, DecodedString507, gets a
            // supplementary cell DecodedString508 with value DecodedString509 and also a cell map.
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    // Cell DecodedString508 is the one that separates the seven stencils that
                    // share master DecodedString122.
                    VisioCellName = StringDecoder.DecodedString508(),
                    VisioCellValue = StringDecoder.DecodedString509()
                }
            };
            // The context DecodedString295 is the one the task block uses. The BPMN name
            // DecodedString510 and cell DecodedString511 differ, while the expected value
            // DecodedString453 matches.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString510());
            cellMap.ShapeContext = StringDecoder.DecodedString295();
            cellMap.SetCellName(StringDecoder.DecodedString511());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // PropertyMaps receives the propertyMaps list object itself, not a ToList copy. Later
            // blocks assign a new list to the variable before adding to it, which keeps this
            // entry's two maps intact.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString507(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = propertyMaps
            });
            // The other six stencils on master DecodedString122 carry only cell DecodedString508,
            // each with its own value, and no cell map.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString512(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // Stencil DecodedString512 writes DecodedString513.
                        VisioCellName = StringDecoder.DecodedString508(),
                        VisioCellValue = StringDecoder.DecodedString513()
                    }
                }
            });
            // Stencil DecodedString514 writes DecodedString515.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString514(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString508(),
                        VisioCellValue = StringDecoder.DecodedString515()
                    }
                }
            });
            // Stencil DecodedString516 writes DecodedString517.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString516(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString508(),
                        VisioCellValue = StringDecoder.DecodedString517()
                    }
                }
            });
            // Stencil DecodedString518 writes DecodedString519.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString518(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString508(),
                        VisioCellValue = StringDecoder.DecodedString519()
                    }
                }
            });
            // Stencil DecodedString520 writes DecodedString521.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString520(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString508(),
                        VisioCellValue = StringDecoder.DecodedString521()
                    }
                }
            });
            // Stencil DecodedString522 writes DecodedString523.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString522(),
                VisioMasterId = StringDecoder.DecodedString122(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString508(),
                        VisioCellValue = StringDecoder.DecodedString523()
                    }
                }
            });

            // End-event entries on master DecodedString124 follow. The shared end-event maps come
            // first, then one supplementary cell DecodedString525, whose value is different for
            // each of the ten stencils.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString524(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            // DecodedString438 here goes into cell DecodedString525, not the
                            // start-event cell DecodedString455, so the same value serves both
                            // runs without clashing.
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString438()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString526 writes DecodedString479.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString526(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString479()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString527 writes DecodedString477.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString527(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString477()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString528 writes DecodedString475.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString528(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString475()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString529 gets only the supplementary cell with value
            // DecodedString473. BuildEndEventPropertyMaps is not called for it, unlike the other
            // nine end-event entries, so this entry carries a single map.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString529(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString525(),
                        VisioCellValue = StringDecoder.DecodedString473()
                    }
                }
            });
            // Stencil DecodedString530 writes DecodedString469 and again unions with the end-event
            // maps.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString530(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString469()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString531 writes DecodedString461.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString531(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString461()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString532 writes DecodedString481.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString532(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString481()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString533 writes DecodedString465.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString533(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString465()
                        }
                    })
                    .ToList()
            });
            // Stencil DecodedString534 writes DecodedString463, and it is the last end-event
            // entry.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString534(),
                VisioMasterId = StringDecoder.DecodedString124(),
                PropertyMaps = BuildEndEventPropertyMaps()
                    .Union(new List<IPropertyMap>
                    {
                        new MasterSupplementary
                        {
                            VisioCellName = StringDecoder.DecodedString525(),
                            VisioCellValue = StringDecoder.DecodedString463()
                        }
                    })
                    .ToList()
            });

            // Five stencils map to master DecodedString536. Each has one supplementary cell,
            // DecodedString537, placed before the group maps and given a distinct value per
            // stencil.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString535(),
                VisioMasterId = StringDecoder.DecodedString536(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        // Stencil DecodedString535 writes DecodedString538.
                        VisioCellName = StringDecoder.DecodedString537(),
                        VisioCellValue = StringDecoder.DecodedString538()
                    }
                }.Union(BuildGroupPropertyMaps()).ToList()
            });
            // Stencil DecodedString539 writes DecodedString540.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString539(),
                VisioMasterId = StringDecoder.DecodedString536(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString537(),
                        VisioCellValue = StringDecoder.DecodedString540()
                    }
                }.Union(BuildGroupPropertyMaps()).ToList()
            });
            // Stencil DecodedString541 writes DecodedString542.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString541(),
                VisioMasterId = StringDecoder.DecodedString536(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString537(),
                        VisioCellValue = StringDecoder.DecodedString542()
                    }
                }.Union(BuildGroupPropertyMaps()).ToList()
            });
            // Stencil DecodedString543 writes DecodedString544.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString543(),
                VisioMasterId = StringDecoder.DecodedString536(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString537(),
                        VisioCellValue = StringDecoder.DecodedString544()
                    }
                }.Union(BuildGroupPropertyMaps()).ToList()
            });
            // Stencil DecodedString545 writes DecodedString546.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString545(),
                VisioMasterId = StringDecoder.DecodedString536(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new MasterSupplementary
                    {
                        VisioCellName = StringDecoder.DecodedString537(),
                        VisioCellValue = StringDecoder.DecodedString546()
                    }
                }.Union(BuildGroupPropertyMaps()).ToList()
            });

            // In the sequence-flow block the shared maps come first in the union and the two local
            // cell maps come after them.
            List<IPropertyMap> sequenceFlowPropertyMaps = BuildSequenceFlowPropertyMaps();
            // A fresh list, so that the list stored directly by the DecodedString507 entry is not
            // extended.
            propertyMaps = new List<IPropertyMap>();
            // Both cell maps here write to cell DecodedString549 but differ in everything else.
            // BPMN name DecodedString548 in context DecodedString258 expects DecodedString453.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString548());
            cellMap.ShapeContext = StringDecoder.DecodedString258();
            cellMap.SetCellName(StringDecoder.DecodedString549());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // BPMN name DecodedString550 in context DecodedString110 expects DecodedString551 on
            // the same cell.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString550());
            cellMap.ShapeContext = StringDecoder.DecodedString110();
            cellMap.SetCellName(StringDecoder.DecodedString549());
            cellMap.SetExpectedValue(StringDecoder.DecodedString551());
            propertyMaps.Add(cellMap);
            // Stencil DecodedString547 maps to master DecodedString424, with the helper maps ahead
            // of the two local cell maps.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString547(),
                VisioMasterId = StringDecoder.DecodedString424(),
                PropertyMaps = sequenceFlowPropertyMaps.Union(propertyMaps).ToList()
            });
            // BuildSequenceFlowPropertyMaps is called again instead of reusing
            // sequenceFlowPropertyMaps. Its result is stored without Union or ToList, so the entry
            // holds exactly the list object the helper returned.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString303(),
                VisioMasterId = StringDecoder.DecodedString552(),
                PropertyMaps = BuildSequenceFlowPropertyMaps()
            });
            // Stencil id and master id are the same string, DecodedString253, and the entry uses
            // the sequence-flow maps.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString253(),
                VisioMasterId = StringDecoder.DecodedString253(),
                PropertyMaps = BuildSequenceFlowPropertyMaps()
            });
            // No PropertyMaps is assigned for this entry or the next two. Each keeps whatever
            // default BpmnStencilToVisioMasterMap gives it, and only the stencil-to-master pairing
            // is recorded.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString553(),
                VisioMasterId = StringDecoder.DecodedString425()
            });
            // Stencil DecodedString554 maps to master DecodedString263.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString554(),
                VisioMasterId = StringDecoder.DecodedString263()
            });
            // Stencil DecodedString555 maps to master DecodedString220.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString555(),
                VisioMasterId = StringDecoder.DecodedString220()
            });

            // In the data-object block the helper maps come first in the union. The local list
            // that follows starts with a supplementary cell and then adds three cell maps.
            List<IPropertyMap> dataObjectPropertyMaps = BuildDataObjectPropertyMaps();
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    // Cell DecodedString558 takes DecodedString559 here and DecodedString566 in
                    // the next block. That value is the only supplementary difference between the
                    // two data-object entries.
                    VisioCellName = StringDecoder.DecodedString558(),
                    VisioCellValue = StringDecoder.DecodedString559()
                }
            };
            // The context DecodedString556 is this entry's own BpmnStencilId. Both maps with the
            // BPMN name DecodedString560 expect DecodedString561, but they write to different
            // cells, DecodedString395 here and DecodedString398 next.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString560());
            cellMap.ShapeContext = StringDecoder.DecodedString556();
            cellMap.SetCellName(StringDecoder.DecodedString395());
            cellMap.SetExpectedValue(StringDecoder.DecodedString561());
            propertyMaps.Add(cellMap);
            // Apart from the cell name, every setting matches the map above, so the two maps are
            // distinct objects that would likely differ under any field-based equality.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString560());
            cellMap.ShapeContext = StringDecoder.DecodedString556();
            cellMap.SetCellName(StringDecoder.DecodedString398());
            cellMap.SetExpectedValue(StringDecoder.DecodedString561());
            propertyMaps.Add(cellMap);
            // A third map: BPMN name DecodedString562 on cell DecodedString563, expecting
            // DecodedString453.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString562());
            // ShapeContext is given the literal true here, whereas the other cell maps in this
            // method receive a decoded string.
            cellMap.ShapeContext = true;
            cellMap.SetCellName(StringDecoder.DecodedString563());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // Stencil DecodedString556 maps to master DecodedString557 with the data-object maps
            // followed by the local ones.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString556(),
                VisioMasterId = StringDecoder.DecodedString557(),
                PropertyMaps = dataObjectPropertyMaps.Union(propertyMaps).ToList()
            });

            // dataObjectPropertyMaps is reassigned from a new helper call. The previous entry
            // already holds its own ToList result, so this reassignment does not reach it.
            dataObjectPropertyMaps = BuildDataObjectPropertyMaps();
            // The next entry keeps the same supplementary cell name with a different value.
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    VisioCellName = StringDecoder.DecodedString558(),
                    VisioCellValue = StringDecoder.DecodedString566()
                }
            };
            // Only the DecodedString562 map is repeated here; the two DecodedString560 cell maps
            // of the previous block are left out.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString562());
            cellMap.ShapeContext = true;
            cellMap.SetCellName(StringDecoder.DecodedString563());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // Stencil DecodedString564 maps to master DecodedString565.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString564(),
                VisioMasterId = StringDecoder.DecodedString565(),
                PropertyMaps = dataObjectPropertyMaps.Union(propertyMaps).ToList()
            });
            // Stencil DecodedString567 on master DecodedString137 gets only the helper's
            // data-object maps, with no supplementary cell and no local cell map.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString567(),
                VisioMasterId = StringDecoder.DecodedString137(),
                PropertyMaps = BuildDataObjectPropertyMaps()
            });

            // The next two blocks share supplementary cell DecodedString570 and a cell map with
            // the BPMN name DecodedString572 on cell DecodedString573, which also uses a true
            // context. They differ only in the supplementary value, the stencil and the master.
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    // DecodedString571 here, DecodedString576 in the block that follows.
                    VisioCellName = StringDecoder.DecodedString570(),
                    VisioCellValue = StringDecoder.DecodedString571()
                }
            };
            // Built as a new instance because the block's list is stored directly and must hold
            // its own map.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString572());
            cellMap.ShapeContext = true;
            cellMap.SetCellName(StringDecoder.DecodedString573());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // Stencil DecodedString568 maps to master DecodedString569. The list object is stored
            // directly, so the new list assigned in the next block is what keeps this entry
            // unchanged.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString568(),
                VisioMasterId = StringDecoder.DecodedString569(),
                PropertyMaps = propertyMaps
            });

            // A new list again instead of clearing, for the same reason as above.
            propertyMaps = new List<IPropertyMap>
            {
                new MasterSupplementary
                {
                    VisioCellName = StringDecoder.DecodedString570(),
                    VisioCellValue = StringDecoder.DecodedString576()
                }
            };
            // Same settings as the previous block's cell map, but a separate instance so that each
            // entry owns its map.
            cellMap = new CellPropertyMap();
            cellMap.SetBpmnName(StringDecoder.DecodedString572());
            cellMap.ShapeContext = true;
            cellMap.SetCellName(StringDecoder.DecodedString573());
            cellMap.SetExpectedValue(StringDecoder.DecodedString453());
            propertyMaps.Add(cellMap);
            // Stencil DecodedString574 maps to master DecodedString575, with the list stored
            // directly.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString574(),
                VisioMasterId = StringDecoder.DecodedString575(),
                PropertyMaps = propertyMaps
            });

            // The only PropertySubsitution in this method, and its stencil id and master id are
            // the same string, DecodedString250. The map ties Visio cell DecodedString577 to BPMN
            // property DecodedString578 instead of fixing a value.
            bpmnStencilMapper.Add(new BpmnStencilToVisioMasterMap
            {
                BpmnStencilId = StringDecoder.DecodedString250(),
                VisioMasterId = StringDecoder.DecodedString250(),
                PropertyMaps = new List<IPropertyMap>
                {
                    new PropertySubsitution
                    {
                        // No expected value is set here, unlike the CellPropertyMap and
                        // MasterSupplementary maps, which fix one.
                        VisioCellName = StringDecoder.DecodedString577(),
                        BpmnPropName = StringDecoder.DecodedString578()
                    }
                }
            });

            // Called once, after the last Add. The list it receives holds the entries in the order
            // of the Add calls above, with repeated stencil ids kept as separate entries.
            SetMaps(bpmnStencilMapper);
        }
    }
}
