using ArtikelEtikett.Controllers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace ArtikelEtikett.Helpers
{
    /// <summary>
    /// Helper class for the SSCC serial numbers stored in a SQLite database.
    /// </summary>
    public class SSCCHelper
    {
        /// <summary>
        /// SQLite Connection object for accessing the database
        /// </summary>
        private SQLiteConnection connection;

        /// <summary>
        /// File path for the SQLite database, used by Open().
        /// </summary>
        private string path = String.Empty;


        /// <summary>
        /// This is the Transaction object that can start, commit and roll back Transactions
        /// so that multiple inserts/updates are done in one go.
        /// </summary>
        private SQLiteTransaction trans;


        /// <summary>
        /// Creates the helper without an open connection. Set Path and call Open()
        /// before using the database.
        /// </summary>
        public SSCCHelper()
        {            
            connection = null;
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }


        /// <summary>
        /// Opening again without Close() leaves the earlier connection open.
        /// </summary>
        public void Open()
        {
            connection = new SQLiteConnection(string.Format("Data Source={0}",path));
            connection.Open();
        }

        public void Close()
        {
            // After Close the field still refers to the disposed connection, so calls without a
            // new Open() fail.
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
            }
        }



        /// <summary>
        /// This function will get a data table for the given SQL statement
        /// as the return value
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            try
            {
                SQLiteCommand mycommand = new SQLiteCommand(connection);
                mycommand.CommandText = sql;
                var reader = mycommand.ExecuteReader();
                dt.Load(reader);
                reader.Close();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return dt;
        }

        /// <summary>
        /// This function will start an SQL Transaction which is used to batch various SQL insert
        /// statements into journal transactions in order to speed up inserting large volumes of
        /// data all at once.  The CommitTransaction() function needs to be called to cap off the
        /// inserts and complete the overall insert function by writing them to disk.
        /// </summary>
        public void StartTransaction()
        {
            // Only one transaction is tracked; starting another overwrites trans. Commands here do
            // not set Transaction explicitly.
            trans = connection.BeginTransaction();
        }


        /// <summary>
        /// This function will take a started SQL transaction and commit it to the database,
        /// thereby ending the transaction.
        /// </summary>
        public void CommitTransaction()
        {
            // Throws if StartTransaction was never called.
            trans.Commit();
        }



        /// <summary>
        /// This function will execute an SQL statement that does not return anything
        /// </summary>
        /// <param name="sql">This is the SQL statement to execute</param>
        private void ExecuteNonQuery(String sql)
        {
            System.Data.Common.DbCommand command = new SQLiteCommand(connection);

            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        private void ExecuteNonQuery(String sql, Dictionary<String, String> parameters)
        {
            SQLiteCommand command = new SQLiteCommand(connection);

            command.CommandText = sql;
            foreach (KeyValuePair<String, String> parameter in parameters)
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// This function will close out an SQL transaction and return the data back to the previous state
        /// before the transaction was begun.
        /// </summary>
        public void RollBack()
        {
            trans.Rollback();
        }


        /// <summary>
        /// This function will get the next SSCC ID from the database file
        /// </summary>
        /// <returns></returns>
        public long GetNextSSCCId()
        {
            DataTable dt;
            long lastid;
            long startid;
            long stopid;

            dt = GetDataTable("select * from SSCCID");

            // An empty SSCCID table means no number series is defined.
            if (dt.Rows.Count == 0)
                throw new Exception("Ingen data är definerad för löpnrserie");

            lastid = long.Parse(dt.Rows[0]["LastID"].ToString());
            startid = long.Parse(dt.Rows[0]["IDStart"].ToString());
            stopid = long.Parse(dt.Rows[0]["IDStop"].ToString());

            lastid++;
            if (lastid > stopid)
            {
                lastid = startid;
            }
            else
            {
                if (lastid < startid)
                    lastid = startid;
            }


            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("LASTID", lastid.ToString());



            // "1=1" updates every row, although only row 0 was read. An id that could not be
            // saved is not handed out.
            if (!Update("SSCCID", data, "1=1"))
                throw new Exception("Löpnumret kunde inte sparas");

            return lastid;
        }



        public bool Update(String tableName, Dictionary<String, String> data, String where)
        {
            String vals = "";
            Boolean returnCode = true;
            Dictionary<String, String> parameters = new Dictionary<String, String>();
            if (data.Count >= 1)
            {
                foreach (KeyValuePair<String, String> val in data)
                {
                    String name = "@p" + parameters.Count;
                    vals += String.Format(" {0} = {1},", val.Key, name);
                    parameters.Add(name, val.Value.ToString());
                }
                vals = vals.Substring(0, vals.Length - 1);
            }
            try
            {
                this.ExecuteNonQuery(String.Format("update {0} set {1} where {2};", tableName, vals, where), parameters);
            }
            catch
            {
                returnCode = false;
            }
            return returnCode;
        }


        /// <summary>
        /// Unlike SQLiteDatabase.Insert this rethrows with the message instead of showing a
        /// message box, so it never returns false.
        /// </summary>
        public bool Insert(String tableName, Dictionary<String, String> data)
        {
            String columns = "";
            String values = "";
            Boolean returnCode = true;
            Dictionary<String, String> parameters = new Dictionary<String, String>();
            foreach (KeyValuePair<String, String> val in data)
            {
                String name = "@p" + parameters.Count;
                columns += String.Format(" {0},", val.Key);
                values += String.Format(" {0},", name);
                parameters.Add(name, val.Value ?? "");
            }
            columns = columns.Substring(0, columns.Length - 1);
            values = values.Substring(0, values.Length - 1);
            try
            {
                this.ExecuteNonQuery(String.Format("insert into {0}({1}) values({2});", tableName, columns, values), parameters);
            }
            catch (Exception fail)
            {
                throw new Exception(fail.Message);
            }
            return returnCode;
        }
    }
}
