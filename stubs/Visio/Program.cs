// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
//   mono VISIO.exe [--no-addin] [--visio-version V] [requests...]   (UserCommand.Usage lists them)
//   mono VISIO.exe --register
//
// Starts an in-memory Visio, loads the add-in EvsaNor as Visio does (AddInHost), does the user's
// requests in order (UserSession), then quits: closes the documents (asking about unsaved ones),
// and unloads the add-in. Exit code 0; 1 where a request failed or the add-in threw into the
// host; 2 for a command line that cannot be read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

// The add-in's tests drive this Visio in their own process where a job lies behind a licence gate.
[assembly: InternalsVisibleTo("EvsaNor.Tests")]

namespace VisioStandIn
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            List<UserCommand> commands;
            try
            {
                commands = UserCommand.Parse(args);
            }
            catch (ArgumentException error)
            {
                Console.Error.WriteLine("VISIO: " + error.Message);
                return 2;
            }
            if (commands.Any(c => c.Name == "--help"))
            {
                Console.WriteLine(UserCommand.Usage);
                return 0;
            }
            string exePath = Assembly.GetExecutingAssembly().Location;
            if (commands.Any(c => c.Name == "--register"))
            {
                Registration.Register(exePath);
                return 0;
            }
            UserCommand version = commands.LastOrDefault(c => c.Name == "--visio-version");
            string stencil = Path.Combine(Path.GetDirectoryName(exePath), "BpmnStencil.json");
            VisioApplication application = new VisioApplication(Environment.CommandLine, version == null ? "15.0" : version.Arguments[0], stencil);
            AddInHost addIn = new AddInHost(application);
            UserSession session = new UserSession(application, addIn);
            if (commands.Any(c => c.Name == "--no-addin"))
            {
                HostOutput.Line("started without the add-in");
            }
            else
            {
                UserCommand answer = commands.LastOrDefault(c => c.Name == "--window-answer");
                List<string[]> pageCalls = commands.Where(c => c.Name == "--page-call").Select(c => c.Arguments).ToList();
                List<UserCommand> windowActions = commands.Where(c => c.Name == "--window-type" || c.Name == "--window-press").ToList();
                new AddInWindows(pageCalls, answer == null ? null : answer.Arguments[0], windowActions).Start();
                addIn.Load();
            }
            session.Idle();
            foreach (UserCommand command in commands.Where(c => c.Name != "--no-addin" && c.Name != "--visio-version" && c.Name != "--window-answer" && c.Name != "--page-call" && c.Name != "--window-type" && c.Name != "--window-press"))
            {
                if (command.Name == "--quit")
                {
                    break;
                }
                session.Run(command);
            }
            HostOutput.Line("quit");
            application.CloseAll();
            session.Idle();
            int failures = session.Failures + HostOutput.AddInErrors;
            HostOutput.Line("done: " + session.Failures + " failed request(s), " + HostOutput.AddInErrors + " add-in error(s)");
            // The add-in ends the process itself when it is disconnected (CefGlueInitializer.UnLoad).
            addIn.Unload();
            return failures > 0 ? 1 : 0;
        }
    }
}
