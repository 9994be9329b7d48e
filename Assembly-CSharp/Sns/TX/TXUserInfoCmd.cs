/*
 * Fetches the signed-in user's profile from api/user/info with a GET request run as a coroutine
 * and keeps only the name in a UserInfo. The query string carries the app key, token and open ID
 * from the context, so authorization must have filled them first.
 */
using System.Collections;
using System.Net.Json;
using UnityEngine;
using Sns.Command;

namespace Sns.TX
{
	public class TXUserInfoCmd : UserInfoCmd
	{
		public TXUserInfoCmd(SnsContext context)
			:base(context, "api/user/info")
		{
			// do nothing
		}
		
		public override void Cancel ()
		{
			// do nothing
		}
		
		/// <summary>
		/// Success is set only when the request had no error; result is null when the reply has no
		/// data.name.
		/// </summary>
		public override IEnumerator Execute ()
		{
			// do nothing
			yield return 0;
			
			TXContext ctx = Context as TXContext;
			
			string uri = CreateUserInfoUri(ctx);
			WWW request = CreateGetUserInfo(uri);
			yield return request;
			
			// The body is parsed whatever the error state, so result and success are set
			// independently of each other.
			string response = request.text;
			var info = ParseResponse(response);
			
			success = string.IsNullOrEmpty(request.error);
			result = info;
		}
		
		private string CreateUserInfoUri(TXContext ctx)
		{
			string uri = string.Format(
				@"{0}{1}?oauth_consumer_key={2}&access_token={3}&openid={4}&oauth_version={5}",
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.Token, ctx.UID, "2.a");
			uri += string.Format("&format={0}", "json");
			return uri;
		}
		
		private WWW CreateGetUserInfo(string uri)
		{
			WWW www = new WWW(uri);
			return www;	
		}
		
		private UserInfo ParseResponse(string response)
		{
			UserInfo result = null;
			UserInfo info = new UserInfo();
			
			// response: {"data":{"face":"...", "name":"..."}}
			JsonTextParser parser = new JsonTextParser();
		    JsonObjectCollection objs = parser.Parse(response) as JsonObjectCollection;
			// Each level is checked so a reply without data or name yields null rather than a
			// half-filled UserInfo; {"data":{"name":"bob"}} gives Name bob.
			if (objs != null) {
				JsonObjectCollection data = objs["data"] as JsonObjectCollection;
				if (data != null) {
					JsonObject jname = data["name"];						
					if (jname != null) {
						info.Name = (jname as JsonStringValue).Value;
						result = info;
					}
				}
			}

			return result;
		}
	}
}
