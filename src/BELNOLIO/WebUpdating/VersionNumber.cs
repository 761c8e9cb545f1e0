namespace BELNOLIO.WebUpdating
{
    /// <summary>
    /// Ett objekt som innehåller en versionsnumreing
    /// </summary>
    public class VersionNumber
    {
        /// <summary>
        /// Huvudversion
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Lägre versionsrad än Main
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Releseversion
        /// </summary>
        public int Release { get; set; }

        /// <summary>
        /// Buildversion
        /// </summary>
        public int Build { get; set; }
    }
}
