/*
 * Tidies parsed XML in place. One pair of overloads walks the whole node tree and trims
 * surrounding whitespace from node values. StripNamespace blanks the root's default namespace and
 * returns a copy of the document parsed again from its text.
 */
using System;
using System.Xml;

namespace ZenvoNia.Utils
{
    public static class XmlUtil
    {
        ///
        /// <summary> Repeatedly trims all XML node text inside this XML document. 
        /// </summary>
        /// <param name="xml">xml document to trim</param>
        /// 
        public static void ClearXml(XmlDocument xml)
        {
            if (xml.HasChildNodes) {
                ClearXml(xml.ChildNodes);
            }
        }
        ///
        /// <summary> Repeatedly trims all the text inside each XML node.
        /// </summary>
        /// <param name="nodes">An XML Node to trim</param>
        /// 
        public static void ClearXml(XmlNodeList nodes)
        {

            // Recursion is depth-first over ChildNodes only, and attributes are not in that list,
            // so attribute values are never trimmed.
            foreach (XmlNode node in nodes) {
                //for the given node, remove any whitespace from the value
                if (node.Value != null) {
                    // Element nodes have a null Value, so only nodes that carry text change; for
                    // example "  a \n" becomes "a".
                    node.Value = node.Value.Trim();
                }
                //repeat this for the child nodes
                if (node.HasChildNodes) {
                    ClearXml(node.ChildNodes);
                }
            }
        }

        ///
        /// <summary> Remove the namespace by the specified document. 
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <returns>same xml document</returns>
        /// 
        public static XmlDocument StripNamespace(XmlDocument doc)
        {

            //Strip that namespace attribute
            if (doc.DocumentElement.NamespaceURI.Length > 0)
            {
                // The caller's doc is changed here as well, but only the copy parsed from OuterXml
                // is returned; a root with no namespace URI returns the same instance untouched.
                doc.DocumentElement.SetAttribute("xmlns", "");

                //this is what strips the namespaces from all the elements in the document
                XmlDocument new_doc = new XmlDocument();
                new_doc.LoadXml(doc.OuterXml);
                return new_doc;

            }
            else
            {
                return doc;

            }

        }
    }
}
