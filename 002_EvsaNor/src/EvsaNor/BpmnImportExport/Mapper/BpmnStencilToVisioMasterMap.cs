/*
 * Links BPMN stencil IDs to Visio master IDs and holds a list of property maps. Each map is
 * applied in list order to copy values from a BPMN shape to a Visio shape, or back the other way.
 * IDs are stored as comma-joined strings through write-only setters and split when read.
 * IsRelatedTo picks between several candidate masters by checking supplementary cell values on the
 * Visio shape.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EvsaNor.BpmnImportExport.BpmnImportExport.Mapper;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.BpmnImportExport.Mapper
{
    [Obfuscation(Exclude = true)]
    internal class BpmnStencilToVisioMasterMap
    {
        public enum MapDirection
        {
            NoSync,
            VisioToBpmn,
            TwoWay
        }
        #region Fields

        List<IPropertyMap> _propertyMaps;
        string _bpmnStencilId;
        string _visioMasterId;

        #endregion
   
        #region Constructor
        public BpmnStencilToVisioMasterMap()
        {
            // Every new map starts as TwoWay unless a caller overrides Direction.
            this.Direction = MapDirection.TwoWay;
        }
        #endregion
        #region Property

        public string[] BpmnStencilIds
        {
            get
            {
                // Split runs on every read, so "a,b" gives ["a","b"] with no trimming of spaces.
                // The getter throws if BpmnStencilId was never set.
                return _bpmnStencilId.Split(new char[] { ',' });
            }
        }

        public string BpmnStencilId
        {
            set
            {
                this._bpmnStencilId = value;
            }
        }

        public string[] VisioMasterIds
        {
            get
            {
                return _visioMasterId.Split(new char[] { ',' });
            }
        }


        public string VisioMasterId
        {
            set
            {
                this._visioMasterId = value;
            }
        }

        public List<IPropertyMap> PropertyMaps
        {
            get
            {
                // The list is created on first access, so callers can add maps without assigning a
                // list first.
                if (_propertyMaps == null) _propertyMaps = new List<IPropertyMap>();
                return _propertyMaps;
            }
            set
            {
                _propertyMaps = value;
            }
        }
        /**
         * some stencils need to convert to two or more different visio master, 
         * so shoud add another presume value, then can identify the only one.
         **/
        public bool IsRelatedTo(Shape visioShape)
        {
            
            foreach (var map in PropertyMaps)
            {
                // Only maps whose exact runtime type is MasterSupplementary are checked. A shape
                // with no such maps is always related.
                if (map.GetType() == typeof(MasterSupplementary))
                {
                    
                    if (!visioShape.Ext_IfCellExist(((MasterSupplementary)map).VisioCellName))
                    {
                        return false;
                    }

                    // Surrounding double quotes are trimmed on both sides, so a cell result
                    // "\"Task\"" matches a configured value of Task.
                    if (visioShape.CellsU[((MasterSupplementary)map).VisioCellName].ResultStr[0].Trim(new Char[] { '"' }) != ((MasterSupplementary)map).VisioCellValue.Trim(new Char[] { '"' }))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public MapDirection Direction
        {
            get;
            set;
        }

        #endregion

        #region Main

        public void SetVisioShapesProps(Shape visioShape, dynamic bpmnShape)
        {
            PropertyMaps.ForEach(m => m.BpmnToVisio(visioShape, bpmnShape));
        }

        public void SetBpmnShapesProps(Shape visioShape, dynamic bpmnShape)
        {
            PropertyMaps.ForEach(m => m.VisioToBpmn(visioShape, bpmnShape));
        }
        #endregion
    }
}
