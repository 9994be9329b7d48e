/*
 * Persists the TX token, expiry and user ID as rows of the Config table in the local SQLite
 * database and reads them back; each call opens and closes its own connection.
 */
using System;
using UnityEngine;
using Sns;
using Game;
using Game.Entity;

namespace Sns.TX
{
	/// <summary>
	/// 腾讯分享上下文，用做临时上下文传递以及作缓存作用(如Token)
	/// </summary>
	public class TXContext : SnsContext
	{
		public TXContext()
		{
			// do nothing
		}
		
		public override void Save()
		{
			SqliteDatabase db = new SqliteDatabase();
			db.Open(DBManager.DatabasePath);
			try {
				// Only updates existing rows, so the TXToken, TXExpires and TXUID keys must
				// already be in Config or nothing is written; values pass through Escape first.
				string cmd = @"update Config set Value = '{1}' where Key = '{0}'";
				string sql = string.Format(cmd, "TXToken", Escape(Token));
				db.ExecuteNonQuery(sql);
				// The expiry is stored as DateTime.ToString text and read back with
				// DateTime.TryParse in Restore, both using the current culture.
				sql = string.Format(cmd, "TXExpires", Escape(ExpiresDate.ToString()));
				db.ExecuteNonQuery(sql);
				sql = string.Format(cmd, "TXUID", Escape(UID));
				db.ExecuteNonQuery(sql);
				Debug.Log(string.Format("Save token, expires: '{0}'", ExpiresDate));
			} finally {
				db.Close();				
			}
		}
		
		public override void Restore()
		{
			SqliteDatabase db = new SqliteDatabase();
			db.Open(DBManager.DatabasePath);
			try {
				string cmd = @"select * from Config where Key in ('TXToken', 'TXExpires', 'TXUID')";
				DataTable dt = db.ExecuteQuery(cmd);
				foreach (DataRow dr in dt) {
					string k = (string)dr["Key"];
					string v = (string)dr["Value"];
					if (k == "TXToken") {
						Token = v;
						continue;
					} 
					
					if (k == "TXExpires") {
						if (!DateTime.TryParse(v, out ExpiresDate)) {
							ExpiresDate = DateTime.MinValue;
						}
						continue;
					}		
					
					if (k == "TXUID") {
						UID = v;
						continue;
					}
				}
				Debug.Log(string.Format("Restore token, expires: '{0}'", ExpiresDate));
			} finally {
				db.Close();			
			}
		}
		
		/// <summary>
		/// Doubles each single quote so the value fits inside the quoted SQL literal, e.g. it's
		/// becomes it''s; null stays null.
		/// </summary>
		private static string Escape(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
