/*
 * Each test gets a fresh temporary data folder laid out as AppId/version.txt and AppId/files, a
 * newly started UpdateServer.exe serving it, and a default web proxy pointing at that server.
 * Dispose undoes all three. xUnit builds a new instance per test, so this setup and teardown wrap
 * every test. The tests set the served version and files, call SearchForUpdate or FetchUpdate on
 * the UpdateController singleton, and then check the result, FoundVersion or FoundFiles, the
 * downloaded files or the logged errors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using ArtikelEtikett.Controllers;
using BELNOLIO.WebUpdating;
using Xunit;

namespace ArtikelEtikett.Tests
{
    /// <summary>
    /// Runs UpdateController against the stand-in update server (stubs/UpdateServer, started as a process on a
    /// free loopback port), reached through a proxy setting as the program reaches it through http_proxy.
    /// </summary>
    [Collection("Global")]
    public class UpdateControllerTests : IDisposable
    {
        private const string AppId = "se.belnolio.artikeletikett";
        /// <summary>
        /// SearchForUpdate compares the server version with this file's version.
        /// </summary>
        private static readonly string ExePath = typeof(UpdateController).Assembly.Location;

        /// <summary>
        /// A GUID in the name keeps runs from sharing or reusing a folder.
        /// </summary>
        private readonly string data = Path.Combine(Path.GetTempPath(), "UpdateControllerTests." + Guid.NewGuid().ToString("N"));
        private readonly Process server;
        /// <summary>
        /// Field initializers run before the constructor replaces the proxy, so this holds the
        /// previous proxy for Dispose to restore.
        /// </summary>
        private readonly IWebProxy savedProxy = WebRequest.DefaultWebProxy;

        public UpdateControllerTests()
        {
            Directory.CreateDirectory(Path.Combine(data, AppId, "files"));
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer.exe"),
                string.Format("0 \"{0}\"", data));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            server = Process.Start(psi);
            string port = Regex.Match(server.StandardOutput.ReadLine(), @"127\.0\.0\.1:(\d+)").Groups[1].Value;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = savedProxy;
            // A test may already have killed the server. WaitForExit makes sure the process is
            // gone before its data folder is deleted.
            if (!server.HasExited)
                server.Kill();
            server.WaitForExit();
            server.Dispose();
            Directory.Delete(data, true);
        }

        private void SetServerVersion(string version)
        {
            File.WriteAllText(Path.Combine(data, AppId, "version.txt"), version);
        }

        [Fact]
        public void SearchForUpdate_NewerReleaseOnServer_True_SameVersion_False()
        {
            FileVersionInfo current = FileVersionInfo.GetVersionInfo(ExePath);

            string newer = string.Format("{0}.{1}.{2}.0", current.FileMajorPart, current.FileMinorPart, current.FileBuildPart + 1);
            SetServerVersion(newer);
            Assert.True(UpdateController.Instance.SearchForUpdate(AppId, ExePath));
            Assert.Equal(newer, UpdateController.Instance.FoundVersion);

            SetServerVersion(current.FileVersion);
            // An equal version must not count as an update.
            Assert.False(UpdateController.Instance.SearchForUpdate(AppId, ExePath));
        }

        [Fact]
        public void SearchForUpdate_ServerDown_LogsErrorAndFindsNothing()
        {
            // With the server gone, the request through the proxy fails and should be logged, not
            // thrown.
            server.Kill();
            server.WaitForExit();
            var errors = new List<string>();
            LogController.OnItemErrorHandler handler = msg => errors.Add(msg);
            LogController.Instance.OnItemError += handler;
            try
            {
                Assert.False(UpdateController.Instance.SearchForUpdate(AppId, ExePath));
                // Exactly one item error is expected for the failed search.
                Assert.Single(errors);
            }
            finally
            {
                LogController.Instance.OnItemError -= handler;
            }
        }

        [Fact]
        public void FetchUpdate_DownloadsListedFilesToWorkFolder_InstallerFirst()
        {
            SetServerVersion("99.0.0.0");
            File.WriteAllBytes(Path.Combine(data, AppId, "files", "ArtikelEtikettSetup.exe"), new byte[] { 1, 2, 3, 4 });
            File.WriteAllText(Path.Combine(data, AppId, "files", "Extra.txt"), "extra");
            string work = Path.Combine(data, "work");
            Directory.CreateDirectory(work);

            string[] downloads = UpdateController.Instance.FetchUpdate(AppId, work);

            string setup = Path.Combine(work, "ArtikelEtikettSetup.exe");
            // The returned paths must list the installer first, then the other file, and
            // FoundFiles must agree on the first entry.
            Assert.Equal(new[] { setup, Path.Combine(work, "Extra.txt") }, downloads);
            Assert.Equal(setup, UpdateController.Instance.FoundFiles[0]);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(setup));
            Assert.Equal("extra", File.ReadAllText(downloads[1]));
        }
    }
}
