// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// One request of the user from the host's command line: an option and its arguments. Parse reads
// the whole command line, in order; the options and their arguments are listed in Usage.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace VisioStandIn
{
    internal sealed class UserCommand
    {
        public const string Usage =
@"VISIO.exe (the Visio stand-in host) loads the add-in EvsaNor and then does, in order:
  --new [template]                new drawing (with the host's stencil), or from a drawing file
  --open <file>                   open a drawing file of the stand-in (JSON)
  --save [file]                   save the active document (to that file: Save As)
  --close                         close the active document (asks about unsaved changes)
  --add-page | --page <name|n> | --delete-page <name|n>
  --drop <master> <x> <y>         drop a master at x, y (inches) on the active page
  --glue <1-D shape> <from> <to>  glue a connector's begin and end to two shapes
  --text <shape> <text>           type a shape's text
  --cell <shape> <cell> <formula> set a cell (ThePage and TheDoc name the page and document sheets)
  --select <shape>[,<shape>...]   select shapes; --deselect selects none
  --click <x> <y>                 click the page at x, y (inches): MouseUp, then select what is there
  --delete <shape>                delete a shape
  --dblclick <shape>              double-click a shape (runs its EventDblClick QUEUEMARKEREVENT)
  --action <shape> <row>          choose a shape's right-click item (its Actions row)
  --marker <text>                 queue a marker event (QUEUEMARKEREVENT)
  --ribbon <id>                   press a ribbon control by id (needs readable customUI XML)
  --ribbon-call <callback> <id> <tag> [true|false]
                                  call a ribbon callback by name with a control of that id and tag
  --button <bar>/<caption>[/...]  click a command-bar button; --bars prints the command bars
  --print                         print the active page: shapes, texts, glues, cells
  --export <file>                 export the active page as an image
  --wait <seconds>                keep the add-in's windows running for a while
  --auto-answer yes|no|ok|cancel  answer the host's own questions (not the add-in's)
  --quit                          quit here (done anyway at the end)
  --window-answer ok|cancel|yes|no close each of the add-in's modal windows with that answer
  --page-call <method> <argument> call what a browser window's page would (e.g. LoginWithAuthToken)
  --window-type <control> <text>  type into the add-in window's control of that Name
  --window-press <control>        press the add-in window's button of that Name
Options that apply to the whole run: --no-addin (do not load the add-in), --visio-version <v>
(Application.Version, 15.0 by default), --register (write the registry entries of Visio's
installer and exit), --help. /Automation (as COM starts Visio) and other /words are ignored. Shapes are named by
Name, NameU, NameID or ID.";

        private static readonly Dictionary<string, int> Arities = new Dictionary<string, int>(StringComparer.Ordinal)
        {
            { "--new", -1 }, { "--open", 1 }, { "--save", -1 }, { "--close", 0 }, { "--add-page", 0 }, { "--page", 1 },
            { "--delete-page", 1 }, { "--drop", 3 }, { "--glue", 3 }, { "--text", 2 }, { "--cell", 3 }, { "--select", 1 },
            { "--deselect", 0 }, { "--click", 2 }, { "--delete", 1 }, { "--dblclick", 1 }, { "--action", 2 }, { "--marker", 1 }, { "--ribbon", 1 },
            { "--ribbon-call", 3 }, { "--button", 1 }, { "--bars", 0 }, { "--print", 0 }, { "--export", 1 }, { "--wait", 1 },
            { "--auto-answer", 1 }, { "--window-answer", 1 }, { "--page-call", 2 }, { "--window-type", 2 }, { "--window-press", 1 }, { "--quit", 0 }, { "--no-addin", 0 }, { "--visio-version", 1 }, { "--register", 0 }, { "--help", 0 },
        };

        private readonly string _name;
        private readonly string[] _arguments;

        private UserCommand(string name, string[] arguments)
        {
            _name = name;
            _arguments = arguments;
        }

        public string Name
        {
            get { return _name; }
        }

        public string[] Arguments
        {
            get { return _arguments; }
        }

        public static List<UserCommand> Parse(string[] args)
        {
            List<UserCommand> commands = new List<UserCommand>();
            int i = 0;
            while (i < args.Length)
            {
                string name = args[i++];
                if (name.StartsWith("/", StringComparison.Ordinal) || string.Equals(name, "-Embedding", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                int arity;
                // A word that is not one of these options, such as the path of a drawing, stops
                // the whole run with an error, whereas Visio opens a file that is named on its
                // command line.
                if (!Arities.TryGetValue(name, out arity))
                {
                    throw new ArgumentException("Unknown option " + name + " (--help lists them).");
                }
                List<string> arguments = new List<string>();
                int needed = arity < 0 ? 0 : arity;
                for (int n = 0; n < needed; n++)
                {
                    if (i >= args.Length)
                    {
                        throw new ArgumentException(name + " needs " + needed + " argument(s).");
                    }
                    arguments.Add(args[i++]);
                }
                if (arity < 0 && i < args.Length && !args[i].StartsWith("--", StringComparison.Ordinal))
                {
                    arguments.Add(args[i++]);
                }
                bool pressed;
                if (name == "--ribbon-call" && i < args.Length && bool.TryParse(args[i], out pressed))
                {
                    arguments.Add(args[i++]);
                }
                commands.Add(new UserCommand(name, arguments.ToArray()));
            }
            return commands;
        }

        public double Number(int index)
        {
            return double.Parse(_arguments[index], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return _name + (_arguments.Length == 0 ? string.Empty : " " + string.Join(" ", _arguments));
        }
    }
}
