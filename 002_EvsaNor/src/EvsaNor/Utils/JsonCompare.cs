using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;

namespace EvsaNor.Utils
{
    [ComVisible(true)]
    public static class JsonCompare
    {
        /// <summary>
        /// Compares two json objects from top to bottom. Main object is the base of the comparison.
        /// </summary>
        /// <param name="mainStr">object to compare.</param>
        /// <param name="changedStr">object to compare with.</param>
        /// <returns></returns>
        public static string DoCompare(string mainStr, string changedStr)
        {
            return DoCompare(mainStr, changedStr, string.Empty);
        }
        /// <summary>
        /// Compares two json objects from top to bottom. jObj1 is the base of the comparison.
        /// </summary>
        /// <param name="Main">object to compare.</param>
        /// <param name="Changed">object to compare with.</param>
        /// <param name="str">string to append.</param>
        /// <returns></returns>
        private static string DoCompare(string Main, string Changed, string str)
        {
            if (Compare(Main, Changed)) return str;

            JObject jObj1 = null;
            JObject jObj2 = null;
            try
            {
                jObj1 = JObject.Parse(Main);
                jObj2 = JObject.Parse(Changed);
                return DoCompare(jObj1, jObj2, str);
            }
            catch (JsonReaderException ex) //if string is not a json object 
            {
                try
                {
                    JArray jArr1 = JArray.Parse(Main);
                    JArray jArr2 = JArray.Parse(Changed);
                    return DoCompare(jArr1, jArr2, str);
                }
                catch (JsonReaderException ex1)  //if string is not a json array
                {
                    str += Append(Main, Changed);
                }
            }
            return str;
        }

        /// <summary>
        /// Compares two json objects from top to bottom. jObj1 is the base of the comparison.
        /// </summary>
        /// <param name="jObj1">object to compare.</param>
        /// <param name="jObj2">object to compare with.</param>
        /// <param name="str">string to append.</param>
        /// <returns></returns>
        private static string DoCompare(JObject jObj1, JObject jObj2, string str)
        {
            try
            {
                if (jObj1.Properties() == null) //if object has no properties
                {
                    str += Append(jObj1.ToString(), jObj2.ToString());
                    return str;
                }

                foreach (JProperty jp1 in jObj1.Properties())
                {
                     if (jp1.Name != "_id" && jp1.Name != "createdOn" && jp1.Name != "modifiedOn"// mandatory fields to ignore
                        && !(jObj1.Property(jp1.Name).Value.ToString() == "null" //check if null and new value is not added
                        && jObj2.Property(jp1.Name) == null)
                            //also check if new value added is null
                        && (jObj2.Property(jp1.Name) != null 
                        || jObj1.Property(jp1.Name).Value.ToString() != "null"))
                    { 
                        if (!(((dynamic)jObj1).properties != null && ((dynamic)jObj1).properties.type == "Null" && jp1.Name == "klasses"
                            || ((dynamic)jObj1).properties != null && ((dynamic)jObj1).properties.type == "Null" && jp1.Name == "Integer"
                            || ((dynamic)jObj1).properties != null && ((dynamic)jObj1).properties.type == "Undefined" && jp1.Name == "Integer"
                            || ((dynamic)jObj1).properties != null && jp1.Name == "klasses"))
                                // ignore these properties of shapes
                        {
                            if (jObj2.Property(jp1.Name) != null) //now call DoCompare method recursively for each property's value within each object
                            {
                                str = DoCompare(jObj1.Property(jp1.Name).Value.ToString(), jObj2.Property(jp1.Name).Value.ToString(), str);
                            }
                            else //property is missing in the changed object, so add its name and value to string
                            {
                                str += Append(jp1.Name + ": " + jObj1.Property(jp1.Name).Value.ToString(), "");
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw;
            }
            return str;
        }

        /// <summary>
        /// Compares two json arrays.
        /// </summary>
        /// <param name="jArr1">array to compare.</param>
        /// <param name="jArr2">array to compare with.</param>
        /// <param name="str">string to append.</param>
        /// <returns></returns>
        private static string DoCompare(JArray jArr1, JArray jArr2, string str)
        {
            for (int k = 0; k < jArr1.Count; k++) //for each objec inside array 1
            {
                if (jArr1[k] is JObject && jArr1[k]["shapeId"] != null) // if shapeId property is not null, it means it's a comparison of klasses
                {
                    bool found = false;

                    foreach (JToken newKlass in jArr2) //for each klass inside array 2
                    {
                        if (newKlass is JObject && newKlass["shapeId"] != null && jArr1[k]["shapeId"].ToString() == newKlass["shapeId"].ToString()) //compare shapeId
                        {
                           str = DoCompare(jArr1[k].ToString(), newKlass.ToString(), str); //compare klasses once shapeId is matched
                            found = true;
                            break;
                        }
                    }
                    if (!found && ((dynamic)jArr1[k]["properties"] == null || ((((dynamic)jArr1[k]["properties"]["type"]).ToString()) != "boundary"
                        && ((dynamic)jArr1[k]["properties"]["type"]).ToString() != "gateway")
                        ))
                    { //if nothing was matched - comparing a shape that was deleted from diagram, so we add its "shapeId" to string.
                        str += "<. Deleted shapeId - " + jArr1[k]["shapeId"];
                    }
                }
                else //if array is anything but klasses
                { 
                    str = DoCompare(jArr1[k].ToString(), k < jArr2.Count ? jArr2[k].ToString() : string.Empty, str); // compare values by index within two arrays
                }
            }
            return str;
        }

        /// <summary>
        /// Appends two string values.
        /// </summary>
        /// <param name="Main">string to appended.</param>
        /// <param name="Changed">string to appended.</param>
        /// <returns></returns>
        private static string Append(string Main, string Changed)
        { 
            return "<" + Main + "|" + Changed + ">"; //define a pattern to return back to updater
            
        }

        /// <summary>
        /// Compares two string values.
        /// </summary>
        /// <param name="v1">string to compare.</param>
        /// <param name="v2">string to compare with.</param>
        /// <returns></returns>
        private static bool Compare(string v1, string v2)
        {
            if (v1.ToLower() == v2.ToLower()) //if values are lowercase-equal, it means values are equal
            { return true; }
            if (v1 == "undefined" || v1 == "null" || v1 == "false" || v1 == "0") //if values are one of the above, compare them as equal - should fix bugs when properties like "_id" are changed for some reason. In real-time cases of two virgin xml's, should not interfere in comparisons.
            { return true; }
            if (v1.StartsWith("jsid"))
            {
                return true;
            }
            try
            { //else it's possible that desirialization of stored in DB JSON ddecimal numbers has changed them, so we need to compare numbers as decimal.
                var d = Math.Abs(Convert.ToDecimal(v1) - Convert.ToDecimal(v2)); //we abs it because can be a negative value in a converse comparison, which doesn't matter
                if (d < 5) //d value is the difference between the two values
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                //If it was not a number, it was not converted - so don't return true (which means "THEY ARE EQUAL") from here. keep moving with code running
            }

            var list = new[] { "FALSE", "False" };
            if (list.Contains(v1) && list.Contains(v2)) { return true; } //if values are of False values - compare them as equal - should fix bugs when porperties of swimlanes differ for some reason.

            return false;
        }
    }
}
