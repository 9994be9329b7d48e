/*
 * Persists the Weibo token, expiry and user ID in the Config table of the local SQLite database
 * and restores them; Save and Restore each open and close their own connection.
 */
using System;
using UnityEngine;
using Game;
using Game.Entity;


namespace Sns.Weibo
{
	public class WeiboContext : SnsContext
	{
		public WeiboContext()
		{
			// do nothing
		}
		
		public override void Save()
		{
			SqliteDatabase db = new SqliteDatabase();
			db.Open(DBManager.DatabasePath);
			try {
				// Only updates rows, so WeiboToken, WeiboExpires and WeiboUID must already exist
				// in Config; Escape doubles single quotes so values stay inside the quoted
				// literal.
				string cmd = @"update Config set Value = '{1}' where Key = '{0}'";
				string sql = string.Format(cmd, "WeiboToken", Escape(Token));
				db.ExecuteNonQuery(sql);
				sql = string.Format(cmd, "WeiboExpires", Escape(ExpiresDate.ToString()));
				db.ExecuteNonQuery(sql);
				sql = string.Format(cmd, "WeiboUID", Escape(UID));
				db.ExecuteNonQuery(sql);
				Debug.Log(string.Format("Save token, expires: '{0}'", ExpiresDate));
			} finally {
				db.Close();				
			}
		}
		
		public override void Restore()
		{
			// 从DB中获取参数
			SqliteDatabase db = new SqliteDatabase();
			db.Open(DBManager.DatabasePath);
			try {
				string cmd = @"select * from Config where Key in ('WeiboToken', 'WeiboExpires', 'WeiboUID')";
				DataTable dt = db.ExecuteQuery(cmd);
				foreach (DataRow dr in dt) {
					string k = (string)dr["Key"];
					string v = (string)dr["Value"];
					if (k == "WeiboToken") {
						Token = v;
						continue;
					} 
					
					if (k == "WeiboExpires") {
						// A value DateTime.TryParse rejects becomes DateTime.MinValue, which
						// Execute treats as expired; a missing WeiboExpires row leaves the field
						// unchanged.
						if (!DateTime.TryParse(v, out ExpiresDate)) {
							ExpiresDate = DateTime.MinValue;
						}
						continue;
					}		
					
					if (k == "WeiboUID") {
						UID = v;
						continue;
					}		
				}
				Debug.Log(string.Format("Restore token, expires: '{0}'", ExpiresDate));
			} finally {
				db.Close();			
			}
		}
		
		private static string Escape(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
