// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// What the host tells its user: one line each on standard output, starting with "visio: ", so
// that a run's output can be searched.
using System;

namespace VisioStandIn
{
    internal static class HostOutput
    {
        /// <summary>
        /// How many exceptions the add-in threw into the host.
        /// </summary>
        public static int AddInErrors { get; private set; }

        public static void Line(string text)
        {
            Console.WriteLine("visio: " + text);
            Console.Out.Flush();
        }

        /// <summary>
        /// Reports an exception that the add-in threw into the host (as Visio would log and go on).
        /// </summary>
        public static void AddInError(string where, Exception error)
        {
            AddInErrors++;
            Line("add-in error in " + where + ": " + error);
        }
    }
}
