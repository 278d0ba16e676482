/*
 * Finds the Visio executable path through the registry and writes a config file beside it that
 * turns on the legacy v2 runtime activation policy and lists .NET 4.0 as a supported runtime. The
 * path comes from the ProgID's CLSID and then that CLSID's LocalServer32 command line, checking
 * the native registry view before Wow6432Node. Any lookup failure yields null, and Set then writes
 * nothing.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace EvroLix
{
    public static class SetVisioConfigFile
    {
        public static void Set()
        {
            string exeFileName = GetOfficeAppPath("Visio.Application", "VISIO.EXE");
            if (exeFileName == null)
                return;

            string fileContent =
            @"<?xml version=""1.0""?>
                                <configuration>
                                    <startup useLegacyV2RuntimeActivationPolicy=""true"">
                                        <supportedRuntime version=""4.0"" sku="".NETFramework,Version=v4.0"" />
                                    </startup>
                            </configuration>"
             ;

            // The file name is the exe path plus ".config", such as VISIO.EXE.config in the same
            // folder, and any existing file is overwritten.
            File.WriteAllText(exeFileName + ".config", fileContent);
        }



        private static string GetOfficeAppPath(string sProgId, string sEXE)
        {
            try
            {
                RegistryKey HKLM = Registry.LocalMachine;
                RegistryKey rk = null;
                string clsId = null;
                string lsPath = null;
                int iPos = 0;

                rk = HKLM.OpenSubKey(@"Software\Classes\" + sProgId + @"\CLSID");
                clsId = rk.GetValue("").ToString();
                rk.Close();

                rk = HKLM.OpenSubKey(@"Software\Classes\CLSID\" + clsId + @"\LocalServer32");
                if (rk == null)
                {
                    rk = HKLM.OpenSubKey(@"Software\Wow6432Node\Classes\CLSID\" + clsId + @"\LocalServer32");
                }

                lsPath = rk.GetValue("").ToString();
                rk.Close();

                // Both strings are uppercased so that the match ignores case.
                iPos = lsPath.ToUpper().IndexOf(sEXE.ToUpper());
                if (iPos < 0)
                    return null;
                // This cuts the command line just after the exe name, so "\"C:\X\VISIO.EXE\"
                // /Automation" becomes "\"C:\X\VISIO.EXE", and the leading quote is then trimmed.
                lsPath = lsPath.Substring(0, iPos + sEXE.Length);
                return lsPath.Trim().TrimStart('"').Trim();
            }
            catch (Exception ex)
            {
                try
                {
                    // The error file goes to the current working directory, and if writing it
                    // fails, null is still returned.
                    File.WriteAllText("ErrorCreatingVisioConfig.txt", "There is an error in setting config file of Visio. Error: " + ex.Message + "     " + ex.StackTrace);
                    return null;
                }
                catch (Exception e)
                {
                    return null;
                }
            }

        }


    }
}
