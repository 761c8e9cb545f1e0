/*
 * Checks a web service for a newer version, downloads the listed update files into a temporary
 * work folder, and unpacks the first one with an unpacker that is downloaded each time. It then
 * starts the unpacked copy of the running executable with command-line switches that carry the
 * work folder and target folders. SpreadUnPackedFiles maps the unpacked placeholder folders onto
 * AppFolder, AppDataFolder and CommonDocsFolder, backing up each live file before overwriting it.
 * AppRole decides whether the server or client section of the version info is used, and
 * SearchForUpdate and FetchUpdate record their results in FoundVersion and FoundFiles on the
 * shared instance.
 */
namespace BELNOLIO.WebUpdating
{
    using ArtikelEtikett.Controllers;
    using ArtikelEtikett.net.belnolio.external;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Klass för att sköta uppdatering av applikationen.
    /// </summary>
    public class UpdateController
    {
        /// <summary>
        /// UpdateController instansvariabeln
        /// </summary>
        private static UpdateController instance;

        /// <summary>
        /// Den senaste versionen som hämtades från AppsServer denna session.
        /// </summary>
        private string latestfoundversion;

        /// <summary>
        /// URL för webservicen som ger information om senaste version.
        /// </summary>
        public const string UPDATE_WS_URL = "http://updates.example/updates/service.php?wsdl";

        /// <summary>
        /// URL för uppackningsprogrammet Innounp.exe.
        /// </summary>
        public const string UNPACKER_URL = "http://download.example/update/innounp.exe";

        /// <summary>
        /// Name of the textfile that informs on additional files (to be installed)
        /// </summary>
        public const string ADDITIONAL_FILES_FILENAME = "thesetoo.txt";

        /// <summary>
        /// These switches are passed to the process that UpdateStage1 starts. Each folder switch is
        /// followed by a quoted path, while the web update switch stands alone.
        /// </summary>
        public const string CMDPARAM_WEBUPDATE = "/webupdate";
        public const string CMDPARAM_WORKFOLDER = "/workfolder";
        public const string CMDPARAM_APPFOLDER = "/appfolder";
        public const string CMDPARAM_APPDATAFOLDER = "/appdatafolder";
        public const string CMDPARAM_COMMONDOCSFOLDER = "/commondocsfolder";

        /// <summary>
        /// Singelton accessor
        /// </summary>
        public static UpdateController Instance
        {
            // Creates the shared instance on first read, so role and folder settings made through
            // Instance are seen by every later caller that uses Instance.
            get
            {
                if (instance == null)
                {
                    instance = new UpdateController();
                }
                return instance;
            }
        }

        /// <summary>
        /// Sökvägen till programmappen (som exekveras)
        /// </summary>
        public string AppFolder { get; set; }

        /// <summary>
        /// Sökvägen till programmets datamapp.
        /// </summary>
        public string AppDataFolder { get; set; }

        /// <summary>
        /// Sökvägen ti programmets dokumentmapp
        /// </summary>
        public string CommonDocsFolder { get; set; }

        /// <summary>
        /// Server reads the server entry of the version info, while Client and StandAlone both read
        /// the client entry.
        /// </summary>
        public ApplicationRole AppRole { get; set; }

        /// <summary>
        /// Null before any search, and empty after a SearchForUpdate call that received no version
        /// info.
        /// </summary>
        public string FoundVersion { get { return latestfoundversion; } }

        /// <summary>
        /// FetchUpdate fills this with local target paths before any download starts, so it can
        /// name files whose download later fails.
        /// </summary>
        public string[] FoundFiles { get; set; } = new string[0];

        /// <summary>
        /// Raised after every buffer read with the same shared args object, including one last time
        /// when a read returns zero bytes.
        /// </summary>
        public event EventHandler<DownloadProgressInfoArgs> OnDownloadProgress;

        public enum ApplicationRole
        {
            Client,
            Server,
            StandAlone
        }

        /// <summary>
        /// Defaults the role to StandAlone and AppFolder to the folder of the executing assembly.
        /// AppDataFolder and CommonDocsFolder stay null until set, and later stages use them as
        /// they are.
        /// </summary>
        public UpdateController()
        {
            AppRole = ApplicationRole.StandAlone;
            AppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        }

        /// <summary>
        /// Hämtar <Innounp.exe> till angiven mapp.
        /// </summary>
        /// <returns>Sökvägen till redo programmets sökväg</returns>
        public string FetchUnPacker(string workDir)
        {
            try
            {
                // The local file name is the last segment of the download address, so the unpacker
                // always lands at that name in workDir and replaces any earlier copy.
                String target = workDir;
                String filename = Path.GetFileName(UNPACKER_URL);
                target = Path.Combine(target, filename);

                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(new Uri(UNPACKER_URL), target);
                }

                return target;

            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so UnPack and UpdateStage1 stop here.
                LogController.Instance.ItemError(String.Format("FetchUnPacker(): {0}", ex.Message));
               
                throw;
            }
        }

        /// <summary>
        /// Gets the version info for appId, picks the file list for AppRole, and downloads each
        /// address into tempfolder under its last path segment. It returns the local paths actually
        /// written, in service order, or an empty array when the service returns null or lists no
        /// files.
        /// </summary>
        public string[] FetchUpdate(string appId, string tempfolder)
        {
            List<string> downloads = new List<string>();

            DownloadProgressInfoArgs downloadProgressInfo = new DownloadProgressInfoArgs();

            SoftUpdateServiceServiceService service = new SoftUpdateServiceServiceService();

            service.Url = UPDATE_WS_URL;
            // anropar webservicens metod

            TVersionInfo vinf = service.getVersionInfo(appId);
            // felhantering

            string[] files = new string[0];

            // A null answer means there is nothing to fetch, and FoundFiles keeps its previous
            // value.
            if (vinf == null)
            {
                return files; 
            }

            switch (AppRole)
            {
                case ApplicationRole.Server:
                    files = vinf.server.files;
                    break;
                case ApplicationRole.Client:
                    files = vinf.client.files;
                    break;
                case ApplicationRole.StandAlone:
                    files = vinf.client.files;
                    break;
                default:
                    throw new Exception(String.Format("ApplicationRole {0} is not handled in switch-statement.", AppRole.ToString()));
            }

            // Two addresses that end in the same file name map to the same local path, so the
            // later download replaces the earlier one, yet both entries appear in the result.
            if (files.Length > 0)
            {


                List<string> localPaths = new List<string>();
                foreach (string s in files)
                {
                    string targetFilepath = Path.GetFileName(s);
                    targetFilepath = Path.Combine(tempfolder, targetFilepath);
                    localPaths.Add(targetFilepath);
                }
                FoundFiles = localPaths.ToArray();
                downloadProgressInfo.Files = FoundFiles;
                // loop as many times as there are files to download


                foreach (string s in files)
                {
                    string targetFilepath = Path.GetFileName(s);
                    // skapar filnamn med erhållen information

                    downloadProgressInfo.CurrentFile = targetFilepath;
                    // The shared args object is reset for each file, so handlers see
                    // BytesDownloaded start again from zero.
                    downloadProgressInfo.BytesDownloaded = 0;

                    targetFilepath = Path.Combine(tempfolder, targetFilepath);
                    LogController.Instance.NewMessage(String.Format("Downloading file {0:s} to {1:s}", s, targetFilepath));

                    Stream str = null; Stream streamLocal = null;
                    WebResponse response = null;
                    // hämtar filen från webben

                    long totalBytesRead = 0;


                    // hämtar filen
                    try
                    {
                        WebRequest sourceFile = WebRequest.Create(s);
                        if (sourceFile != null)
                        {
                            // linkar till uri	
                            using (response = sourceFile.GetResponse())
                            {
                                // hämtar response på begäran

                                if (response != null)
                                {
                                    // skapar en ström 
                                    using (str = response.GetResponseStream())
                                    {
                                        // skapar lokal ström till fil för hämta data till
                                        using (streamLocal = File.Create(targetFilepath))
                                        // skapar ny fil
                                        {
                                            // hämta a stor mängd data
                                            try
                                            {
                                                // The loop ends when Read returns 0. If each read
                                                // fills the buffer, a 20,000-byte file reads 8096,
                                                // 8096, 3808 and then 0, and reports progress of
                                                // 8096, 16192, 20000 and 20000.
                                                byte[] buffer = new byte[8096];
                                                int nRead;
                                                do
                                                {
                                                    nRead = str.Read(buffer, 0, buffer.Length);
                                                    streamLocal.Write(buffer, 0, nRead);
                                                    totalBytesRead += nRead;
                                                    downloadProgressInfo.BytesDownloaded = totalBytesRead;
                                                    if (OnDownloadProgress != null)
                                                        OnDownloadProgress(this, downloadProgressInfo);
                                                }
                                                while (nRead > 0);

                                                // A path is added only after its whole stream has
                                                // been copied.
                                                downloads.Add(targetFilepath);

                                            }
                                            finally
                                            {
                                                streamLocal.Close();
                                                // stänger ner fil ström
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        // Felhantera   
                        LogController.Instance.ItemError("DownLoadFile");

                        // Rethrowing ends the loop, so files after a failed one are not fetched
                        // and the caller gets no partial list.
                        throw ex;
                    }
                }
            }

            return downloads.ToArray();
        }

        /// <summary>
        /// Reads the version resource of the given file and passes it to the other overload. Any
        /// failure, such as a missing file or a service error, is logged and reported as no update.
        /// </summary>
        public bool SearchForUpdate(string appId, string currentVersionFileName)
        {
            try
            {
                FileVersionInfo curInfo = FileVersionInfo.GetVersionInfo(currentVersionFileName);
                return SearchForUpdate(appId, curInfo);
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Compares the service's latest version for AppRole with the local file version and stores
        /// the raw remote string in FoundVersion. Major and then minor decide the result. On a tie,
        /// an update is reported only when the local third part is lower than the remote Release,
        /// and Build is never compared.
        /// </summary>
        public bool SearchForUpdate(string appId, FileVersionInfo currentversion)
        {
            LogController.Instance.NewMessage("Letar efter uppdateringar...");
            SoftUpdateServiceServiceService service = new SoftUpdateServiceServiceService();
            service.Url = UPDATE_WS_URL;

            TVersionInfo vinf = service.getVersionInfo(appId);
            // Cleared before the null check, so a failed lookup leaves FoundVersion empty instead
            // of holding an older result.
            latestfoundversion = "";
            if (vinf == null)
                return false;

            switch (AppRole)
            {
                case ApplicationRole.Server:
                    latestfoundversion = vinf.server.version;
                    break;
                case ApplicationRole.Client:
                    latestfoundversion = vinf.client.version;
                    break;
                case ApplicationRole.StandAlone:
                    latestfoundversion = vinf.client.version;
                    break;
                default:
                    throw new Exception(String.Format("ApplicationRole {0} is not handled in switch-statement.", AppRole.ToString()));
            }

            // hämtar aktuell version

            Regex regex = new Regex(@"\.");
            string[] vl = regex.Split(latestfoundversion);
            // skapar strängen som heter vl och delar upp den.


            VersionNumber newversion = new VersionNumber();
            // Parsing stops at the first missing or non-numeric part and the rest stay 0, so "2.4"
            // becomes 2.4.0.0.
            try
            {
                newversion.Major = int.Parse(vl[0]);
                newversion.Minor = int.Parse(vl[1]);
                newversion.Release = int.Parse(vl[2]);
                newversion.Build = int.Parse(vl[3]);
            }
            catch { }
            // parse convertar från sträng

            // jämför med lokal version
            if (currentversion.FileMajorPart > newversion.Major)
                return false;
            if (currentversion.FileMajorPart < newversion.Major)
                return true;
            if (currentversion.FileMinorPart > newversion.Minor)
                return false;
            if (currentversion.FileMinorPart < newversion.Minor)
                return true;
            if (currentversion.FileBuildPart < newversion.Release)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the appId folder inside the user's temp path and creates it when missing. With
        /// ensureEmpty it first tries to delete the whole tree, but a failed delete is only logged,
        /// so old contents can remain.
        /// </summary>
        public string GetWorkFolder(string appId, bool ensureEmpty)
        {
            try
            {
                String workFolder;
                workFolder = System.IO.Path.GetTempPath();
                workFolder = System.IO.Path.Combine(workFolder, appId);

                if (ensureEmpty)
                {
                    if (System.IO.Directory.Exists(workFolder))
                    {
                        try
                        {
                            System.IO.Directory.Delete(workFolder, true);
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError(string.Format("Error when trying to delete temp folder {0}: {1}", workFolder, ex.Message));
                        }
                    }
                }
                if (!System.IO.Directory.Exists(workFolder))
                {
                    System.IO.Directory.CreateDirectory(workFolder);
                }

                return workFolder;

            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(String.Format("Error when downloading update: {0}", ex.Message));
                // Errors from building or creating the folder are logged and passed on to the
                // caller.
                throw;
            }
        }


        /// <summary>
        /// Empties the work folder, downloads the files, unpacks the first download and lists the
        /// rest in the additional-files text file. It then starts the file named like the running
        /// assembly from the unpacked {app} subfolder and returns without waiting for that process.
        /// </summary>
        public void UpdateStage1(string appId)
        {
            LogController.Instance.NewMessage("Start");
            try
            {
                String workFolder = GetWorkFolder(appId, true);
                // skapa arbetsfolder 

                try
                {
                    LogController.Instance.NewMessage("Downloading update ...");

                    string[] downloads = FetchUpdate(appId, workFolder);
                    // hämta uppdatering

                    LogController.Instance.NewMessage("Installning");

                    // An empty result is treated as an error because the first download is the
                    // package that gets unpacked.
                    if (downloads.Length == 0)
                        throw new Exception("No files were downloaded and therefoe no files will be updated.");

                    string clientupdate = downloads[0];

                    UnPack(workFolder, clientupdate);

                    // Only the names of the second and later downloads are written, one per line,
                    // into the work folder.
                    if (downloads.Length > 1)
                    {
                        using (TextWriter tw = File.CreateText(System.IO.Path.Combine(workFolder, ADDITIONAL_FILES_FILENAME)))
                        {
                            for (int i = 1; i < downloads.Length; i++)
                            {
                                tw.WriteLine(System.IO.Path.GetFileName(downloads[i]));
                            }
                        }
                    }

                    string filename = System.IO.Path.GetFileName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);

                    string updatefile = System.IO.Path.Combine(workFolder, "{app}");
                    updatefile = System.IO.Path.Combine(updatefile, filename);
                    List<string> parameterList = new List<string>();

                    parameterList.Add(CMDPARAM_WEBUPDATE);
                    // Each path is wrapped in quotes so a folder with spaces stays one argument. A
                    // null folder becomes an empty quoted string.
                    parameterList.Add(string.Format("{0} \"{1}\"", CMDPARAM_WORKFOLDER, workFolder));
                    parameterList.Add(string.Format("{0} \"{1}\"", CMDPARAM_APPFOLDER, AppFolder));
                    parameterList.Add(string.Format("{0} \"{1}\"", CMDPARAM_APPDATAFOLDER, AppDataFolder));
                    parameterList.Add(string.Format("{0} \"{1}\"", CMDPARAM_COMMONDOCSFOLDER, CommonDocsFolder));

                    string arg = String.Join(" ", parameterList);

                    Process updater = new Process();
                    updater.StartInfo.FileName = updatefile;
                    updater.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    updater.StartInfo.Arguments = arg;
                    // Start does not wait, so this process keeps running and the finally blocks
                    // log right after the launch.
                    updater.Start();

                    return;
                }
                finally
                {
                    LogController.Instance.ItemError("Update finished");
                }
            }
            finally
            {
                LogController.Instance.NewMessage("Finish");
            }
        }

        /// <summary>
        /// Downloads the unpacker into the work folder and checks that both it and the package
        /// exist. It then gives the package to UnpackerHelper with the work folder set. A missing
        /// file is logged and raises an exception before anything is unpacked.
        /// </summary>
        public void UnPack(string workfolder, string filename)
        {
            LogController.Instance.ItemError("Unpacking data");
            string unpackerFile = FetchUnPacker(workfolder);

            if (!File.Exists(unpackerFile))
            {
                LogController.Instance.ItemError("Unpacker is missing: " + unpackerFile);
                throw new Exception(String.Format("Utility {0:s} does not exist!. Unpack failed", unpackerFile));
            }
            if (!File.Exists(filename))
            {
                LogController.Instance.ItemError(String.Format("Filename is missing: {0:s}", filename));
                throw new Exception(String.Format("Installation file is not available {0:s}", filename));
            }

            LogController.Instance.NewMessage("Creating backup folder");
            UnpackerHelper unpkg = new UnpackerHelper();
            unpkg.Unpacker = unpackerFile;
            unpkg.WorkFolder = workfolder;

            LogController.Instance.NewMessage("Unpackning file ...");

            unpkg.UnPack(filename);

            LogController.Instance.NewMessage("File unpacked ...");
        }

        /// <summary>
        /// Loads the unpacker instructions from the work folder and maps {app}, {commonappdata} and
        /// {commondocs} to the three configured folders. It builds one copy record per unpacked
        /// file. Every existing target is first copied into a new timestamped backup folder, and
        /// only then are the unpacked files copied over the targets.
        /// </summary>
        public void SpreadUnPackedFiles(string workfolder, string backupsRoot)
        {
            try
            {
                // The backup folder is created first, so even a run that copies nothing leaves an
                // empty timestamped folder.
                string backupFolder = CreateBackupFolder(backupsRoot);

                UnpackerHelper unpkg = new UnpackerHelper();
                unpkg.WorkFolder = workfolder;
                LogController.Instance.NewMessage("Unpackning file ...");
                unpkg.LoadInstructions();

                List<UpdateFileRecord> copyFiles = new List<UpdateFileRecord>();
                List<Pair> spread = new List<Pair>();
                Pair pair = new Pair();
                pair.Folder = "{app}";
                pair.PhysicalFolder = this.AppFolder;
                spread.Add(pair);
                pair = new Pair();
                pair.Folder = "{commonappdata}";
                pair.PhysicalFolder = this.AppDataFolder;
                spread.Add(pair);
                pair = new Pair();
                pair.Folder = "{commondocs}";
                pair.PhysicalFolder = this.CommonDocsFolder;
                spread.Add(pair);

                LogController.Instance.ItemError("NeverOverwrites == ");

                // When Instructions is null, no file is skipped and every unpacked file is copied.
                if (unpkg.Instructions != null)
                    foreach (var itm in unpkg.Instructions.NeverOverwrites)
                    {
                        LogController.Instance.ItemError(itm);

                    }

                foreach (Pair p in spread)
                {

                    string[] files = unpkg.GetFiles(p.Folder);
                    foreach (string file in files)
                    {
                        // The target keeps the file's path relative to its placeholder, while the
                        // source is looked up under that placeholder inside the work folder.
                        string targetFile = Path.Combine(p.PhysicalFolder, file);
                        string sourceFile = Path.Combine(unpkg.WorkFolder, p.Folder);

                        // Files under {commonappdata} are read from a fixed extra subfolder inside
                        // it, yet their target and backup paths use only the relative name. The
                        // ToUpper comparison makes the match case-insensitive.
                        if (p.Folder.ToUpper() == "{commonappdata}".ToUpper())
                        {
                            sourceFile = Path.Combine(sourceFile, @"DraraLix\OnlineOrder");


                        }
                        sourceFile = Path.Combine(sourceFile, file);

                        // For a file "Settings.xml" under {app}, canonicPath is
                        // "{app}\Settings.xml", and the NeverOverwrites lookup uses
                        // "{app}\\Settings.xml" with the backslash doubled.
                        string canonicPath = Path.Combine(p.Folder, file);
                        string backupFile = Path.Combine(Path.Combine(backupFolder, p.Folder), file);
                        // hanterar om filen ska sparas undan
                        if (unpkg.Instructions != null)
                        {
                            LogController.Instance.NewMessage(String.Format("CheckSkip{0:s}", canonicPath));

                            if(unpkg.Instructions.NeverOverwrites.Contains(canonicPath.Replace("\\", "\\\\")))
                            {
                                LogController.Instance.NewMessage(String.Format("FileExists{0:s}", targetFile));
                                // A protected file is skipped only when it already exists at the
                                // target, so a missing one is still installed.
                                if (File.Exists(targetFile))
                                {
                                    LogController.Instance.NewMessage(String.Format("Skip {0:s}", file));
                                    continue;
                                }
                            }
                            
                            
                        }



                        // Each record ties the live file, its backup location and the unpacked
                        // source together, so both copy passes use the same paths.
                        UpdateFileRecord rec = new UpdateFileRecord();
                        rec.Backupfilename = backupFile;
                        rec.Originalfilename = targetFile;
                        rec.Updatefilename = sourceFile;

                        copyFiles.Add(rec);
                    }
                }

                LogController.Instance.NewMessage("Begin backup copy ... ");

                // The backup pass creates folders as needed and copies only targets that already
                // exist. This copy does not overwrite, so it throws if the backup file is already
                // present.
                foreach (var item in copyFiles)
                {
                    LogController.Instance.NewMessage(String.Format("Copies {0:s} to {1:s}", item.Originalfilename, item.Backupfilename));

                    var destinationStem = Path.GetDirectoryName(item.Backupfilename);
                    if (!Directory.Exists(destinationStem))
                    {
                        Directory.CreateDirectory(destinationStem);
                    }

                    if (File.Exists(item.Originalfilename))
                    {
                        File.Copy(item.Originalfilename, item.Backupfilename);
                    }
                }

                LogController.Instance.NewMessage("Begin installation ... ");
                // Installation starts only after every backup succeeded, so an error during backup
                // leaves the live files untouched. These copies overwrite existing targets.
                foreach (var item in copyFiles)
                {
                    LogController.Instance.NewMessage(String.Format("Copies {0:s} to {1:s}", item.Updatefilename, item.Originalfilename));
                    var destinationStem = Path.GetDirectoryName(item.Originalfilename);
                    if (!Directory.Exists(destinationStem))
                    {
                        Directory.CreateDirectory(destinationStem);
                    }
                    File.Copy(item.Updatefilename, item.Originalfilename, true);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message);
                // Any error is logged and rethrown. Files installed before the error stay in
                // place, and their earlier versions remain in the backup folder.
                throw;
            }




        }




        /// <summary>
        /// One planned copy: the live target path, its backup path and the unpacked source path.
        /// </summary>
        class UpdateFileRecord
        {
            public string Originalfilename = String.Empty;
            public string Backupfilename = String.Empty;
            public string Updatefilename = String.Empty;
        }

        /// <summary>
        /// Maps an installer placeholder folder name to the physical folder that receives its
        /// files.
        /// </summary>
        class Pair
        {
            public string Folder = String.Empty;
            public string PhysicalFolder = String.Empty;
        }

        /// <summary>
        /// Creates a subfolder of backupsRoot named from the local time in yyyyMMdd_HHmmss form.
        /// Two runs within the same second share the folder, since CreateDirectory accepts an
        /// existing folder.
        /// </summary>
        private static string CreateBackupFolder(string backupsRoot)
        {
            try
            {
                String timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                String selected = System.IO.Path.Combine(backupsRoot, timestamp);

                Directory.CreateDirectory(selected);

                return selected;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("CreateBackupFolder", ex);
                throw ex;
            }
        }


    }
}
