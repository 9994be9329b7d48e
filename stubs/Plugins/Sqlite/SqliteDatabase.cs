// Stand-in for the SQLite kit's SqliteDatabase (Unity asset), over Microsoft.Data.Sqlite.
using System;
using Microsoft.Data.Sqlite;

public class SqliteDatabase
{
    private SqliteConnection connection;

    public void Open(string path)
    {
        // Not pooled, so Close really closes the file.
        connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        connection.Open();
    }

    public void Close()
    {
        connection.Close();
    }

    public DataTable ExecuteQuery(string sql)
    {
        DataTable table = new DataTable();
        using (SqliteCommand cmd = new SqliteCommand(sql, connection))
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                DataRow row = new DataRow();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    object v = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    if (v is long l && l >= int.MinValue && l <= int.MaxValue)
                    {
                        v = (int)l;
                    }
                    row[reader.GetName(i)] = v;
                }
                table.Rows.Add(row);
            }
        }
        return table;
    }

    /// <summary>
    /// Runs every statement in sql; args are bound to @p0, @p1...
    /// </summary>
    public void ExecuteNonQuery(string sql, params object[] args)
    {
        using (SqliteCommand cmd = new SqliteCommand(sql, connection))
        {
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            cmd.ExecuteNonQuery();
        }
    }
}
