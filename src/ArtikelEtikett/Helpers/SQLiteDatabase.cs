/*
 * Wraps a SQLite connection string and runs one statement per call. Each call uses its own
 * connection, opened and disposed inside the method, so no connection outlives a call. Update and
 * Insert bind values as @p0, @p1 and so on, but table names, column names and where clauses go
 * into the SQL text as given. Methods report failures differently: GetDataTable rethrows with only
 * the message, Update and the clear methods return false, and Delete and Insert show a message box
 * and return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data;
using System.Data.Common;

namespace ArtikelEtikett.Helpers
{
    public class SQLiteDatabase
    {
        private string dbConnection;

        public SQLiteDatabase()
        {
            this.dbConnection = "Data Source=C:\\ProgramData\\DraraLix\\ArtikelEtikett\\ArtikelEtikett.db";
        }

        public SQLiteDatabase(string inputFile)
        {
            this.dbConnection = String.Format("Data Source={0}", inputFile);
        }

        /// <summary>
        /// Joins the pairs as "key=value; ". Example: Data Source=a.db and Version=3 give "Data
        /// Source=a.db; Version=3; ". The Substring length comes from the untrimmed string, which
        /// is one character longer than the trimmed one, so only the trailing space is removed and
        /// the final semicolon stays. An empty dictionary makes the length -1, and Substring
        /// throws.
        /// </summary>
        public SQLiteDatabase(Dictionary<string, string> connectionOpts)
        {
            String str = "";
            foreach (KeyValuePair<string, string> row in connectionOpts)
            {
                str += String.Format("{0}={1}; ", row.Key, row.Value);
            }
            str = str.Trim().Substring(0, str.Length - 1);
            this.dbConnection = str;
        }


        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            try
            {
                using (var cnn = new SQLiteConnection(this.dbConnection))
                {
                    cnn.Open();
                    var mycommand = new SQLiteCommand(cnn);
                    mycommand.CommandText = sql;
                    using (var reader = mycommand.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrows as a plain Exception that carries only the message, so the caller does
                // not receive the original exception type or stack trace.
                throw new Exception(e.Message);
            }
            return dt;
        }

        /// <summary>
        /// Returns the number of rows the statement changed; exceptions propagate to the caller.
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            using (var cnn = new SQLiteConnection(this.dbConnection))
            {
                cnn.Open();

                DbCommand command = new SQLiteCommand(cnn);
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
        }

        private int ExecuteNonQuery(string sql, Dictionary<string, string> parameters)
        {
            using (var cnn = new SQLiteConnection(this.dbConnection))
            {
                cnn.Open();

                SQLiteCommand command = new SQLiteCommand(cnn);
                command.CommandText = sql;
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
                return command.ExecuteNonQuery();
            }
        }

        public string ExecuteScalar(string sql)
        {
            object value;
            using (var cnn = new SQLiteConnection(this.dbConnection))
            {
                cnn.Open();

                DbCommand mycommand = new SQLiteCommand(cnn);
                mycommand.CommandText = sql;
                value = mycommand.ExecuteScalar();
            }
            // The result is null when the query returns no rows, and it becomes an empty string.
            if (value != null)
            {
                return value.ToString();
            }
            return "";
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

        public bool Delete(String tableName, String where)
        {
            Boolean returnCode = true;
            try
            {
                // The where text is inserted as given; an empty string produces invalid SQL, which
                // leads to the message box and a false result.
                this.ExecuteNonQuery(String.Format("delete from {0} where {1};", tableName, where));
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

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
                // Null values are stored as empty strings, not as SQL NULL.
                parameters.Add(name, val.Value ?? "");
            }
            // With empty data both strings are empty and Substring(0, -1) throws here, outside the
            // try, so the exception reaches the caller instead of a false result.
            columns = columns.Substring(0, columns.Length - 1);
            values = values.Substring(0, values.Length - 1);
            try
            {
                this.ExecuteNonQuery(String.Format("insert into {0}({1}) values({2});", tableName, columns, values), parameters);
            }
            catch (Exception fail)
            {
                MessageBox.Show(fail.Message);
                returnCode = false;
            }
            return returnCode;
        }

        public bool ClearDB()
        {
            try
            {
                DataTable tables;
                // Lists every table name in SQLITE_MASTER and deletes all rows from each table,
                // leaving the tables themselves in place.
                tables = this.GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;");
                foreach (DataRow table in tables.Rows)
                {
                    // ClearTable's false result is not checked, so ClearDB still returns true when
                    // a single table cannot be cleared; only a failure to list the tables returns
                    // false.
                    this.ClearTable(table["NAME"].ToString());
                }
                return true; 
            }
            catch
            {
                return false;
            }
        }

        public bool ClearTable(String table)
        {
            try
            {
                this.ExecuteNonQuery(String.Format("delete from {0};", table));
                return true; 
            }
            catch
            {
                return false;
            }
        }
    }
}
