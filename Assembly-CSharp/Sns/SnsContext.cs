/*
 * Carries the app credentials, endpoint root and the token, user ID and expiry that commands
 * share; subclasses persist these through Save and Restore.
 */
using System;

namespace Sns
{
	/// <summary>
	/// 用作临时上下文传递的参数
	/// </summary>
	public abstract class SnsContext
	{
		public string AppKey = null;
		public string AppSecret = null;
		public string UriRoot = null;
		public string RedirectUri = null;
		public string Token = null;
		public string UID = null;
		public DateTime ExpiresDate = DateTime.MinValue;
		
		public abstract void Save();
		public abstract void Restore();
	}
}
