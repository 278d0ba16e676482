/*
 * Carries a command number and an enabled flag for a command-state change event.
 */
using System;

namespace ZenvoNia.WebBrowser
{
    public class CommandStateChangeEventArgs : EventArgs
    {

        private long command;
        private bool enable;

        public CommandStateChangeEventArgs(long command, ref bool enable)
        {
            this.command = command;
            // enable is passed by ref but copied here, so later writes to Enable do not reach the
            // caller's variable.
            this.enable = enable;
        }

        public long Command
        {
            get { return command; }
            set { this.command = value; }
        }

        public bool Enable
        {
            get { return enable; }
            set { this.enable = value; }
        }
    }
}
