/*
 * Resolves two assemblies at run time from configured folders. The handler's signature fits
 * AppDomain.AssemblyResolve: it takes the simple name of the requested assembly and acts only if
 * that name is among the executing assembly's references. AdkNet4Wrapper is searched for in
 * ProgramPath and then CommonFiles, and Seagull.BarTender.Print in BartenderPath. The first folder
 * that holds the .dll wins, and the assembly is loaded by the name read from that file. Every
 * folder tried and the outcome are logged, and any other requested name yields null.
 */
using System;
using ArtikelEtikett.Controllers;
using System.IO;
using System.Reflection;
using System.Data.SQLite;
using Microsoft.Win32;
using Seagull.BarTender.Print;
using System.IO.Compression;

namespace ArtikelEtikett.Helpers
{
    class DllResolver
    {
        public static System.Reflection.Assembly AdkNet4WrapperResolveEventHandler(object sender, System.ResolveEventArgs args)
        {
           
            System.Reflection.Assembly resultingAssembly;
            string strTempAssmbPath = String.Empty;

            resultingAssembly = null;

            foreach (System.Reflection.AssemblyName item in System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies())
            {

                if (item.FullName.Substring(0, item.FullName.IndexOf(",")) == args.Name.Split(',')[0])
                {

                    string dllname = args.Name.Split(',')[0];

                    if (dllname == "AdkNet4Wrapper")
                    {
                        // break ends the scan after the first matching reference, whether or not
                        // the load succeeded.
                        GetAdkNet4Wrapper(ref strTempAssmbPath, dllname, out resultingAssembly);
                        break;
                    }

                    if (dllname == "Seagull.BarTender.Print")
                    {
                        GetBartenderDll(ref strTempAssmbPath, dllname, out resultingAssembly);
                        break;
                    }
                }
            }


            // The result is null when the name is not a reference, is neither of the two handled
            // names, or the file is not found on disk.
            return resultingAssembly;

        }

        private static void GetAdkNet4Wrapper(ref string strTempAssmbPath, string dllname, out System.Reflection.Assembly resultingAssembly)
        {
            bool found = false;

            // Order matters: a copy in ProgramPath takes precedence over one in CommonFiles.
            String[] sokvagar = { Globals.Instance.Settings.ProgramPath, Globals.Instance.Settings.CommonFiles };

            foreach (string sokvag in sokvagar)
            {
                LogController.Instance.AddEvent("Letar i : " + sokvag,
                    LogController.EventCode.Visma);

                if (Directory.Exists(sokvag) == true)
                {

                    // The candidate path is built only for folders that exist, and the ref
                    // parameter lets the caller see the last path tried.
                    strTempAssmbPath = sokvag + "\\" + dllname + ".dll";

                    if (File.Exists(strTempAssmbPath) == true)
                    {
                        found = true;
                        break;
                    }
                }

            }

            if (found == true)
            {
                LogController.Instance.AddEvent("Laddar: " + strTempAssmbPath,
                    LogController.EventCode.Visma);
                // GetAssemblyName reads the assembly identity from the file, and Assembly.Load
                // loads the assembly by that identity.
                resultingAssembly = System.Reflection.Assembly.Load(
                                                              AssemblyName.GetAssemblyName(strTempAssmbPath));
            }
            else
            {
                LogController.Instance.AddEvent("Fann inte AdkNet4Wrapper.dll någonstans ",
                    LogController.EventCode.Visma);
                resultingAssembly = null;
            }
        }

        private static void GetBartenderDll(ref string strTempAssmbPath, string dllname, out System.Reflection.Assembly resultingAssembly)
        {
            bool found = false;
            // Set first so that the not-found branch can leave it as null.
            resultingAssembly = null;
            String[] sokvagar = { Globals.Instance.Settings.BartenderPath };

            foreach (string sokvag in sokvagar)
            {
                LogController.Instance.AddEvent("Letar i : " + sokvag,
                   LogController.EventCode.Visma);

                if (Directory.Exists(sokvag) == true)
                {

                    strTempAssmbPath = sokvag + "\\" + dllname + ".dll";

                    if (File.Exists(strTempAssmbPath) == true)
                    {
                        found = true;
                        break;
                    }
                }

            }

            if (found == true)
            {
                LogController.Instance.AddEvent("Laddar: " + strTempAssmbPath,
                    LogController.EventCode.Visma);
                resultingAssembly = System.Reflection.Assembly.Load(
                                                              AssemblyName.GetAssemblyName(strTempAssmbPath));
            }
            else
            {
                LogController.Instance.AddEvent("Fann inte Seagull.Bartender.Print.dll någonstans ",
                    LogController.EventCode.Visma);
                
            }
        }
    }
}
