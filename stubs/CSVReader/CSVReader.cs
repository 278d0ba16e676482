// Stands in for Andrew Stellman's CSVReader library (Com.StellmanGreene.CSVReader), which no
// package serves: only the members the add-in calls. Reads comma-separated text (RFC 4180: quoted
// fields, "" for a quote inside one, line breaks inside quotes) into a DataTable.
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Com.StellmanGreene.CSVReader
{
    public class CSVReader
    {
        private readonly string _csv;
        private int _position;

        /// <summary>
        /// A reader of the comma-separated text <paramref name="csvContent"/>.
        /// </summary>
        public CSVReader(string csvContent)
        {
            _csv = csvContent ?? string.Empty;
        }

        /// <summary>
        /// Reads the rest of the text into a table of strings. With <paramref name="headerRow"/>
        /// the first line names the columns; columns without a name (and every column otherwise)
        /// are called "Column1", "Column2", ... Blank lines are skipped.
        /// </summary>
        public DataTable CreateDataTable(bool headerRow)
        {
            DataTable table = new DataTable();
            List<string> line;
            if (headerRow && (line = ReadLine()) != null)
            {
                foreach (string header in line)
                {
                    AddColumn(table, header);
                }
            }
            while ((line = ReadLine()) != null)
            {
                while (table.Columns.Count < line.Count)
                {
                    AddColumn(table, null);
                }
                table.Rows.Add(line.ToArray());
            }
            return table;
        }

        private static void AddColumn(DataTable table, string name)
        {
            if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
            {
                name = "Column" + (table.Columns.Count + 1);
            }
            table.Columns.Add(name, typeof(string));
        }

        /// <summary>
        /// The fields of the next line that is not blank, or null at the end of the text.
        /// </summary>
        private List<string> ReadLine()
        {
            while (_position < _csv.Length)
            {
                List<string> fields = new List<string>();
                StringBuilder field = new StringBuilder();
                bool quoted = false;
                bool blank = true;
                while (_position < _csv.Length)
                {
                    char c = _csv[_position++];
                    if (quoted)
                    {
                        if (c != '"')
                        {
                            field.Append(c);
                        }
                        else if (_position < _csv.Length && _csv[_position] == '"')
                        {
                            field.Append('"');
                            _position++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else if (c == '"')
                    {
                        quoted = true;
                        blank = false;
                    }
                    else if (c == ',')
                    {
                        fields.Add(field.ToString());
                        field.Clear();
                        blank = false;
                    }
                    else if (c == '\r' || c == '\n')
                    {
                        if (c == '\r' && _position < _csv.Length && _csv[_position] == '\n')
                        {
                            _position++;
                        }
                        break;
                    }
                    else
                    {
                        field.Append(c);
                        blank = false;
                    }
                }
                if (!blank)
                {
                    fields.Add(field.ToString());
                    return fields;
                }
            }
            return null;
        }
    }
}
