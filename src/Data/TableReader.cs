/*
 * Parses a UTF-8 text blob into named tables of string rows, then turns a table into typed rows
 * that can be looked up by id or by key. DataReader.Read splits the text into a dictionary keyed
 * by the bracketed section name. A TableReader keeps that dictionary and builds a Table<T> the
 * first time GetTable<T> is called, taking the section whose name equals the type's simple name.
 * LoadTable must run before GetTable, and it drops every table built so far. Table<T> matches each
 * header column to a public field of the same name and converts the cell to that field's type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Data
{
    /// <summary>
    /// Reads tableData.bin: UTF-8 text, each table opened by a line "[Name]", then a header line of
    /// tab-separated column names, then one tab-separated row a line. The first column is the id,
    /// the second the unique key.
    /// </summary>
    public class DataReader
    {
        public Dictionary<string, List<string[]>> Read(byte[] data)
        {
            var tables = new Dictionary<string, List<string[]>>();
            List<string[]> current = null;
            foreach (string raw in Encoding.UTF8.GetString(data).Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                // The \r trim lets files with CRLF line endings parse the same as LF files; blank
                // lines and lines starting with # are skipped.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new List<string[]>();
                    // A repeated section name replaces the earlier table, and lines before the
                    // first section are dropped because current is still null.
                    tables[line.Substring(1, line.Length - 2)] = current;
                }
                else if (current != null)
                {
                    current.Add(line.Split('\t'));
                }
            }
            return tables;
        }
    }

    public class Table<T>
    {
        private readonly List<T> rows = new List<T>();
        private readonly Dictionary<int, T> byId = new Dictionary<int, T>();
        private readonly Dictionary<string, T> byKey = new Dictionary<string, T>();

        public Table(List<string[]> lines)
        {
            // A section with no lines at all throws here, since there is no header row to read.
            string[] header = lines[0];
            for (int i = 1; i < lines.Count; i++)
            {
                T row = Activator.CreateInstance<T>();
                // A row shorter than the header leaves the remaining fields at their defaults, and
                // cells beyond the header are ignored.
                for (int c = 0; c < header.Length && c < lines[i].Length; c++)
                {
                    FieldInfo field = typeof(T).GetField(header[c]);
                    if (field != null)
                    {
                        // Convert.ChangeType throws FormatException on a cell that does not parse,
                        // e.g. "abc" for an int field.
                        field.SetValue(row, Convert.ChangeType(lines[i][c], field.FieldType));
                    }
                }
                rows.Add(row);
                // Id and key always come from columns 0 and 1, whatever the header says; a
                // duplicate replaces the earlier lookup entry while both rows stay in rows, and a
                // row with fewer than two cells throws.
                byId[int.Parse(lines[i][0])] = row;
                byKey[lines[i][1]] = row;
            }
        }

        public T RowByID(int id)
        {
            T row;
            // A missing id gives default(T), which is null for a class such as RandomName.
            byId.TryGetValue(id, out row);
            return row;
        }

        public T RowByUniqueKey(string key)
        {
            T row;
            byKey.TryGetValue(key, out row);
            return row;
        }

        /// <summary>
        /// Visits the rows in file order; the visitor returns true to stop.
        /// </summary>
        public void ForEach(Func<object, bool> visitor)
        {
            foreach (T row in rows)
            {
                if (visitor(row))
                {
                    return;
                }
            }
        }
    }

    public class TableReader
    {
        public static readonly TableReader Ins = new TableReader();

        private Dictionary<string, List<string[]>> data = new Dictionary<string, List<string[]>>();
        private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

        public void LoadTable(byte[] bytes, DataReader reader)
        {
            data = reader.Read(bytes);
            tables.Clear();
        }

        public Table<T> GetTable<T>()
        {
            object table;
            if (!tables.TryGetValue(typeof(T), out table))
            {
                // Throws KeyNotFoundException when no section is named after the type, and nothing
                // is cached in that case.
                table = new Table<T>(data[typeof(T).Name]);
                tables[typeof(T)] = table;
            }
            return (Table<T>)table;
        }
    }
}
