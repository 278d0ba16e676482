/*
 * Finds the BPMN-to-Visio master map for a shape, either from a BPMN JSON shape by its stencil id
 * or from a Visio shape by its master name, using one shared list of maps. Instance() creates the
 * single object and fills that list through InitMappingForBPMN20 before it is returned, so every
 * lookup goes through Instance(). The two Get methods throw unless exactly one map matches, while
 * IsMappedShape only answers yes or no and does not throw.
 */
namespace ActiveXHosts
{
    using App.Text;
    using EvsaNor.BpmnImportExport.Mapper;
    using EvsaNor.Models;
    using EvsaNor.Utils;
    using Microsoft.Office.Interop.Visio;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal partial class DynamicMasterMapping
    {
        /// <summary>
        /// The single object, created on the first call to Instance() and reused after that.
        /// </summary>
        private static DynamicMasterMapping instance;
        /// <summary>
        /// Holds the map list, which is read through GetMaps and stays null until SetMaps assigns
        /// it.
        /// </summary>
        private List<BpmnStencilToVisioMasterMap> bpmnMasterMaps;
        /// <summary>
        /// Filter delegates are created on first use and cached, so later calls reuse the same
        /// instance.
        /// </summary>
        private static Func<BpmnStencilToVisioMasterMap, bool> cachedMapFilter;
        private static Func<BpmnStencilToVisioMasterMap, bool> cachedMapNameFilter;
        private static Func<EvsaNor.BpmnImportExport.BpmnImportExport.Mapper.IPropertyMap, bool> cachedIsSupplementary;
        private static Func<EvsaNor.BpmnImportExport.BpmnImportExport.Mapper.IPropertyMap, bool> cachedIsSupplementaryAlt;

        /// <summary>
        /// Private, so the only way to get an object is Instance().
        /// </summary>
        private DynamicMasterMapping()
        {
        }

        [System.Reflection.Obfuscation(Exclude=true)]
        public BpmnStencilToVisioMasterMap GetMapByBpmnShape(dynamic bpmnShape)
        {
            bpmnShape = (JObject)bpmnShape;
            // Maps marked OneWay are skipped here, and a map matches when its stencil id list
            // contains the string found under the two nested keys of the shape.
            BpmnStencilToVisioMasterMap[] source = (from x in this.GetMaps()
                where x.Direction != BpmnStencilToVisioMasterMap.MappingDirection.OneWay && x.BpmnStencilIds.Contains((string)bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()])
                select x).ToArray<BpmnStencilToVisioMasterMap>();
            // No match and several matches both throw. For example, two maps that share one
            // stencil id give a count of 2 in the message.
            if (source.Count<BpmnStencilToVisioMasterMap>() != 1)
            {
                throw new Exception(StringDecoder.DecodedString426() + source.Count<BpmnStencilToVisioMasterMap>() + StringDecoder.DecodedString427() + bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()][StringDecoder.DecodedString226()]);
            }
            return source.ToList<BpmnStencilToVisioMasterMap>()[0];
        }

        public BpmnStencilToVisioMasterMap GetMapByShape(ShapeCached shape)
        {
            // A blank MasterName falls back to a master name taken from the shape's NameU.
            string masterName = string.IsNullOrWhiteSpace(shape.MasterName) ? VisioMacroUtil.GetMasterNameFromName(shape.NameU) : shape.MasterName;
            // This is a case-insensitive substring test on each master id, so the name "task"
            // matches both "task" and "user task".
            IEnumerable<BpmnStencilToVisioMasterMap> enumerable = from x in this.GetMaps() where x.VisioMasterIds.Any(id => id.ToLowerInvariant().Contains(masterName.ToLowerInvariant())) select x;
            enumerable = (from x in enumerable.ToList<BpmnStencilToVisioMasterMap>()
                where x.IsRelatedTo(shape.OriginalShape)
                select x).ToList<BpmnStencilToVisioMasterMap>();
            // The second filter is applied only when at least one candidate passes the first one.
            // Otherwise every candidate is kept.
            if (enumerable.Any<BpmnStencilToVisioMasterMap>(cachedMapFilter ?? (cachedMapFilter = HasSupplementaryMaster)))
            {
                enumerable = enumerable.Where<BpmnStencilToVisioMasterMap>(cachedMapNameFilter ?? (cachedMapNameFilter = HasSupplementaryMasterAlt));
            }
            // An empty result throws IsNotBpmnShape instead of the general exception, so callers
            // can tell a non-BPMN shape apart from an ambiguous one.
            if (enumerable.Count<BpmnStencilToVisioMasterMap>() == 0)
            {
                throw new IsNotBpmnShape();
            }
            if (enumerable.Count<BpmnStencilToVisioMasterMap>() > 1)
            {
                throw new Exception(StringDecoder.DecodedString426() + enumerable.Count<BpmnStencilToVisioMasterMap>() + StringDecoder.DecodedString428() + shape.Text + StringDecoder.DecodedString118() + shape.MasterName);
            }
            return enumerable.ToList<BpmnStencilToVisioMasterMap>()[0];
        }

        public bool IsMappedShape(Shape shape)
        {
            string masterId = shape.Ext_GetMasterName() ?? VisioMacroUtil.GetMasterNameFromName(shape.Name);
            // Unlike GetMapByShape, this needs an exact master id in the list, not a substring.
            bool flag = this.GetMaps().Exists(x => x.VisioMasterIds.Contains(masterId));
            // A shape whose name starts with the fixed prefix counts as mapped even when no map
            // lists its master.
            return (flag || shape.Name.StartsWith(StringDecoder.DecodedString392()));
        }

        [System.Runtime.CompilerServices.SpecialName]
        private List<BpmnStencilToVisioMasterMap> GetMaps()
        {
            return this.bpmnMasterMaps;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetMaps(List<BpmnStencilToVisioMasterMap> maps)
        {
            this.bpmnMasterMaps = maps;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static DynamicMasterMapping Instance()
        {
            // The object is assigned to the field before InitMappingForBPMN20 fills its maps.
            if (instance == null)
            {
                instance = new DynamicMasterMapping();
                instance.InitMappingForBPMN20();
            }
            return instance;
        }
    }
}
