/*
 * Relays progress, status and error messages to a Windows Forms user interface through events, and
 * writes most of them to one shared log4net logger. Callers normally use the single shared
 * controller from Instance and call paired methods such as StartLog/EndLog,
 * CategoryOpen/CategoryClose and ProgressEventBegin/Step/Stop. Each of these raises its event only
 * when a handler is attached, then pumps the message queue so the window can repaint during long
 * work on the UI thread. Init configures log4net and should run before any log output is expected.
 * A LogModel is created lazily on first access through Model or Instance.
 */
using ArtikelEtikett.Models;
using log4net;
using log4net.Config;
using System;
using System.Data.OleDb;

namespace ArtikelEtikett.Controllers
{
    public class LogController
    {
        #region Events
        #region Type
        public delegate void OnNewCategoryHandler(string categoryname);
        public delegate void OnFileCloseHandler();
        public delegate void OnFileErrorHandler(string error);
        public delegate void OnProgressStatusHandler(string name);
        public delegate void OnItemCloseHandler();
        public delegate void OnItemErrorHandler(string error);
        public delegate void OnNewFileHandler(string filename);
        public delegate void OnNewItemHandler();
        public delegate void OnNewMessageHandler(string message);
        public delegate void OnProgressEventBeginHandler(int count);
        public delegate void OnProgressEventCloseHandler();
        public delegate void OnProgressEventStepHandler(int count);
        #endregion
        #region Events
        /// <summary>
        /// Both category events share one handler type; CategoryOpen raises the start event and
        /// CategoryClose the stop event, each passing the category name.
        /// </summary>
        public event OnNewCategoryHandler OnNewCategoryStart;
        public event OnNewCategoryHandler OnNewCategoryStop;
        public event OnNewFileHandler OnNewFile;
        public event OnProgressStatusHandler OnProgressStatus;
        public event OnNewItemHandler OnNewItem;
        public event OnNewMessageHandler OnNewMessage;
        public event OnItemCloseHandler OnItemClose;
        public event OnProgressEventBeginHandler OnProgressEventBegin;
        public event OnProgressEventCloseHandler OnProgressEventClose;
        public event OnProgressEventStepHandler OnProgressEventStep;
        public event OnItemErrorHandler OnItemError;
        public event OnFileCloseHandler OnFileClose;
        public event OnFileErrorHandler OnFileError;
        #endregion
        #endregion
        #region Model
        /// <summary>
        /// Backing field for Model; it stays null until CreateModel runs on the first read of Model
        /// or Instance.
        /// </summary>
        LogModel model;
        public LogModel Model
        {
            get
            {
                if (model == null)
                {
                    CreateModel();
                }
                return model;
            }
        }
        #endregion

        #region Member
        /// <summary>
        /// StartLog and EndLog both pass MessageStart, so the category opened at start is closed
        /// under the same name before the stop message is posted.
        /// </summary>
        private static string MessageStart = "Start";
        private static string MessageStop = "Avslutad";
        private static string MessageAdminOpen = "Ansluter till Visma Administration";
        private static string MessageAdminClose = "Stänger anslutning till Visma Administration";

        public enum EventCode
        {
            Visma = 1,
            Error,
            Debug,
            Bartender,
        }


        /// <summary>
        /// One static logger keyed by typeof(Program) serves every instance, so all output here
        /// goes to the same log4net logger name.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(typeof(Program));

        #endregion

        #region Method

        #region Start/stop
        public void StartLog()
        {
            CategoryOpen(MessageStart);
        }

        /// <summary>
        /// Closes the start category first and then posts the stop text through NewMessage, so the
        /// stop message also reaches the log at Info level.
        /// </summary>
        public void EndLog()
        {
            CategoryClose(MessageStart);
            NewMessage(MessageStop);
        }


        /// <summary>
        /// There is no try/catch here, so an exception thrown by an OnProgressStatus handler
        /// reaches the caller; DoEvents runs only when a handler is attached.
        /// </summary>
        public void ProgressStatusEvent(string eventname)
        {
            if (OnProgressStatus != null)
            {
                OnProgressStatus(eventname);
                System.Windows.Forms.Application.DoEvents();
            }
        }
        public void OpenAdmin()
        {
            CategoryOpen(MessageAdminOpen);
        }

        public void CloseAdmin()
        {
            CategoryClose(MessageAdminClose);
        }
        #endregion


        #region Controller
        /// <summary>
        /// Creates the shared controller on first access and also makes sure its model exists, so
        /// callers always receive a controller with a model.
        /// </summary>
        public static LogController Instance
        {
            get
            {
                if (ctrl == null)
                {
                    ctrl = new LogController();
                }
                if (ctrl.model == null)
                {
                    ctrl.CreateModel();
                }
                return ctrl;
            }
        }
        #endregion
        #region Initiera log4net
        /// <summary>
        /// Reads the log4net configuration from the application's config file; until this runs,
        /// messages sent to log are not written by any configured appender.
        /// </summary>
        public static void Init()
        {
            log4net.Config.XmlConfigurator.Configure();
        }
        #endregion

        #region Lägg till Document Event + Debug Event
        private static LogController ctrl = null;

        public virtual void AddEvent(string eventname)
        {
            NewMessage(eventname);
        }
        public virtual void AddEvent(string eventname, LogController.EventCode eventcode)
        {
            NewMessage(eventname);
        }
        /// <summary>
        /// Writes only to the debug log and raises no event. For method "Load" and eventname
        /// "done", the message is "[Load]:: done"; the ":s" specifiers leave strings unchanged.
        /// </summary>
        public virtual void AddEventDebug(string method, string eventname)
        {
            string msg = string.Format("[{0:s}]:: {1:s}", method, eventname);
            log.Debug(msg);
        }
        #endregion

        #region Swich-Events

        /// <summary>
        /// Shows the pattern used by the methods below: raise the event if anyone subscribed, pump
        /// the message queue, and catch and drop any exception so the caller's work continues.
        /// </summary>
        public void NewFile(string filename)
        {
            try
            {
                if (OnNewFile != null)
                {
                    OnNewFile(filename);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }
        public void NewItem()
        {
            try
            {
                if (OnNewItem != null)
                {
                    OnNewItem();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Writes the message to the log at Info level even when no handler is attached; if a
        /// handler throws, the catch skips the log write for that message.
        /// </summary>
        public void NewMessage(string message)
        {
            try
            {
                if (OnNewMessage != null)
                {
                    OnNewMessage(message);
                    System.Windows.Forms.Application.DoEvents();
                }
                log.Info(message);
            }
            catch (Exception ex)
            {
            }
        }
        public void FileClose()
        {
            try
            {
                if (OnFileClose != null)
                {
                    OnFileClose();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void ItemClose()
        {
            try
            {
                if (OnItemClose != null)
                {
                    OnItemClose();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The count passed here and to ProgressEventStep goes to the handlers unchanged; their
        /// meaning is left to the subscribers.
        /// </summary>
        public void ProgressEventBegin(int count)
        {
            try
            {
                if (OnProgressEventBegin != null)
                {
                    OnProgressEventBegin(count);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }
        public void ProgressEventStep(int count)
        {
            try
            {
                if (OnProgressEventStep != null)
                {
                    OnProgressEventStep(count);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }
        public void ProgressEventStop()
        {
            try
            {
                if (OnProgressEventClose != null)
                {
                    OnProgressEventClose();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passes a null exception to the two-argument overload, so both forms raise OnItemError
        /// and log at Error level.
        /// </summary>
        public void ItemError(string message)
        {
            ItemError(message, null);
        }

        public void ItemError(string message, Exception ex)
        {
            try
            {
                if (OnItemError != null)
                {
                    OnItemError(message);
                    System.Windows.Forms.Application.DoEvents();
                }
                log.Error(message);
            }
            catch (Exception exin)
            {
            }
        }

        /// <summary>
        /// Raises OnFileError and then writes the message to the log at Info level.
        /// </summary>
        public void FileError(string message)
        {
            try
            {
                if (OnFileError != null)
                {
                    OnFileError(message);
                    System.Windows.Forms.Application.DoEvents();
                }
               log.Info(message);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes the category name to the log at Info level after raising OnNewCategoryStart, so
        /// an opened category is logged whether or not the UI listens.
        /// </summary>
        public void CategoryOpen(string message)
        {
            try
            {
                if (OnNewCategoryStart != null)
                {
                    OnNewCategoryStart(message);
                    System.Windows.Forms.Application.DoEvents();
                }
                log.Info(message);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Only raises OnNewCategoryStop; unlike CategoryOpen, it writes nothing to the log.
        /// </summary>
        public void CategoryClose(string message)
        {
            try
            {
                if (OnNewCategoryStop != null)
                {
                    OnNewCategoryStop(message);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception exin)
            {
            }
        }
        #endregion
        #endregion

        #region Model
        private void CreateModel()
        {
            model = new LogModel();
        }

        public void ItemDebug(string message)
        {
            ItemDebug(message, null);
        }

        /// <summary>
        /// Writes only to the debug log and raises no event; the one-argument overload passes a
        /// null exception.
        /// </summary>
        public void ItemDebug(string message, Exception ex)
        {
            log.Debug(message, ex);
        }
        #endregion

    }
}
