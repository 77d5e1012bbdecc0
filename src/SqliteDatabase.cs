/*
 * Wraps a read-only Microsoft.Data.Sqlite connection and copies query results into a DataTable,
 * with DBNull turned into null and INTEGER values, which the library returns as long, cast to int.
 * Library SqliteExceptions are rethrown as this program's SqliteException carrying the same
 * message. Open must run before ExecuteQuery, because connection is null before Open and again
 * after Close, and Close allows a later Open.
 */
using System;

/// <summary>
/// A SQLite database file. Queries come back as a DataTable: INTEGER as int, REAL as double,
/// TEXT as string, NULL as null. Every failure is a SqliteException with SQLite's message.
/// </summary>
public class SqliteDatabase
{
    private readonly string pathDB;
    private Microsoft.Data.Sqlite.SqliteConnection connection;

    public SqliteDatabase(string dbPath)
    {
        pathDB = dbPath;
    }

    public void Open()
    {
        try
        {
            // Mode=ReadOnly makes any write statement fail. With Pooling=False, Close really
            // closes the file instead of returning the connection to a pool.
            connection = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + pathDB + ";Mode=ReadOnly;Pooling=False");
            connection.Open();
        }
        catch (Microsoft.Data.Sqlite.SqliteException e)
        {
            throw new SqliteException(e.Message);
        }
    }

    public void Close()
    {
        if (connection != null)
        {
            connection.Close();
            connection = null;
        }
    }

    public DataTable ExecuteQuery(string query)
    {
        DataTable dataTable = new DataTable();
        try
        {
            using (Microsoft.Data.Sqlite.SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = query;
                using (Microsoft.Data.Sqlite.SqliteDataReader reader = command.ExecuteReader())
                {
                    // Columns are added from the reader before any row is read, so a query with no
                    // rows still yields the column names.
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        dataTable.Columns.Add(reader.GetName(i));
                    }
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            object value = reader.GetValue(i);
                            if (value is DBNull)
                            {
                                value = null;
                            }
                            else if (value is long)
                            {
                                // Microsoft.Data.Sqlite hands back INTEGER as long, and the
                                // unboxing to long must come before the narrowing to int.
                                value = (int)(long)value;
                            }
                            values[i] = value;
                        }
                        dataTable.AddRow(values);
                    }
                }
            }
        }
        catch (Microsoft.Data.Sqlite.SqliteException e)
        {
            throw new SqliteException(e.Message);
        }
        return dataTable;
    }
}
