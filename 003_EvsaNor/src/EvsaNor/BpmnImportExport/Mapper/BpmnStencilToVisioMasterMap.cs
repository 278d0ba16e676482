using System.Collections.Generic;
using System.Reflection;
using EvsaNor.BpmnImportExport.BpmnImportExport.Mapper;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.BpmnImportExport.Mapper
{
    [Obfuscation(Exclude = true)]
    class BpmnStencilToVisioMasterMap
    {
        public enum MappingDirection
        {
            Unspecified,
            OneWay,
            TwoWay
        }

        List<IPropertyMap> _propertyMaps = null;

        private string _bpmnStencilId;
        private string _visioMasterId;

        /// <summary>
        /// Defines import/export between visio master and bpmn stencil
        /// </summary>
        public BpmnStencilToVisioMasterMap()
        {
            Direction = MappingDirection.TwoWay;
        }

        public string[] BpmnStencilIds
        {
            get { return _bpmnStencilId.Split(','); }
        }

        /// <summary>
        /// Represents the bpmn xml id as it appears in xpdl/bpmn file
        /// </summary>
        public string BpmnStencilId { set { _bpmnStencilId = value; } }

        public string[] VisioMasterIds
        {
            get { return _visioMasterId.Split(','); }
        }
        /// <summary>
        /// Represents the visio master id as it appears in visio's masters collection
        /// </summary>
        public string VisioMasterId { set { _visioMasterId = value; } }

        /// <summary>
        /// represents list of property maps for the stencil and visio master
        /// </summary>
        public List<IPropertyMap> PropertyMaps
        {
            get { return _propertyMaps ?? (_propertyMaps = new List<IPropertyMap>()); }
            set { _propertyMaps = value;}
        }

        /// <summary>
        /// Indicates if supplementary properties such as Actions.Callactivity 
        /// in Visio master match values in the shape. Not all visio master
        /// shapes have supplementary properties. This will be false if
        /// supp properties exists but there's no corresponding matching values
        /// in the shape
        /// </summary>
        /// <param name="visioShape">Visio shape object</param>
        /// <returns>true if there's a match. false if there isn't a match</returns>
        public bool IsRelatedTo(Shape visioShape)
        {
            foreach(IPropertyMap propMap in PropertyMaps)
            {
                if (propMap.GetType() == typeof(MasterSupplementary))
                {
                    if (!visioShape.Ext_IfCellExist(((MasterSupplementary) propMap).VisioCellName))
                    {
                        //
                        // we are here because supplementary cell name doesn't even 
                        // exist, that mean this can't be the shape
                        //
                        return false;
                    }

                    string visioValue = visioShape.CellsU[((MasterSupplementary)propMap).VisioCellName].ResultStr[0].Trim(new[] { '"' });
                    if (visioValue != ((MasterSupplementary)propMap).VisioCellValue.Trim(new[] { '"' }))
                    {
                        //
                        // we are here because cell name value doesn't match what's in the shape
                        //
                        return false;
                    }

                }
            }

            return true;
        }

        public MappingDirection Direction { get; set; }

        /// <summary>
        /// Applies propertymaps to given shapes in Visio
        /// </summary>
        /// <param name="visioShape"></param>
        /// <param name="bpmnShape"></param>
        public void SetVisioShapesProps(Shape visioShape, dynamic bpmnShape)
        {
            PropertyMaps.ForEach(c => c.SetCellValue(visioShape, bpmnShape));
        }

        /// <summary>
        /// Applies propertymaps to given shapes in Bpmn
        /// </summary>
        /// <param name="visioShape"></param>
        /// <param name="bpmnShape"></param>
        public void SetBpmnShapesProps(Shape visioShape, dynamic bpmnShape)
        {
            PropertyMaps.ForEach(c => c.SetBpmnShapeProp(visioShape, bpmnShape));
        }

    }
}
