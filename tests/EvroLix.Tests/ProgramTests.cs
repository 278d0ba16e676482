/*
 * Runs the program's entry point in this test process and checks its effects on real processes,
 * the registry and the file system. RunMain calls the entry point by reflection with a chosen
 * argument array. StartNamedCopy makes processes that carry a name no other process has, so the
 * "kill" and "ask" commands can be aimed at them alone. The last test fills in the registry
 * entries that lead to the Visio executable and checks where the config file is written. It
 * removes those entries afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using EvroLix;
using Microsoft.Win32;
using Xunit;

namespace EvroLix.Tests
{
    public class ProgramTests
    {
        private static void RunMain(params string[] args)
        {
            // The entry point takes the argument array as its one parameter, so the array is
            // wrapped in an object array. Passing args directly would spread its strings as
            // separate parameters.
            typeof(CheckProgram).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>Starts a copy of a system program under a name of its own, so that only it carries that name.</summary>
        private static Process StartNamedCopy(string name, string program, string arguments)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            // A second call with the same name reuses the copy made by the first. Both processes
            // then run from one file and share one process name.
            if (!File.Exists(path))
            {
                File.Copy(program, path);
                // Waits for chmod to finish so the copy is executable before it is started.
                Process.Start("chmod", "+x " + path).WaitForExit();
            }
            // Started without the shell, so the new process is the renamed copy itself and carries
            // its name.
            Process p = Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = false });
            // Gives the process time to start before the test looks for it by name.
            Thread.Sleep(300);
            return p;
        }

        [Fact]
        public void KillEndsEveryProcessOfThatName()
        {
            Process first = StartNamedCopy("evkill", "/bin/sleep", "60");
            Process second = StartNamedCopy("evkill", "/bin/sleep", "60");

            // Both sleeps would last 60 s, so both waits succeed only if "kill" ended every
            // process of that name.
            RunMain("kill", "evkill");

            Assert.True(first.WaitForExit(5000));
            Assert.True(second.WaitForExit(5000));
        }

        [Fact]
        public void AskReturnsOnlyOnceTheProcessIsGone()
        {
            // The process ignores the request to close for a while, then ends by itself.
            Process stubborn = StartNamedCopy("evask", "/bin/bash", "-c \"trap '' TERM; sleep 3; true\"");

            Stopwatch watch = Stopwatch.StartNew();
            RunMain("ask", "evask");

            // bash ignores TERM and ends by itself after 3 s. If RunMain had returned as soon as
            // it asked, less than 1500 ms would have passed and the process would still run.
            Assert.True(stubborn.HasExited);
            Assert.True(watch.ElapsedMilliseconds > 1500);
        }

        [Fact]
        public void NoArgumentOrUnknownOneDoesNothing()
        {
            Process bystander = StartNamedCopy("evidle", "/bin/sleep", "5");

            // Neither an empty argument list nor a first argument that is only a process name may
            // touch the bystander.
            RunMain();
            RunMain("evidle");

            Assert.False(bystander.HasExited);
            // The bystander would otherwise outlive the test by up to 5 s.
            bystander.Kill();
        }

        [Fact]
        public void SetVisioConfigFileWritesConfigBesideTheRegisteredExe()
        {
            string dir = Path.Combine(Path.GetTempPath(), "evrolix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "VISIO.EXE");
            string clsId = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            string previousDir = Environment.CurrentDirectory;
            // The error note is expected in the current directory, so that directory is switched
            // to the fresh temporary folder.
            Environment.CurrentDirectory = dir;
            try
            {
                // Without Visio's registry entries it leaves a note of the error.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\Visio.Application", false);
                RunMain("SetVisioConfigFile");
                Assert.True(File.Exists(Path.Combine(dir, "ErrorCreatingVisioConfig.txt")));
                Assert.False(File.Exists(exe + ".config"));

                // The lookup follows the ProgID's CLSID value to that class's LocalServer32
                // command line. The " /Automation" switch must be cut off to leave the
                // executable's path, and the config goes beside it.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\Visio.Application\CLSID"))
                {
                    key.SetValue("", clsId);
                }
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\CLSID\" + clsId + @"\LocalServer32"))
                {
                    key.SetValue("", exe + " /Automation");
                }
                RunMain("SetVisioConfigFile");

                string config = File.ReadAllText(exe + ".config");
                Assert.Contains("<supportedRuntime version=\"4.0\" sku=\".NETFramework,Version=v4.0\" />", config);

                // Visio registers its server path in quotes; the quotes are not part of the path.
                File.Delete(exe + ".config");
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\CLSID\" + clsId + @"\LocalServer32"))
                {
                    key.SetValue("", "\"" + exe + "\" /Automation");
                }
                RunMain("SetVisioConfigFile");
                Assert.True(File.Exists(exe + ".config"));
            }
            finally
            {
                Environment.CurrentDirectory = previousDir;
                // Passing false to DeleteSubKeyTree keeps cleanup from throwing when a key was
                // never created.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\Visio.Application", false);
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\CLSID\" + clsId, false);
            }
        }
    }
}
