using EvsaNor.Managers;

namespace EvsaNor.Utils
{
    /// <summary>
    /// Names of the cells where the add-in keeps its own data in a BPMN document.
    /// </summary>
    public static class VisioBpmnUtils
    {
        /// <summary>
        /// User cell of the document sheet that holds the process editor's data (Base64 XML): the
        /// one the export and the shape deletion read.
        /// </summary>
        public const string UserSectionNameConstant = VisioPafConstants.PAF_DOC_DATA;
    }
}
