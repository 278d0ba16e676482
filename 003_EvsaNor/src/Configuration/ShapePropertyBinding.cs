/*
 * Chooses which property name a shape binds to, and which title and text its binding dialog shows,
 * from the object type the shape stores in a custom property. A callout maps to the association
 * property. Pool, lane, database and end event map to the BPMN property. An activity splits into
 * normal or event by its activity type, and anything else maps to the ANY property.
 * GetPossiblePropertyNames lists exactly the five names GetPropertyName can return.
 */
using System;
using System.Collections.Generic;
using ZenvoNia.API;
using Microsoft.Office.Interop.Visio;
using System.Windows.Forms;
using EvsaNor.CustomProperties;
using EvsaNor.Helpers;
using EvsaNor.Models;
using EvsaNor.Actions;

namespace Configuration
{
    class ShapePropertyBinding : EvsaNor.Actions.BindingDefinition
    {
        /// <summary>
        /// The object type is read once, in the constructor, so later changes to the shape's
        /// property are not seen by this binding.
        /// </summary>
        string strVal;
        public ShapePropertyBinding(CommonGARLATORServiceClient bpiserviceClient, Shape shape) : base(bpiserviceClient, shape)
        {
            strVal = CustomPropertiesManager.GetCustomProperyValue(shape,LISTVIEWITEM.PROPERTY_DATA_VISIO_OBJECT_TYPE);
        }
        protected override string GetPropertyName()
        {
            // The constant is the receiver of Equals, so a null strVal simply fails every match
            // and ends in the ANY branch instead of throwing.
            if (OBJECTS_IN_VISIO.Callout.Equals(strVal))
            {
                return LISTVIEWITEM.PROPERTY_ASSOCIATION;
            }
            else if (
                OBJECTS_IN_VISIO.Pool.Equals(strVal)
                || OBJECTS_IN_VISIO.Lane.Equals(strVal)
                || OBJECTS_IN_VISIO.DataBase.Equals(strVal)
                || OBJECTS_IN_VISIO.EndEvent.Equals(strVal)
                )
            {
                return LISTVIEWITEM.PROPERTY_BPMN;
            }
            else if(OBJECTS_IN_VISIO.Activity.Equals(strVal))
            {
                string activityType = CustomPropertiesManager.GetCustomProperyValue(Shape, LISTVIEWITEM.PROPERTY_DATA_BPMN_ACTIVITY_TYPE);
                // Only the exact normal activity type gives the NORMAL property. Any other value,
                // including a missing one, gives the EVENT property.
                if(activityType == OBJECTS_IN_VISIO.activity_type_normal)
                {
                    return LISTVIEWITEM.PROPERTY_ACTIVITY_TYPE_NORMAL;
                }
                else
                {
                    return LISTVIEWITEM.PROPERTY_ACTIVITY_TYPE_EVENT;
                }
            }
            else
            {
                return LISTVIEWITEM.PROPERTY_ANY;
            }
        }
        protected override List<string> GetPossiblePropertyNames()
        {
            return new List<string>
            {
                LISTVIEWITEM.PROPERTY_ANY,
                LISTVIEWITEM.PROPERTY_ASSOCIATION,
                LISTVIEWITEM.PROPERTY_BPMN,
                LISTVIEWITEM.PROPERTY_ACTIVITY_TYPE_NORMAL,
                LISTVIEWITEM.PROPERTY_ACTIVITY_TYPE_EVENT
            };
        }
        public override string GetDialogTitle()
        {
            // This test uses the same four types as the BPMN branch above. Callouts, activities
            // and unknown types get the property title with the raw type appended, and a null type
            // appends nothing.
            if(OBJECTS_IN_VISIO.Pool.Equals(strVal) || OBJECTS_IN_VISIO.Lane.Equals(strVal) || OBJECTS_IN_VISIO.DataBase.Equals(strVal)
                || OBJECTS_IN_VISIO.EndEvent.Equals(strVal))
            {
                return USER_MESSAGES.MSG_DLG_TITLE_NAME;
            }
            else
            {
                return USER_MESSAGES.MSG_DLG_TITLE_PROPERTY_NAME + strVal;
            }
        }
        public override string GetDialogText()
        {
            // An activity shares the state-definition text with the four BPMN types even though
            // its property name is chosen differently. Unrecognised types get the
            // no-implementation message.
            if (OBJECTS_IN_VISIO.Callout.Equals(strVal))
            {
                return USER_MESSAGES.MSG_ASSOCIATE_TO_VISIO_ELEMENT;
            }
            else if (
                OBJECTS_IN_VISIO.Pool.Equals(strVal)
                || OBJECTS_IN_VISIO.Lane.Equals(strVal)
                || OBJECTS_IN_VISIO.DataBase.Equals(strVal)
                || OBJECTS_IN_VISIO.EndEvent.Equals(strVal)
                || OBJECTS_IN_VISIO.Activity.Equals(strVal)
                )
            {
                return USER_MESSAGES.MSG_DEFINE_STATE_FOR_THIS_ELEMENT;
            }
            else
            {
                return USER_MESSAGES.MSG_NO_IMPLEMENTATION;
            }
        }
        protected override string GetDocumentPropertyName()
        {
            // The document property name is the same for every shape type.
            return LISTVIEWITEM.PROPERTY_NAME;
        }

    }
}
