/*
 * Sets IsFirstRun from the FirstRun entry in the Config table and then marks it as seen, so only
 * the first launch reports true.
 */
using UnityEngine;
using Game.Entity;

public class StoryCheckFirst : MonoBehaviour {

    public bool IsFirstRun = false;

	// Use this for initialization
	void Start () {
        IsFirstRun = false;
        SqliteDatabase database = new SqliteDatabase();
        string path = DBManager.DatabasePath;
        database.Open(path);
        try
        {
            string sql = "select * from Config where Key = 'FirstRun';";
            DataTable dt = database.ExecuteQuery(sql);
            if (dt.Rows.Count > 0) {
                string val = (string)dt[0]["Value"];
                // Any value other than exactly "NO" counts as a first run, including the same word
                // in a different case.
                if (string.Compare(val, "NO") != 0) {
                    IsFirstRun = true;
                    database.ExecuteNonQuery("update Config set value = 'NO' where Key = 'FirstRun'");
                }
            }
            else {
                IsFirstRun = true;
                // No entry at all also means a first run, and the entry is created with the value
                // "NO".
                database.ExecuteNonQuery("insert into Config(Key, Value) values('FirstRun', 'NO')");
            }
        }
        finally {
            database.Close();
        }
	}
}
