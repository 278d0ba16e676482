/*
 * A plain data holder for a toolbar action. It has seven string auto-properties and no logic; even
 * BeginGroup and ReadOnly are kept as text, not booleans.
 */
using System;

namespace EvsaNor.Models
{
    /**
     * Class to handle functions in toolbar
     */
    class Action
    {
        public string MasterName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Menu
        {
            get;
            set;
        }

        public string SortKey
        {
            get;
            set;
        }

        public string BeginGroup
        {
            get;
            set;
        }

        public string FlyoutChild
        {
            get;
            set;
        }

        public string ReadOnly
        {
            get;
            set;
        }
    }
}
