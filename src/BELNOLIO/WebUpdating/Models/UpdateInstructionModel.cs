/*
 * Holds the unpacker's file lists: placeholder-relative paths that must never replace an existing
 * file, and paths to back up. Both start as empty lists. SpreadUnPackedFiles looks up
 * NeverOverwrites entries with every backslash doubled, so entries must be stored in that form.
 */
namespace BELNOLIO.WebUpdating.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Instruktioner till uppackaren om hur den ska skriva och läsa uppdateringar till lokal katalog
    /// </summary>
    public class UpdateInstructionModel
    {
        /// <summary>
        /// Filer som inte får överskrivas om en version med samma namn finns sedan innan
        /// </summary>
        public List<string> NeverOverwrites { get => this.neverOverWrites; set => this.neverOverWrites = value; }
        private List<string> neverOverWrites = new List<string>();

        /// <summary>
        /// Filer som ska säkerhetskopieras som standard
        /// </summary>
        public List<string> AlwaysBackup { get => alwaysbackup; set => alwaysbackup = value; }
        private List<String> alwaysbackup = new List<String>();

    }
}
