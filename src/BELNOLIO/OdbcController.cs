/*
 * Opens a database connection for a company folder with the SQL credentials held in global
 * settings, and reads pairs of numbers from a link table. Connect must run before
 * GetBookingConnections, because the query uses the helper's connection. Dispose releases that
 * helper. TestConnection only connects and disposes, so a connection failure reaches its caller as
 * an exception.
 */
using BELNOLIO.Helpers.ODBC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;

namespace BELNOLIO
{
    public class OdbcController : IDisposable
    {
        private ODBCHelper helper;
        private DataSet ds;
        private OleDbDataAdapter adapter;

        private static readonly log4net.ILog logger = 
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Default query: both linked document columns for rows of type 'A'; each row becomes one
        /// BookConnection.
        /// </summary>
        public const string bookingQueryIntervall = " select dok1, dok2 from koppldok where type='A' ";

        /// <summary>
        /// Item1 holds the first selected column and Item2 the second.
        /// </summary>
        public class BookConnection : Tuple<double, double>
        {
            public BookConnection(double d, double d2) : base(d,d2)
            {
            }
        }


        public static  void TestConnection(string vismaftgpath)
        {
            using (var so = new OdbcController())
            {
                so.Connect(vismaftgpath);
            }
        }

        public void Connect(string vismaftgpath)
        {

            try
            {
                Adk.AdkUtils.InitDefaultSQLHelper(vismaftgpath,
                                    ArtikelEtikett.Globals.Instance.Settings.CompanySQLAuthMode,
                                    ArtikelEtikett.Globals.Instance.Settings.CompanySQLUsername,
                                    ArtikelEtikett.Globals.Instance.Settings.CompanySQLPassword);
                helper = Adk.AdkUtils.GetSQLHelper(true);
            }
            catch (Exception x)
            {
                // The user sees the error text, and the caller still receives the original
                // exception.
                MessageBox.Show(x.Message, "Try to connect to Sql");
                throw;
            }
        }

        public void Disconnect()
        {
            
        }

        public BookConnection[] GetBookingConnections(string query = bookingQueryIntervall)
        {
            // The ds and adapter fields are replaced on every call, so they hold only the latest
            // result.
            ds = new DataSet("OrderList");
            OleDbCommand cmd = new OleDbCommand(query, helper.Connection);
            adapter = new OleDbDataAdapter(cmd);
            adapter.Fill(ds);

            if (ds.Tables.Count == 0)
            {
                // A missing table or zero rows yields an empty array, never null.
                return new BookConnection[0];
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                return new BookConnection[0];
            }

            List<BookConnection> l = new List<BookConnection>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                try
                {
                    // Null columns become 0, so a row (NULL, 42) gives (0, 42). A row whose values
                    // cannot convert to double is logged and skipped, so the array can be shorter
                    // than the row count.
                    var cnn = new BookConnection(Convert.ToDouble(dr.IsNull(0) ? 0 : dr[0]), Convert.ToDouble(dr.IsNull(1) ? 0 : dr[1]));
                    l.Add(cnn);
                }
                catch (Exception x)
                {
                    logger.Error("Failed to GetBookingConnection", x);
                }
            }
            return l.ToArray();
        }

        public void Dispose()
        {
            // Does nothing when Connect never assigned helper, for example after a failed
            // connection.
            if (helper != null)
            {
                helper.Dispose();
            }
        }
    }
}
