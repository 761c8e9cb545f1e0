/*
 * Manages a single connection to the Adk library through the AdkUtils held in db, whose being
 * non-null is the only sign of a live connection. Instance methods decide whether to connect or
 * disconnect, then call static methods that log the open or close and call the library. Connection
 * settings come from Globals. Each catch logs the error and rethrows it to the caller.
 */
using BELNOLIO.Adk;
using System;
using System.Windows.Forms;

namespace ArtikelEtikett.Controllers
{
    public class AdminController : IDisposable
    {
        /// <summary>
        /// Created on first read of Instance and reused after that.
        /// </summary>
        private static AdminController _me;
        private AdkUtils db;
        
        public AdminController() {     }
        public AdminController(bool autoconnect) {
            if (autoconnect) {
                ConnectToAdk();
            }
        }
        
        public void Dispose() {
            if (ConnectedToAdk) {
                // If this throws, db is not cleared, because the next line is never reached.
                AdminController.DisconnectFromAdk(db);
            }
            db = null;
        }
        
        public void ConnectToAdk() {
            try {
                if (ConnectedToAdk) {
                    return;
                }

                // db is assigned before connecting; if ConnectAdk throws, the catch clears it
                // again, so the next call reconnects.
                db = new AdkUtils(null);
                // Connects using the settings from Globals.
                ConnectToAdk(db);
            }
            catch (Exception ex) {
                db = null;
                LogController.Instance.ItemError(string.Format("ConnectToAdk(): {0}", ex.Message), ex);
                // A connect failure is logged once in each of the three nested catches before it
                // reaches the caller.
                throw;
            }
        }
        public void DisconnectFromAdk() {
            try {
                if (ConnectedToAdk) {
                    AdminController.DisconnectFromAdk(db);
                    // db is cleared only after a successful disconnect, so after a failure
                    // ConnectedToAdk stays true and a retry calls DisconnectAdk again.
                    db = null;
                }
            }
            catch(Exception ex) {
                LogController.Instance.ItemError(string.Format("DisconnectToAdk(): {0}", ex.Message), ex);
                throw;
            }
        }
        public static void ConnectToAdk(AdkUtils adkDb) { 
            try {
                // Settings are read on every call, so changes to them apply at the next connect.
                AdminController.ConnectToAdk(adkDb, Globals.Instance.Settings.CommonFiles, Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanyUsername, Globals.Instance.Settings.CompanyPassword);
            }
            catch(Exception ex) {
                LogController.Instance.ItemError(string.Format("ConnectToAdk(): {0}", ex.Message), ex);
                throw;
            }
        }
        public static void ConnectToAdk(AdkUtils adkDb, string commonFilesFolder, string companyFolder, string username, string password) {
            try {
                // The admin open is logged before the connect attempt, so it appears even when
                // ConnectAdk fails.
                LogController.Instance.OpenAdmin();
                LogController.Instance.AddEvent(string.Format("Ansluter via: {0:s}", companyFolder));
                adkDb.ConnectAdk(commonFilesFolder, companyFolder, username, password);
            }
            catch (Exception ex) {
                LogController.Instance.ItemError(string.Format("ConnectToAdk(): {0}", ex.Message), ex);
                throw;
            }
        }
        
        public static void DisconnectFromAdk(AdkUtils adkDb) {
            try {
                LogController.Instance.CloseAdmin();
                adkDb.DisconnectAdk();
            }
            catch (Exception ex) {
                LogController.Instance.ItemError(string.Format("DisconnectAdk(): {0}", ex.Message), ex);
                throw;
            }
        }

        
        public static AdminController Instance {
            get {
                if (_me == null) {
                    _me = new AdminController();
                }
                return _me;
            }
        }
        
        public bool ConnectedToAdk {
            get {
                // The library itself is not queried, so a dropped link still reports true while db
                // is set.
                if (db == null) {
                    return false;
                }
                return true;
            }
        }

    }
}
