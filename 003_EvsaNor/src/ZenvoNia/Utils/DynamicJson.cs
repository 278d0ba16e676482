using App.Text;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;

namespace ZenvoNia.Utils
{
    /// <summary>
    /// Helper class to remove, set and get object and nested objects of type JObject
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public static class DynamicJson
    {
        public enum PropertyAction
        { Set, Get, Remove2}

        /// <summary>
        /// Remove object or nested object inside container using path
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <returns>Value left at path after removal</returns>
        public static dynamic RemoveProperty(dynamic container, string path)
        {
            return GetOrSetProperty(container, path, null, PropertyAction.Remove2);
        }

        /// <summary>
        /// Get object or nested object inside container using path
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <returns>Equivalent of container[path]</returns>
        public static dynamic GetProperty(dynamic container, string path)
        {
            return GetOrSetProperty(container, path, null, PropertyAction.Get);
        }

        /// <summary>
        /// Set object or nested object inside container using path
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <param name="value"></param>
        /// <returns>Equivalent of container[path] = value</returns>
        public static dynamic SetProperty(dynamic container, string path, dynamic value)
        {
            return GetOrSetProperty(container, path, value, PropertyAction.Set);
        }

        /// <summary>
        /// Generic helper function to get, set or remove the json object or nested object using path 
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <param name="value"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static dynamic GetOrSetProperty(dynamic container, string path, dynamic value, PropertyAction action)
        {
            if ((container == null || container.ToString() == "") && action == PropertyAction.Get)
            {
                return null;
            }
            dynamic result = null;
            string current = "";
            string next = "";
            if (path.Contains("."))
            {
                current = path.Substring(0, path.IndexOf("."));
                next = path.Substring(path.IndexOf(".") + 1);
                if (container[current] == null)
                {
                    if (action == PropertyAction.Get)
                    {
                        return null;
                    }
                    container[current] = new JObject();
                }

                result = GetOrSetProperty(container[current], next, value, action);
            }
            else
            {
                current = path;
                // Set
                if (action == PropertyAction.Set)
                {
                    if (container == null || container.ToString() == "")
                    {
                        container = new JObject();
                    }

                    container[current] = value;
                }
                // Remove
                else if (action == PropertyAction.Remove2)
                {
                    ((JObject)container).Remove(current);
                }

                result = container[current];
            }
            return result;
        }

        /// <summary>
        /// Set the string value of object or nested object inside container using path
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public static void SetValue(dynamic container, string path, string value)
        {
            SetProperty(container, path, value);
        }

        /// <summary>
        /// Get the value at path as text without creating the missing objects on the way
        /// </summary>
        /// <param name="container"></param>
        /// <param name="path"></param>
        /// <returns>The value's text, or an empty string when nothing is at path</returns>
        public static string GetStringValueFast(object container, string path)
        {
            JToken token = container as JToken;
            foreach (string name in path.Split('.'))
            {
                if (!(token is JObject))
                {
                    return string.Empty;
                }
                token = token[name];
            }
            return token == null || token.Type == JTokenType.Null ? string.Empty : token.ToString();
        }

        /// <summary>
        /// Json given as text (a string or a string token) is parsed; any other input is returned as it is
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static dynamic Create(object json)
        {
            JValue text = json as JValue;
            if (text != null && text.Type == JTokenType.String)
            {
                json = (string)text;
            }
            return json is string ? JToken.Parse((string)json) : json;
        }

        /// <summary>
        /// Items of the json, parsed first when given as text (see <see cref="Create"/>)
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static IEnumerable<dynamic> Parse(object json)
        {
            return ToEnumerable(Create(json));
        }

        /// <summary>
        /// Items of an array; a single item as one; none for null
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static IEnumerable<dynamic> ToEnumerable(object json)
        {
            if (json == null || (json is JToken && ((JToken)json).Type == JTokenType.Null))
            {
                return new List<dynamic>();
            }
            return GetAsList(json);
        }

        /// <summary>
        /// Handles both dynamic and strongly typed JArray
        /// </summary>
        /// <param name="jsonInput"></param>
        /// <returns></returns>
        public static JArray GetAsArray(dynamic jsonInput)
        {
            // If it's a strongly typed JArray, then return it as is
            if (jsonInput.GetType() == typeof(JArray))
            {
                return jsonInput;
            }

            JArray items = new JArray();
            // Otherwise wrap the single item in a JArray
            items.Add(jsonInput);

            return items;
        }

        /// <summary>
        /// Handles both dynamic and strongly typed JArray
        /// </summary>
        /// <param name="jsonInput"></param>
        /// <returns></returns>
        public static List<dynamic> GetAsList(dynamic jsonInput)
        {
            List<dynamic> items = new List<dynamic>();
            
            // If it's a strongly typed JArray, then iterate through each item and add it to the list
            if (jsonInput.GetType() == typeof(JArray))
            {
                foreach (dynamic item in jsonInput)
                {
                    items.Add(item);
                }

                return items;
            }

            // If it's a singular dynamic item, then convert it a List of one item
            items.Add(jsonInput);

            return items;
        }

        /// <summary>
        /// The list of categories to which a new category is added
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public static JArray GetCategory(object categories)
        {
            return GetAsArray(categories);
        }

        /// <summary>
        /// Helper function to create a category and return it
        /// </summary>
        /// <param name="refId"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static dynamic GetCategory(string refId, string text)
        {
            dynamic item1 = new JObject();
            item1[StringDecoder.DecodedString259()] = StringDecoder.DecodedString264();
            item1.id = "Category_" + Guid.NewGuid();
            item1.data = new JObject();
            item1.data[StringDecoder.DecodedString259()] = "data";
            item1.data.id = refId;
            item1.data.text = text;

            return item1;
        }
    }
}
