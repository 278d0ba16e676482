using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;




namespace EvsaNor.Utils
{
    public static class JsonCompare
    {
        /// <summary>
        /// This function returns the strings that are present in Main that are changed in Changed
        /// </summary>
        public static string DoCompare(string mainStr, string changedStr)
        {
            return doCompare(mainStr, changedStr, "");
        }

        private static string doCompare(string mainStr, string changedStr, string diff)
        {
            if (IsSame(mainStr, changedStr))
            {
                return diff;
            }

            JObject jmain = null;
            JObject jchanged = null;
            try
            {
                jmain = JObject.Parse(mainStr);
                jchanged = JObject.Parse(changedStr);
                return CompareJObject(jmain, jchanged, diff);
            }
            catch (JsonReaderException)
            {

                try
                {
                    JArray jarmain = JArray.Parse(mainStr);
                    JArray jarchanged = JArray.Parse(changedStr);
                    return CompareJArray(jarmain, jarchanged, diff);
                }
                catch (JsonReaderException)
                {
                    diff += Concat(mainStr, changedStr);
                }
            }
          
            return diff;
        }

        /// <summary>
        /// Traverse the JObject Main to compare with JObject Changed
        /// On further iteration if an Array is found call compare array
        /// else call do compare again on the strings found
        /// </summary>
        /// <param name="main"></param>
        /// <param name="changed"></param>
        /// <param name="diff"></param>
        /// <returns></returns>
        private static string CompareJObject(JObject main, JObject changed, string diff)
        {
            try
            {
                if (main.Properties() != null)
                {
                    foreach (var c in main.Properties())
                    {
                        if (c.Name == "xmlns:" || c.Name == "x" || c.Name == "y" || (changed.Property(c.Name) == null && main.Property(c.Name).Value.ToString() == "[]") || (changed.Property(c.Name) == null && main.Property(c.Name).Value.ToString() == "{}"))
                            continue;

                        //CB-5568 Comment Support -START-
                        if ((((dynamic)main).stencil != null && ((dynamic)main).stencil.id == "Comment" && c.Name == "dockers")
                            || (((dynamic)main).stencil != null && ((dynamic)main).stencil.id == "Comment" && c.Name == "bounds")
                            || (((dynamic)main).stencil != null && ((dynamic)main).stencil.id == "choreographyParticipant" && c.Name == "bounds")
                            || (((dynamic)main).stencil != null && c.Name == "dockers")) //Layout difference not to be shown for comments and shapes
                            continue;
                        //CB-5568 Comment Support -END-

                        if (changed.Property(c.Name) != null)
                            diff = doCompare(main.Property(c.Name).Value.ToString(), changed.Property(c.Name).Value.ToString(), diff);
                        else
                            diff += Concat((c.Name + "  " + main.Property(c.Name).Value.ToString()), ""); //Property Not Found                    
                    }
                }
                else
                {
                    diff += Concat(main.ToString(), changed.ToString());
                }
            }
            catch (Exception)
            {
                throw;
            }

            return diff;
        }


        /// <summary>
        /// Compare Json Array
        /// every element of jmain will be compared with jchanged
        /// At first iteration check for resourceId,
        /// if found select the respective element in the changed array and pass to do compare again.
        /// else pass respective elements to do compare again.
        /// </summary>
        /// <param name="jmain"></param>
        /// <param name="jchanged"></param>
        /// <param name="diff"></param>
        /// <returns></returns>
        private static string CompareJArray(JArray jmain, JArray jchanged, string diff)
        {
            for (int i = 0; i < jmain.Count; i++)
            {
                if (jmain[i] is JObject && jmain[i]["resourceId"] != null)
                {
                    bool found = false;
                    foreach (var item in jchanged)
                    {
                        if (item is JObject && item["resourceId"] != null && jmain[i]["resourceId"].ToString() == item["resourceId"].ToString())
                        {
                            diff = doCompare(jmain[i].ToString(), item.ToString(), diff);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        if (!(jmain[i]["stencil"] != null && (jmain[i]["stencil"]["id"].ToString() == "dataObjectReference" || jmain[i]["stencil"]["id"].ToString() == "dataStoreReference")))
                        {
                            diff += "Array item does not have similar, resourceId: " + jmain[i]["resourceId"];
                        }
                    }
                }
                else
                {
                    diff = doCompare(jmain[i].ToString(), (i < jchanged.Count) ? jchanged[i].ToString() : "", diff);
                }
            }

            return diff;
        }

        private static string Concat(string main, string changed)
        {
            return "Main:" + main + " Changed:" + changed + "\n\r";
        }

        /// <summary>
        /// Returns false if both the strings are not same
        /// if the strings are number 
        /// compares for a threshold value.
        /// Few exception detected during export has also been checked.
        /// </summary>
        /// <param name="mainStr"></param>
        /// <param name="changedStr"></param>
        /// <returns></returns>
        private static bool IsSame(string mainStr, string changedStr)
        {
            if (mainStr.ToLower() == changedStr.ToLower())
                return true;
            if (mainStr == "userTask" || mainStr == "serviceTask" || mainStr == "sendTask" || mainStr == "webService")
                return true;
            if (mainStr.StartsWith(@"<rss xmlns"))
                return true;

            try
            {
                decimal calc = Math.Abs(Convert.ToDecimal(mainStr) - Convert.ToDecimal(changedStr));
                if (calc < 5)
                    return true;
            }
            catch (Exception)
            {
            }

            string[] ca = { "white", "#FFFFFF" }; // CB-7993
            if (ca.Contains(mainStr) && ca.Contains(changedStr))
                return true;

            return false;
        }
    }
}
