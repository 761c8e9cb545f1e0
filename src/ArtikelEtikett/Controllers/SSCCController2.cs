/*
 * Works with the package (kolli) rows of an order in the SQL Server logistics database.
 * UpdateOrderItems draws a fresh SSCC id for each package from a local SQLite counter opened
 * through SSCCHelper. It stamps that id and the GS1 company prefix onto the row and writes the
 * rows back. GetKolliItemsForOrder reads the package lines of an order, and UpdateWithInputData
 * writes back edited items-per-pallet counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ArtikelEtikett.Dialogs;
using ArtikelEtikett.Helpers;

namespace ArtikelEtikett.Controllers
{
    public class SSCCController2
    {
        public static void UpdateOrderItems(int orderno)
        {
            // The SQLite helper must be opened before the loop draws ids, and it is closed in the
            // finally block together with the SQL connection.
            var helper = new SSCCHelper();
            helper.Path = Globals.Instance.GetSSCCIDSqliteFile();
            helper.Open();
            DataTable kolliTable = null;
            using (SqlConnection con = Globals.Instance.Settings.LogistikConnection.CreateConnection())
            {
                try
                {
                    con.Open();

                    // hämta alla rader med pallar i för angiven order
                    var command = new SqlCommand("select * from [dbo].[Kollis] where orderno = @orderno", con);
                    var paramOrderNo = new SqlParameter("@orderno", orderno);
                    command.Parameters.Add(paramOrderNo);

                    var adapter = new SqlDataAdapter(command);
                    // SqlCommandBuilder derives the UPDATE statement from the SELECT * schema,
                    // which needs the Kollis table to expose a key column for it to work.
                    var builder = new SqlCommandBuilder(adapter);
                    adapter.UpdateCommand = builder.GetUpdateCommand();
                    kolliTable = new DataTable();
                    kolliTable.TableName = "Kolli";

                    adapter.Fill(kolliTable);
                    foreach (DataRow row in kolliTable.Rows)
                    {
                        // Each id is drawn and committed in its own SQLite transaction before the
                        // SQL Server rows are saved. Ids already handed out therefore stay
                        // consumed even if adapter.Update later fails.
                        helper.StartTransaction();
                        var kolliId = helper.GetNextSSCCId();
                        helper.CommitTransaction();
                        row["CompanyPrefix"] = Globals.Instance.Settings.GS1CompanyPrefix;
                        row["KolliIdentification"] = kolliId;
                    }

                    // The changed rows are written back in one Update call, after every row in the
                    // order has received an id.
                    adapter.Update(kolliTable);
                }
                finally
                {
                    con.Close();
                    helper.Close();
                }
            }
        }

        /// <summary>
        /// Returns a DataTable, typed as object, holding one row per KolliItems line joined to its
        /// Kollis row for the order. On any exception the error is logged and the table is returned
        /// empty or partly filled instead of throwing.
        /// </summary>
        public static object GetKolliItemsForOrder(int orderno)
        {
            DataTable kolliTable = new DataTable();
            using (SqlConnection con = Globals.Instance.Settings.LogistikConnection.CreateConnection())
            {
                try
                {
                    con.Open();

                    var command = new SqlCommand("select [Kollis].[KolliNo], [KolliItems].[ARTNR], [KolliItems].[Quantity], [KolliItems].[BatchNo],[KolliItems].[ItemsPerPallet],[KolliItems].[Id] as KolliItemId, [Kollis].[Id] as KolliId from [dbo].[Kollis] inner join [dbo].[KolliItems] on [dbo].[Kollis].[Id] = [dbo].[KolliItems].[KolliId] where [dbo].[Kollis].[orderno] = @orderno", con);
                    var paramOrderNo = new SqlParameter("@orderno", orderno);
                    command.Parameters.Add(paramOrderNo);
                    var adapter = new SqlDataAdapter(command);
                    kolliTable.TableName = "Kolli";
                    adapter.Fill(kolliTable);
                    return kolliTable;
                }
                catch(Exception ex)
                {
                    LogController.Instance.ItemError(ex.Message, ex);
                }
                finally
                {
                    con.Close();
                }
            }
            return kolliTable;
        }

        internal static void UpdateWithInputData(List<SSCCQuantityClass> inputs)
        {
            using (SqlConnection con = Globals.Instance.Settings.LogistikConnection.CreateConnection())
            {
                try
                {
                    con.Open();
                    // Each input runs its own UPDATE on the shared open connection with no
                    // surrounding transaction. A failure midway leaves the earlier rows already
                    // updated.
                    foreach (var cl in inputs)
                    {
                        using (SqlCommand command = new SqlCommand("update kolliitems set ItemsPerPallet = @p1 where orderno=@orderno and kolliitems.id = @KolliItemId", con))
                        {
                            command.Parameters.Add(new SqlParameter("@p1", cl.QtyPerPallet));
                            command.Parameters.Add(new SqlParameter("@orderno", cl.OrderNo));
                            command.Parameters.Add(new SqlParameter("@KolliItemId", cl.KolliItemId));
                            command.ExecuteNonQuery();
                        }
                    }
                }
                finally
                {
                    con.Close();
                }
            }
        }
    }
}
