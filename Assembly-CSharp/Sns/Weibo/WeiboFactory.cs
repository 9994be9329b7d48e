/*
 * Builds Weibo contexts and commands. The app key, secret, redirect URL and URL root are static:
 * the first CreateContext call loads them from Config, and every later context from any instance
 * reuses them. Each Create*Cmd method wraps the given context in the matching Weibo command.
 */
using Sns;
using Sns.Command;
using Game.Entity;
using Game;

namespace Sns.Weibo
{
	public class WeiboFactory : ISnsFactory
	{
		public WeiboFactory()
		{
			// do nothing
		}
		
		/// <summary>
		/// Static, so the Config read happens once per process and later changes to those rows are
		/// not picked up.
		/// </summary>
		private static bool isInit = false;
		private void Init()
		{
			// 从DB中获取参数
			SqliteDatabase db = new SqliteDatabase();
			db.Open(DBManager.DatabasePath);
			try {
				DataTable dt = db.ExecuteQuery("select * from Config");
				foreach (DataRow dr in dt) {
					string k = (string)dr["Key"];
					string v = (string)dr["Value"];
					if (k == "WeiboAppKey") {
						appKey = v;
						continue;
					}
					
					if (k == "WeiboAppSecret") {
						appSecret = v;
						continue;
					}

					if (k == "WeiboRedirectUrl") {
						redirectUrl = v;
						continue;
					}

					if (k == "WeiboUrlRoot") {
						urlRoot = v;
						continue;
					}					
				}			
			} finally {
				db.Close();
			}
		}
		
		private static string appKey = string.Empty;
		private static string appSecret = string.Empty;
		private static string redirectUrl = string.Empty;
		private static string urlRoot = string.Empty;
		
		
		public SnsContext CreateContext()
		{
			// 从DB中获取参数
			if (!isInit) {
				Init();
				// Set only after Init returns, so an exception from Init leaves it false and the
				// next call reads Config again.
				isInit = true;
			}
			
			return new WeiboContext() {
				AppKey = appKey,		
				AppSecret = appSecret,
				UriRoot = urlRoot,
				RedirectUri = redirectUrl,
			};
		}
		
		public AuthorizeCmd CreateAuthorizeCmd(SnsContext context)
		{
			return new WeiboAuthorizeCmd(context);
		}
		
		public UserInfoCmd CreateUserInfoCmd(SnsContext context)
		{
			return new WeiboUserInfoCmd(context);
		}
		
		public UploadCmd CreateUploadCmd(SnsContext context)
		{
			return new WeiboUploadCmd(context);
		}
		
		public UpdateCmd CreateUpdateCmd(SnsContext context)
		{
			return new WeiboUpdateCmd(context);
		}
	}
}
