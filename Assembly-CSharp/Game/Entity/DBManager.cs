using System.IO;
using UnityEngine;

namespace Game.Entity
{
    /// <summary>
    /// Locates the game's database; on first use it is built from the schema and seed file in
    /// StreamingAssets.
    /// </summary>
    public static class DBManager
    {
        public static string DatabasePath
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "Game.db");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    SqliteDatabase db = new SqliteDatabase();
                    db.Open(path);
                    try
                    {
                        db.ExecuteNonQuery(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Game.sql")));
                    }
                    finally
                    {
                        db.Close();
                    }
                }
                return path;
            }
        }
    }
}
