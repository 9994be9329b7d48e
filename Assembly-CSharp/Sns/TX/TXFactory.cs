/*
 * Builds TX contexts and commands. The constructor reads the app key, secret, redirect URL and URL
 * root once from the Config table into instance fields, and every context created afterwards is
 * seeded with those four values. Each Create*Cmd method wraps the context it is given in the
 * matching TX command.
 */
using Sns;
using Sns.Command;
using Game;
using Game.Entity;

namespace Sns.TX
{
	public class TXFactory : ISnsFactory
	{
		/// <summary>
		/// Stay empty strings when the matching Config key is absent.
		/// </summary>
		private string appKey = string.Empty;
		private string appSecret = string.Empty;
		private string redirectUrl = string.Empty;
		private string urlRoot = string.Empty;
		
		public TXFactory()
		{
			Init();
		}
		
		private void Init()
		{
			// 从DB中获取参数
			SqliteDatabase db = new SqliteDatabase();
			db.Open(DBManager.DatabasePath);
			try {
				// Scans every Config row and keeps only the four keys it knows; if a key appears
				// twice, the later row wins.
				DataTable dt = db.ExecuteQuery("select * from Config");
				foreach (DataRow dr in dt) {
					string k = (string)dr["Key"];
					string v = (string)dr["Value"];
					if (k == "TXAppKey") {
						appKey = v;
						continue;
					}
					
					if (k == "TXAppSecret") {
						appSecret = v;
						continue;
					}

					if (k == "TXRedirectUrl") {
						redirectUrl = v;
						continue;
					}

					if (k == "TXUrlRoot") {
						urlRoot = v;
						continue;
					}					
				}			
			} finally {
				db.Close();
			}
		}
		
		public SnsContext CreateContext()
		{
			return new TXContext() {
				AppKey = appKey,		
				AppSecret = appSecret,
				UriRoot = urlRoot,
				RedirectUri = redirectUrl,
			};
		}
		
		public AuthorizeCmd CreateAuthorizeCmd(SnsContext context)
		{
			return new TXAuthorizeCmd(context);
		}
		
		public UserInfoCmd CreateUserInfoCmd(SnsContext context)
		{
			return new TXUserInfoCmd(context);
		}
		
		public UploadCmd CreateUploadCmd(SnsContext context)
		{
			return new TXUploadCmd(context);
		}
		
		public UpdateCmd CreateUpdateCmd(SnsContext context)
		{
			return new TXUpdateCmd(context);
		}
	}
}
