/*
 * Loads one table per T on first access and keeps it for later calls. Rows are listed in file
 * order and indexed by the first column's integer value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Shark
{
    /// <summary>
    /// One table's rows, loaded on first use from Tables/&lt;T's name less "Tab_"&gt;.txt: tab-separated,
    /// the first line names the members, the first column is the id, and a List&lt;int&gt; member's
    /// values are comma-separated.
    /// </summary>
    public class DataInstance<T> where T : class, new()
    {
        private static DataInstance<T> s_instance;

        public static DataInstance<T> Instance
        {
            get { return s_instance ??= new DataInstance<T>(); }
        }

        public readonly List<T> ListData = new List<T>();
        private readonly Dictionary<int, T> m_dataById = new Dictionary<int, T>();

        private DataInstance()
        {
            // Dropping four characters removes "Tab_", so Tab_RMB reads Tables/RMB.txt; a missing
            // file throws.
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Tables", typeof(T).Name.Substring(4) + ".txt"));
            // A header name with no matching field gives null here and then fails at SetValue.
            FieldInfo[] fields = lines[0].Split('\t').Select(name => typeof(T).GetField(name)).ToArray();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                    continue;
                string[] cells = lines[i].Split('\t');
                T row = new T();
                // A row with fewer cells than the header throws IndexOutOfRangeException.
                for (int j = 0; j < fields.Length; j++)
                {
                    fields[j].SetValue(row, Parse(fields[j].FieldType, cells[j]));
                }
                ListData.Add(row);
                // With duplicate ids, the later row wins the lookup, but both stay in ListData.
                m_dataById[int.Parse(cells[0])] = row;
            }
        }

        private static object Parse(Type type, string cell)
        {
            if (type == typeof(int))
                return int.Parse(cell);
            if (type == typeof(List<int>))
                return cell.Split(',').Select(int.Parse).ToList();
            return cell;
        }

        public T GetDataById(int id)
        {
            T row;
            return m_dataById.TryGetValue(id, out row) ? row : null;
        }
    }
}
