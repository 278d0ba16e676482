/*
 * Closes or kills every running process whose name matches args[1], ignoring case, and repeats
 * full process scans until one finds no match. With "ask", each match is brought to the
 * foreground, asked to close its main window and given up to two seconds to exit. With "kill",
 * each match is terminated. Any exception ends the loop and is written to the Windows Application
 * event log.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace EvroLix
{
    public static class CheckProgram
    {
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void Check(string[] args)
        {
            try
            {
                bool isUsedInSync = false;
                Process[] ps;
                do
                {
                    ps = Process.GetProcesses();
                    // This is reset on each pass, so the loop ends only after a whole scan finds
                    // no process with the given name.
                    isUsedInSync = false;

                    foreach (Process p in ps)
                    {
                        if (p.ProcessName.Equals(args[1], StringComparison.OrdinalIgnoreCase))
                        {
                            isUsedInSync = true;
                            if (args[0].Equals("ask"))
                            {
                                SetForegroundWindow(p.MainWindowHandle);
                                p.CloseMainWindow();
                                p.WaitForExit(2000);
                            }

                            if (args[0].Equals("kill"))
                                p.Kill();

                        }
                        // Every process from the scan is disposed, matched or not, before the next
                        // scan fetches a new array.
                        p.Dispose();
                    }
                } while (isUsedInSync);
            }
            catch (Exception ex)
            {
                try
                {
                    string sSource = "Addin Setup Helper";
                    string sLog = "Application";
                    string sEvent = "Error:" + ex.Message + " " + ex.StackTrace;
                    // Creating the source needs it to be absent, and any failure in this logging
                    // is dropped by the inner catch.
                    if (!EventLog.SourceExists(sSource))
                    {
                        EventLog.CreateEventSource(sSource, sLog);
                    }
                    EventLog.WriteEntry(sSource, sEvent, EventLogEntryType.Error, 234);
                }
                catch (Exception) { }
            }
        }
    }

}
