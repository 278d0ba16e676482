using ZenvoNia.Actions;
using ZenvoNia.Interfaces;

namespace EvsaNor.Actions
{
    partial class AttributeEditorAction : AbstractClientAction, AttributeEditor
    {
    }

    public class BpmnElement
    {
        private string m_id;
        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }
}
