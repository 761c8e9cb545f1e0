using System;
using System.Collections.Generic;
using System.IO;

namespace ArtikelEtikett.Models
{
    /// <summary>
    /// Information that is written on the order's text rows and goes into a column of the order
    /// head. One item per line of OrderInfoOnRows.txt: "kolumnnamn;textprefix", e.g.
    /// "leveransvecka;Lev.vecka:" gives the head column "info_leveransvecka", and the text row
    /// "Lev.vecka: 12" gives it the value "12".
    /// </summary>
    public class OrderHeadInfoTextRowItem
    {
        /// <summary>
        /// Prefix of every order head column filled from text rows (and of delivery_week and
        /// delivery_day_of_week, OrderController.MakeOpen).
        /// </summary>
        public static readonly string ColNamePrefix = "info_";

        private readonly string name;
        private readonly string textprefix;

        public OrderHeadInfoTextRowItem(string name, string textprefix)
        {
            this.name = name;
            this.textprefix = textprefix;
        }

        /// <summary>
        /// Reads the items, one per non-empty line. The file is optional: without it there are
        /// no items, and only the delivery columns are added.
        /// </summary>
        public static OrderHeadInfoTextRowItem[] Load(string path)
        {
            List<OrderHeadInfoTextRowItem> items = new List<OrderHeadInfoTextRowItem>();
            if (!File.Exists(path))
            {
                return items.ToArray();
            }

            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim() == string.Empty)
                {
                    continue;
                }

                string[] parts = line.Split(new char[] { ';' }, 2);
                if (parts.Length < 2)
                {
                    throw new Exception(string.Format("Rad utan ';' i {0}: {1}", path, line));
                }

                items.Add(new OrderHeadInfoTextRowItem(parts[0].Trim(), parts[1].Trim()));
            }

            return items.ToArray();
        }

        public string GetColumnName()
        {
            return ColNamePrefix + name;
        }

        /// <summary>
        /// True when the text row begins with the text prefix; case and leading blanks are ignored.
        /// </summary>
        public bool Matches(string text)
        {
            return text.TrimStart().StartsWith(textprefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The rest of the text row after the text prefix, trimmed.
        /// </summary>
        public string GetValue(string text)
        {
            return text.TrimStart().Substring(textprefix.Length).Trim();
        }
    }
}
