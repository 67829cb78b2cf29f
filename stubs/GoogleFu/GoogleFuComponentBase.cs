// Stand-in for GoogleFu's GoogleFuComponentBase (GoogleFu library), plus the import step: the rows that GoogleFu
// imported from sheets into the scene are read, when a table component awakes, from Resources/GoogleFu/<ClassName>.csv.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GoogleFu
{
    public abstract class GoogleFuComponentBase : MonoBehaviour
    {
        public abstract void AddRowGeneric(List<string> input);

        public abstract void Clear();

        protected virtual void Awake()
        {
            Import();
        }

        /// <summary>
        /// The import step (a scene builder also runs it, to copy rows into another component's serialized list as
        /// the editor did). The file's first row is the header; in each later row the first cell is the row id and
        /// the rest are the cells in column order. Without a file the rows are left as they are.
        /// </summary>
        public void Import()
        {
            TextAsset file = Resources.Load("GoogleFu/" + GetType().Name, typeof(TextAsset)) as TextAsset;
            if (file == null)
            {
                return;
            }
            Clear();
            List<List<string>> records = ParseCsv(file.text);
            for (int i = 1; i < records.Count; i++)
            {
                AddRowGeneric(records[i].GetRange(1, records[i].Count - 1));
            }
        }

        /// <summary>RFC 4180: quoted cells may hold commas, doubled quotes and line breaks; blank lines are skipped.</summary>
        public static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> records = new List<List<string>>();
            List<string> record = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            bool lineHasContent = false;
            int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
            for (int i = start; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                    continue;
                }
                if (c == '"')
                {
                    quoted = true;
                    lineHasContent = true;
                }
                else if (c == ',')
                {
                    record.Add(cell.ToString());
                    cell.Length = 0;
                    lineHasContent = true;
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (lineHasContent || cell.Length > 0)
                    {
                        record.Add(cell.ToString());
                        records.Add(record);
                    }
                    record = new List<string>();
                    cell.Length = 0;
                    lineHasContent = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            if (lineHasContent || cell.Length > 0)
            {
                record.Add(cell.ToString());
                records.Add(record);
            }
            return records;
        }
    }
}
