// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Writes the registry entries by which Visio's installer makes Visio findable (VISIO.exe
// --register), in Mono's registry emulation on Linux:
//   HKLM\Software\Classes\Visio.Application\CLSID            (default) = {00021A20-0000-0000-C000-000000000046}
//   HKLM\Software\Classes\CLSID\{that id}\LocalServer32      (default) = <full path of VISIO.exe> /Automation
// SetVisioConfigFile of 001 reads them to find VISIO.EXE and writes VISIO.exe.config beside it.
// It also writes what the add-in's installer would: where the add-in lies (beside VISIO.exe),
//   HKLM\Software\Peldabex                                  LastInstallPath = <folder of VISIO.exe>/
using Microsoft.Win32;

namespace VisioStandIn
{
    internal static class Registration
    {
        /// <summary>
        /// The class id of Visio.Application.
        /// </summary>
        public const string VisioApplicationClsid = "{00021A20-0000-0000-C000-000000000046}";

        public static void Register(string exePath)
        {
            string clsidKey = @"Software\Classes\Visio.Application\CLSID";
            string serverKey = @"Software\Classes\CLSID\" + VisioApplicationClsid + @"\LocalServer32";
            string server = exePath + " /Automation";
            using (RegistryKey progId = Registry.LocalMachine.CreateSubKey(@"Software\Classes\Visio.Application"))
            {
                progId.SetValue(string.Empty, "Microsoft Visio Drawing");
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(clsidKey))
            {
                key.SetValue(string.Empty, VisioApplicationClsid);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(serverKey))
            {
                key.SetValue(string.Empty, server);
            }
            string addInFolder = System.IO.Path.GetDirectoryName(exePath) + System.IO.Path.DirectorySeparatorChar;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Peldabex"))
            {
                key.SetValue("LastInstallPath", addInFolder);
            }
            HostOutput.Line(@"registered HKLM\" + clsidKey + " = " + VisioApplicationClsid);
            HostOutput.Line(@"registered HKLM\" + serverKey + " = " + server);
            HostOutput.Line(@"registered HKLM\Software\Peldabex LastInstallPath = " + addInFolder);
        }
    }
}
