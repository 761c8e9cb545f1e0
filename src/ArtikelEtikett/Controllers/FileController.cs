/*
 * Writes a sequence of objects to a delimited text file by reflection, using
 * Globals.Instance.Settings.FileSeparator as the delimiter. Each of the three methods does this
 * for its own item type. A header row holds the property names of the first item's runtime type.
 * One row follows per item, listing those properties' values in the same order. A null collection
 * throws, an empty one returns without touching the file, and otherwise the target file is
 * overwritten in one write.
 */
using ArtikelEtikett.Helpers;
using ArtikelEtikett.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static ArtikelEtikett.Controllers.RalriviaController;

namespace ArtikelEtikett.Controllers
{
    public class FileController
    {
        internal static void FlattenByReflection(string filename, IEnumerable<FSRowData> items)
        {
            // A null collection is a caller error, but an empty one is allowed: it returns early,
            // so no header-only file is created and any existing file stays as it is.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (items.Count() == 0)
                return;
            StringBuilder sb = new StringBuilder();
            // The column set comes from the first item's runtime type, and every later item is
            // read with these same PropertyInfo objects, so the header and all rows share one
            // column order.
            var props = items.First().GetType().GetProperties();
            sb.AppendLine(string.Join(Globals.Instance.Settings.FileSeparator, props.Select(w => w.Name)));

            foreach (var item in items)
            {
                List<string> values = new List<string>();
                foreach (var prop in props)
                {

                    var value = prop.GetValue(item, null);
                    // A null property value becomes an empty field, so each row keeps as many
                    // fields as the header; for example, with properties A, B and C and B null,
                    // the row reads "a;;c" when the separator is ";".
                    if (value == null)
                    {
                        values.Add("");
                        continue;
                    }
                    values.Add(value.ToString());
                }
                sb.AppendLine(string.Join(Globals.Instance.Settings.FileSeparator, values));
            }

            // WriteAllText replaces any existing file content in one step.
            System.IO.File.WriteAllText(filename, sb.ToString());

        }

        internal static void Createfile(string filename, IEnumerable<KolliModel> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (items.Count() == 0)
                return;
            StringBuilder sb = new StringBuilder();
            // The same header-then-rows scheme as FlattenByReflection, here for KolliModel items.
            var props = items.First().GetType().GetProperties();
            sb.AppendLine(string.Join(Globals.Instance.Settings.FileSeparator, props.Select(w => w.Name) ));
            
            foreach (var item in items)
            {
                List<string> values = new List<string>();
                foreach (var prop in props)
                {

                    var value = prop.GetValue(item, null);
                    if (value == null)
                    {
                        values.Add("");
                        continue;
                    }
                    values.Add(value.ToString());
                }
                sb.AppendLine(string.Join(Globals.Instance.Settings.FileSeparator,values));
            }

            File.WriteAllText(filename, sb.ToString());
        }

        internal static void Createfile_DormeRo(string filename, IEnumerable<DormeRo_OrderRowModel> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (items.Count() == 0)
                return;
            StringBuilder sb = new StringBuilder();
            // The same scheme again, here for DormeRo_OrderRowModel items.
            var props = items.First().GetType().GetProperties();

            sb.AppendLine(string.Join(Globals.Instance.Settings.FileSeparator, props.Select(w => w.Name)));

            foreach (var item in items)
            {
                List<string> values = new List<string>();
                foreach (var prop in props)
                {

                    var value = prop.GetValue(item, null);
                    if (value == null)
                    {
                        values.Add("");
                        continue;
                    }
                    values.Add(value.ToString());
                }
                sb.AppendLine(string.Join(Globals.Instance.Settings.FileSeparator, values));
            }
            File.WriteAllText(filename, sb.ToString());

        }
    }
}
