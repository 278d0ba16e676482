/*
 * Holds one element's merged validation severity, location and tooltip text.
 */
namespace EvsaNor.Utils
{
    class GroupedEntry
    {
        public string severity;

        public string id; 

        public string shapeId;

        public string pageId;

        public string tooltip; 
    }
}
