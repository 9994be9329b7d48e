/*
 * Obtains a Weibo access token with the OAuth2 authorization-code flow, run as a coroutine.
 * Execute restores the saved token and succeeds at once while it is unexpired. Otherwise it shows
 * a web view on the authorize URL and, unless the user cancels, takes the code from the redirect
 * URL, posts to oauth2/access_token and reads the JSON reply into the context before saving it.
 * CmdApi is switched to the token endpoint between the two requests.
 */
using System.Collections;
using System.Net.Json;
using UnityEngine;
using Sns.Command;

namespace Sns.Weibo
{
	public class WeiboAuthorizeCmd : AuthorizeCmd
	{
		private WebViewPlugin webView = null;
		
		public WeiboAuthorizeCmd(SnsContext context)
			:base(context, "oauth2/authorize")
		{
			// do nothing
		}
		
		public override void Cancel ()
		{
			if (webView != null) {
				webView.cancel = true;
			}
		}
		
		public override IEnumerator Execute()
		{
			// do nothing
			yield return 0;
			
			WeiboContext ctx = Context as WeiboContext;
			result = AuthResultType.AuthUnknow;
			
			ctx.Restore();
			
			// A stored expiry that cannot be parsed is restored as DateTime.MinValue, so it never
			// passes and a new login starts.
			if (ctx.ExpiresDate > System.DateTime.Now) {
				result = AuthResultType.AuthSuccess;
				success = true;
			} else {
				string uri = null;
				string code = string.Empty;
				uri = CreateAuthUri(ctx);
				Debug.Log("Auth Uri: " + uri);
		
				webView = new WebViewPlugin(uri, ctx.RedirectUri);
				yield return webView;
				// A cancelled web view ends the flow with result still AuthUnknow and success not
				// set.
				if (!webView.cancel) {
					string RedirectUrl = webView.RedirectUrl;
					Debug.Log("RedirectUri: " + RedirectUrl);

					if (GetCodeFromRedirectUrl(RedirectUrl, out code)) {
						CmdApi = "oauth2/access_token";
						uri = CreateGrantUri(ctx, code);

						WWW www = AccessToken(uri);
						yield return www;
						string response = www.text;

						if (!string.IsNullOrEmpty(response) && ParseResponse(ctx, response)) {
							Debug.Log("Expires: " + ctx.ExpiresDate.ToString());
							ctx.Save();
					
							result = AuthResultType.AuthSuccess;
							success = true;
						}
					}
				}
			}
			
			webView = null;
		}
		
		private string CreateAuthUri(WeiboContext ctx)
		{
			string auth_uri = string.Format(@"{0}{1}?client_id={2}&redirect_uri={3}&display=mobile&forcelogin=true", 
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.RedirectUri);
			return auth_uri;
		}
		
		private bool GetCodeFromRedirectUrl(string url, out string code)
		{
			string[] pairs = url.Split(new char[] { '?', '&' });
			foreach (string pair in pairs) {
				if (pair.StartsWith("code", System.StringComparison.OrdinalIgnoreCase)) {
					code = pair.Substring(5);
					return true;
				}
			}
			
			code = null;
			return false;
		}
		
		private string CreateGrantUri(WeiboContext ctx, string code)
		{
			string grant_uri = string.Format(@"{0}{1}?client_id={2}&client_secret={3}&grant_type=authorization_code&redirect_uri={4}&code={5}",
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.AppSecret, ctx.RedirectUri, code);
			return grant_uri;
		}
		
		private WWW AccessToken(string uri)
		{
	        var form = new WWWForm();
	        // A form makes the request a POST; its single field carries nothing the flow reads.
	        form.AddField("EmptyField", 0);

			WWW www = new WWW(uri, form);
			return www;
		}
		
		private bool ParseResponse(WeiboContext ctx, string response)
		{
			bool result = false;
			string token = null;
			double expiresIn = 0.0;
			string uid = null;
			
			// response: {"access_token":"...", "expires_in":..., "uid":"..."}
			JsonTextParser parser = new JsonTextParser();
		    JsonObjectCollection objs = parser.Parse(response) as JsonObjectCollection;
			if (objs != null) {
				JsonObject jEI = objs["expires_in"];
				if (jEI != null) {
					expiresIn = (jEI as JsonNumericValue).Value;
				}
				
				JsonObject jAT = objs["access_token"];
				if (jAT != null) {
					token = (jAT as JsonStringValue).Value;
				}
				// Only the token decides success; a missing expires_in leaves expiresIn at 0, so
				// the expiry equals the parse time, and a missing uid stores null.
				if (!string.IsNullOrEmpty(token)) {
					JsonObject jUID = objs["uid"];
					if (jUID != null) {
						uid = (jUID as JsonStringValue).Value;
					}
					
					ctx.ExpiresDate = System.DateTime.Now.AddSeconds(expiresIn);
					ctx.Token = token;
					ctx.UID = uid;
					result = true;
				}
			}
			
			return result;
		}
	}
}
