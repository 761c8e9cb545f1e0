/*
 * Reads warehouse transactions from a separate SQL Server database, using the connection created
 * from the settings. Each method runs one parameterised query for a document number and returns
 * all matching rows as a DataTable.
 */
using ArtikelEtikett.Models;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace ArtikelEtikett.Controllers
{
	public class LagersystemController
	{

		/// <summary>
		/// Returns the transactions of row type 120 whose identifiering equals idnr; the value is
		/// passed as a parameter, not spliced into the SQL text.
		/// </summary>
		public static DataTable GetManualDeliveryIn(string idnr)
		{
			const string query = "select * from transaktioner where radtyp = 120 and identifiering = @doknr";
			using (SqlConnection myConnection = Globals.Instance.Settings.LagerSystemConnection.CreateConnection())
			{
				try
				{
                    SqlCommand myCommand = new SqlCommand(query, myConnection);
                    SqlParameter parameterId = new SqlParameter();
                    parameterId.ParameterName = "@doknr";
                    parameterId.Value = idnr;
                    myCommand.Parameters.Add(parameterId);
                    SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
                    DataTable result = new DataTable();
                    result.TableName = "ManuellInleverans";
                    myAdapter.Fill(result);
                    return result;
				}
				finally
				{
					myConnection.Close();
				}
			}
		}

		/// <summary>
		/// Returns the transactions of row type 110 for delivery note number idnr, each joined with
		/// its article when one exists. Ahead of all other columns, the query adds NumLabels taken
		/// from the quantity, a constant PrintLabel of 1 and the article description as TXT. Each
		/// row therefore carries a label count equal to its quantity and a PrintLabel of 1.
		/// </summary>
		public static DataTable GetInkFs(string idnr)
        {
            const string query = "select antal as [NumLabels], 1 as PrintLabel, artiklar.Benamning as [TXT], * from transaktioner left join Artiklar on (transaktioner.artnr = artiklar.artnr) where [radtyp] = 110 and [Foljesedelnr] = @doknr";
            using (SqlConnection myConnection = Globals.Instance.Settings.LagerSystemConnection.CreateConnection())
            {
                try
                {
                    SqlCommand myCommand = new SqlCommand(query, myConnection);
                    SqlParameter parameterId = new SqlParameter();
                    parameterId.ParameterName = "@doknr";
                    parameterId.Value = idnr;
                    myCommand.Parameters.Add(parameterId);
                    SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
                    DataTable result = new DataTable();
                    result.TableName = "inkfs";
                    myAdapter.Fill(result);
                    return result;
                }
                finally
                {
                    myConnection.Close();
                }
            }
        }
	}
}
