// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The host's own questions (such as "Save changes?" when an unsaved document closes). As in Visio,
// Application.AlertResponse, when not 0, answers them (1 OK, 2 Cancel, 6 Yes, 7 No); otherwise the
// answer given with --auto-answer; otherwise a real message box asks. The add-in's own dialogs
// are never answered by the host.
using System;
using System.Windows.Forms;

namespace VisioStandIn
{
    internal sealed class HostPrompt
    {
        private readonly VisioApplication _application;

        public HostPrompt(VisioApplication application)
        {
            _application = application;
        }

        /// <summary>
        /// yes, no, ok or cancel; null asks through a message box.
        /// </summary>
        public string AutoAnswer { get; set; }

        public DialogResult Ask(string question, MessageBoxButtons buttons)
        {
            DialogResult answer;
            string how;
            if (_application.AlertResponse != 0)
            {
                answer = FromCode(_application.AlertResponse);
                how = "AlertResponse " + _application.AlertResponse;
            }
            else if (AutoAnswer != null)
            {
                answer = FromWord(AutoAnswer);
                how = "--auto-answer";
            }
            else
            {
                HostOutput.Line("prompt: " + question + " (waiting for an answer in the message box)");
                answer = MessageBox.Show(question, "Microsoft Visio", buttons, MessageBoxIcon.Question);
                how = "message box";
            }
            if (answer == DialogResult.OK && buttons != MessageBoxButtons.OK && buttons != MessageBoxButtons.OKCancel)
            {
                answer = DialogResult.Yes;
            }
            HostOutput.Line("prompt: " + question + " -> " + answer + " (" + how + ")");
            return answer;
        }

        public static bool IsAnswer(string word)
        {
            try
            {
                FromWord(word);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static DialogResult FromCode(short code)
        {
            switch (code)
            {
                case 1:
                    return DialogResult.OK;
                case 2:
                    return DialogResult.Cancel;
                case 6:
                    return DialogResult.Yes;
                case 7:
                    return DialogResult.No;
                default:
                    return DialogResult.Cancel;
            }
        }

        private static DialogResult FromWord(string word)
        {
            switch ((word ?? string.Empty).ToLowerInvariant())
            {
                case "yes":
                    return DialogResult.Yes;
                case "no":
                    return DialogResult.No;
                case "ok":
                    return DialogResult.OK;
                case "cancel":
                    return DialogResult.Cancel;
                default:
                    throw new ArgumentException("An answer is yes, no, ok or cancel, not " + word + ".");
            }
        }
    }
}
