// Stand-in for the SQLite kit's DataTable (Unity asset): the rows of a query.
using System.Collections;
using System.Collections.Generic;

public class DataTable : IEnumerable<DataRow>
{
    public List<DataRow> Rows = new List<DataRow>();

    public DataRow this[int index]
    {
        get { return Rows[index]; }
    }

    public IEnumerator<DataRow> GetEnumerator()
    {
        return Rows.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
