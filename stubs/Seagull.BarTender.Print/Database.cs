// Stand-in for BarTender's .NET SDK (Seagull.BarTender.Print.Database): a template's database
// connections, here only the text file database ArtikelEtikett points at its label data file.
using System.Collections.Generic;

namespace Seagull.BarTender.Print.Database
{
    public abstract class DatabaseConnection
    {
        private readonly string name;

        protected DatabaseConnection(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    public class TextFile : DatabaseConnection
    {
        public TextFile(string name) : base(name)
        {
            FieldDelimiter = ",";
        }

        public string FileName { get; set; }

        public string FieldDelimiter { get; set; }

        public bool UseFieldNamesFromFirstRecord { get; set; }
    }

    public class DatabaseConnections
    {
        private readonly List<DatabaseConnection> connections = new List<DatabaseConnection>();

        internal DatabaseConnections(params DatabaseConnection[] connections)
        {
            this.connections.AddRange(connections);
        }

        public DatabaseConnection this[int index]
        {
            get { return connections[index]; }
        }

        /// <summary>
        /// Replaces the connection with the same name.
        /// </summary>
        public void SetDatabaseConnection(DatabaseConnection databaseConnection)
        {
            int index = connections.FindIndex(c => c.Name == databaseConnection.Name);
            connections[index] = databaseConnection;
        }
    }
}
