/*
 * A small in-memory table. DataTable keeps an ordered list of column names and a list of DataRow
 * dictionaries keyed by those names, and AddRow matches values to columns by position.
 */
using System.Collections.Generic;
using System;
public class DataRow : Dictionary<string, object>
{
    /// <summary>
    /// Unlike the base Dictionary indexer, reading a missing column returns null instead of
    /// throwing, and writing a missing column adds it.
    /// </summary>
    public new object this[string column]
    {
        get
        {
            if (ContainsKey(column))
            {
                return base[column];
            }
            return null;
        }
        set
        {
            if (ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                Add(column, value);
            }
        }
    }
}

public class DataTable
{
    public List<string> Columns
    {
        get;
        set;
    }

    public List<DataRow> Rows
    {
        get;
        set;
    }

    public DataRow this[int row] => Rows[row];

    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    public void AddRow(object[] values)
    {
        // A table with two columns needs exactly two values. Any other count throws before a row
        // is built, so no partial row is added.
        if (values.Length != Columns.Count)
        {
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }
        DataRow dataRow = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            // If Columns holds the same name twice, the later value overwrites the earlier one in
            // the row.
            dataRow[Columns[i]] = values[i];
        }
        Rows.Add(dataRow);
    }
}
