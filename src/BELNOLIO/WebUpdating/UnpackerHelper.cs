/*
 * Extracts an installer package into a work folder by running an external unpacker, and keeps
 * per-update instructions in an XML file under a "{tmp}" subfolder there. WorkFolder and Unpacker
 * must be set before use. LoadInstructions reads the first entry of the XML array, or creates and
 * writes a default entry when the file is missing. UnPack runs the tool hidden and waits up to
 * WaitTime milliseconds, treating a timeout or a nonzero exit code as failure. GetFiles and
 * GetPFFiles then list the extracted files relative to a subfolder of WorkFolder.
 */
using ArtikelEtikett.Controllers;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using BELNOLIO.WebUpdating.Models;

namespace BELNOLIO.WebUpdating
{

    /// <summary>
    /// Not thread-safe
    /// </summary>
    public class UnpackerHelper
    {
        private const string InstructionsFilename = "Instructions.xml";
        const string UnPackerFileName = "InnoUnp.exe";
        /// <summary>
        /// Keys mapped to file names by GetNameFor.
        /// </summary>
        private enum InternalFiles
        { 
            Instructions   = 0,
            UnPacker = 1
        }

        public string WorkFolder { get; set; }
        public string Unpacker { get; set; }
        /// <summary>
        /// Milliseconds UnPack waits before killing the tool.
        /// </summary>
        public int WaitTime { get; set; }

        public UpdateInstructionModel Instructions { get; set; }

        public UnpackerHelper()
        {
            WaitTime = 60000; //one minute
        }


        private string GetCommandString(string workfolder, string setupfile)
        {
            // For example, workfolder "C:\work\" and setupfile "setup.exe" give -d"C:\work"
            // "setup.exe". Trimming the trailing backslash stops it from escaping the closing
            // quote under Windows argument parsing. A null folder gives -d"".
            return string.Format(" -x -y -d\"{0:s}\" \"{1:s}\"", (workfolder ?? string.Empty).TrimEnd('\\'), setupfile);
        }

        static string GetNameFor(InternalFiles file)
        {
            switch (file)
            {
                case InternalFiles.Instructions:
                    return InstructionsFilename;
                case InternalFiles.UnPacker:
                    return UnPackerFileName;
            }
            // Reached only for values outside the two defined members, such as an integer cast to
            // the enum.
            throw new ArgumentOutOfRangeException("file", "GetNameFor: " + file.ToString());
        }

        void SaveInstructions()
        {
            string sf = GetNameFor(InternalFiles.Instructions);
            // "{tmp}" is a literal folder name under WorkFolder, created here if missing.
            string fullfile = Path.Combine(Path.Combine(WorkFolder, "{tmp}"), sf);
            Directory.CreateDirectory(Path.GetDirectoryName(fullfile));

            // Written as a one-element array, the same shape LoadInstructions deserializes.
            XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(UpdateInstructionModel[]));
            // Opening the writer overwrites any existing file. The writer is closed in finally
            // even when serialization throws.
            TextWriter w = new StreamWriter(fullfile);

            try
            {
                UpdateInstructionModel[] instr = new UpdateInstructionModel[1];
                instr[0] = this.Instructions;                
                s.Serialize(w, instr);
            }
            finally
            {
                w.Close();
            }

        }

        /// <exception cref="Exception">Failing to load whatever</exception>
        public void LoadInstructions()
        {
            // Cleared first, so a failed load leaves Instructions null while the exception
            // propagates.
            Instructions = null;
            try
            {
                string sf = GetNameFor(InternalFiles.Instructions);
                string fullfile = Path.Combine(WorkFolder, "{tmp}");

                fullfile = Path.Combine(fullfile, sf);

                if (!File.Exists(fullfile))
                {
                    // Default entry is saved at once, so later calls read it from disk instead of
                    // rebuilding it.
                    Instructions = new UpdateInstructionModel();
                    Instructions.NeverOverwrites.Add(@"{app}\texter.cds");
                    Instructions.NeverOverwrites.Add(@"{app}\texter.cds");
                    this.SaveInstructions();
                    return;
                }

                XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(UpdateInstructionModel[]));
                TextReader w = new StreamReader(fullfile);

                try
                {
                    UpdateInstructionModel[] instr = (UpdateInstructionModel[])s.Deserialize(w);
                    // A null or empty array leaves Instructions null without raising an error.
                    if (instr != null)
                    {
                        if (instr.Length != 0)
                        {
                            this.Instructions = instr[0];
                        }
                    }
                }
                finally
                {
                    w.Close();
                }
            }
            catch (Exception x)
            {
                LogController.Instance.ItemError("LoadInstructions failed", x);
                // Rethrows after logging, so callers must handle load failures.
                throw x;
            }
        }


        public void UnPack(string filename)
        {
            try
            {
                string args = GetCommandString(WorkFolder, filename);
                using (Process p = new Process())
                {
                    // Unpacker is the executable path; the arguments come from GetCommandString,
                    // extracting into WorkFolder.
                    p.StartInfo = new ProcessStartInfo(Unpacker);
                    p.StartInfo.Arguments = args;
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    LogController.Instance.ItemError("Unpacking with: " + Unpacker);
                    LogController.Instance.ItemError("args" + args);
                    p.Start();
                    LogController.Instance.ItemError("Executed unpacker");
                    // Waits at most WaitTime. On timeout the process is killed, and the following
                    // throw is caught, logged and rethrown by the outer handler.
                    if (!p.WaitForExit(WaitTime))
                    {
                        p.Kill();
                        throw new Exception(string.Format("Utility did not exit within {0:d} ms", WaitTime));
                    }
                    // Any nonzero exit code counts as failure; only exit code 0 returns normally.
                    if (p.ExitCode != 0)
                    {
                        throw new Exception(string.Format("Incorrect exitcode from utility {0:d}", p.ExitCode));
                    }
                    else
                    {
                        LogController.Instance.ItemError(string.Format("Unpacker exited with errorcode {0:d}", p.ExitCode));	
                    }
                }
            }
            catch (Exception x)
            {
                LogController.Instance.ItemError("Unpacker failed miserably", x);
                throw x;
            }
        }

        /// <summary>
        /// Folder is either {app} or draralix\onlineorder
        /// </summary>
        public string[] GetFiles(string folder)
        {
            // "{app}" results are returned as listed. Other folders have the fixed prefix removed,
            // so "DraraLix\OnlineOrder\img\a.png" becomes "img\a.png". String.Replace matches
            // case-sensitively.
            if (folder == "{app}")
            {
                return GetPFFiles(folder);
            }
            else
            {
                string[] files = GetPFFiles(folder);
                for (int i = 0; i < files.Length; i++)
                {
                    files[i] = files[i].Replace("DraraLix\\OnlineOrder\\", "");
                }                
                return files;
            }
        }

        /// <summary>
        /// Recursevly get files from folder
        /// </summary>
        public string[] GetPFFiles(string folder)
        {
            // A missing folder yields an empty array rather than an exception.
            string probable = Path.Combine(WorkFolder, folder);
            if (!Directory.Exists(probable))
            {
                return new string[0];
            }

            string basepath = Path.Combine(WorkFolder, folder);
            // Lists every file in all subdirectories, each then made relative to basepath.
            string[] files = Directory.GetFiles(probable, "*.*", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = ToRelativePath(basepath, files[i]);
            }

            return files;
        }

        /// <summary>
        /// Who lives in a world in which .Net does not has these sensible .NET 4.0-methods?
        /// </summary>
        public static string ToRelativePath(string basePath, string path)
        {
            // A null or empty path gives null; an empty base returns the path unchanged.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (string.IsNullOrEmpty(basePath))
            {
                return path;
            }
            Uri fullURI = new Uri(path, UriKind.RelativeOrAbsolute);
            if (fullURI.IsAbsoluteUri)
            {
                // The appended "/" marks the base as a directory, so MakeRelativeUri keeps its
                // last segment. Base "C:\work\{app}" with path "C:\work\{app}\sub\f.txt" then
                // yields "sub\f.txt" after unescaping and separator replacement.
                Uri baseURI = new Uri(basePath + "/", UriKind.Absolute);
                var relativeUri = baseURI.MakeRelativeUri(fullURI);
                return Uri.UnescapeDataString(relativeUri.ToString()).Replace('/', Path.DirectorySeparatorChar);
            }
            // Relative input paths are returned unchanged.
            return path;
        }

    }
}
