/*
 * Obtains an access token through an OAuth2 authorization-code flow run as a coroutine. Execute
 * first restores the stored token and succeeds at once if its expiry is still in the future.
 * Otherwise it opens a web view on the authorize URL, takes code and openid from the redirect URL,
 * posts to the access_token endpoint and parses the form-encoded reply into the context, which is
 * then saved. CmdApi is switched between the two requests, so the URL builders depend on that
 * order.
 */
using System.Collections;
using System.Net.Json;
using UnityEngine;
using Game.Entity;
using Sns.Command;

namespace Sns.TX
{
	public class TXAuthorizeCmd : AuthorizeCmd
	{
		private WebViewPlugin webView = null;
		
		public TXAuthorizeCmd(SnsContext context)
			:base(context, "cgi-bin/oauth2/authorize")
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
			
			TXContext ctx = Context as TXContext;
			
			// Stays AuthUnknow unless one of the success paths below sets it.
			result = AuthResultType.AuthUnknow;
			
			ctx.Restore();
			
			// A stored expiry that cannot be parsed is restored as DateTime.MinValue, which never
			// passes this test and forces a fresh login.
			if (ctx.ExpiresDate > System.DateTime.Now) {
				result = AuthResultType.AuthSuccess;
				success = true;
			} else {
				string uri = null;
				string code = string.Empty;
				string openID = string.Empty;
				uri = CreateAuthUri(ctx);
				Debug.Log("Auth Uri: " + uri);
		
				webView = new WebViewPlugin(uri, ctx.RedirectUri);
				yield return webView;
				
				string RedirectUrl = webView.RedirectUrl;
				Debug.Log("RedirectUri: " + RedirectUrl);

				if (GetCodeFromRedirectUrl(RedirectUrl, out code, out openID)) {
					// Must change before CreateGrantUri, which reads CmdApi as the path, so the
					// second request targets the token endpoint instead of the authorize page.
					CmdApi = "cgi-bin/oauth2/access_token";
					uri = CreateGrantUri(ctx, code);
					Debug.Log("Open ID: " + openID);
					ctx.UID = openID;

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
			
			webView = null;
		}
		
		private string CreateAuthUri(TXContext ctx)
		{
			string auth_uri = string.Format(@"{0}{1}?client_id={2}&redirect_uri={3}&response_type=code&wap=2", 
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.RedirectUri);
			return auth_uri;
		}
		
		private bool GetCodeFromRedirectUrl(string url, out string code, out string openID)
		{
			code = null;
			openID = null;
			
			int matched = 0;
			string[] pairs = url.Split(new char[] { '?', '&' });
			foreach (string pair in pairs) {
				if (pair.StartsWith("code", System.StringComparison.OrdinalIgnoreCase)) {
					code = pair.Substring(5);
					matched++;
					continue;
				}
				
				if (pair.StartsWith("openid", System.StringComparison.OrdinalIgnoreCase)) {
					openID = pair.Substring(7);
					matched++;
					continue;
				}
			}
			
			// matched counts prefix hits, so two are required; a redirect carrying only a code
			// returns false.
			if (matched == 2) {
				return true;
			}
			
			return false;
		}
		
		private string CreateGrantUri(TXContext ctx, string code)
		{
			string grant_uri = string.Format(@"{0}{1}?client_id={2}&client_secret={3}&grant_type=authorization_code&redirect_uri={4}&code={5}",
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.AppSecret, ctx.RedirectUri, code);
			return grant_uri;
		}
		
		private WWW AccessToken(string uri)
		{
			var form = new WWWForm();
			// Attaching a form makes the request a POST; the field itself carries nothing the flow
			// reads.
			form.AddField("EmptyField", 0);
			
			WWW www = new WWW(uri, form);
			return www;
		}
		
		private bool ParseResponse(TXContext ctx, string response)
		{
			bool result = false;
			string token = null;
			double expiresIn = 0.0;
			string refreshToken = null;
			bool parsed = false;
			
			// For "access_token=T&expires_in=3600&refresh_token=R" this yields token T, expiresIn
			// 3600 and refreshToken R; the offsets 13, 11 and 14 are the lengths of the matched
			// prefixes.
			var pairs = response.Split(new char[]{'&'}, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (var pair in pairs) {
				if (pair.StartsWith("access_token=", System.StringComparison.OrdinalIgnoreCase)) {
					token = pair.Substring(13);
					continue;
				}
				
				if (pair.StartsWith("expires_in=", System.StringComparison.OrdinalIgnoreCase)) {
					string s = pair.Substring(11);
					parsed = double.TryParse(s, out expiresIn);
					continue;
				}
				
				if (pair.StartsWith("refresh_token=", System.StringComparison.OrdinalIgnoreCase)) {
					refreshToken = pair.Substring(14);
					continue;
				}
			}			

			// All three values are required, though the refresh token is only checked and not
			// kept. Expiry counts from the local clock at parse time, so expires_in=3600 gives now
			// plus one hour.
			if (!string.IsNullOrEmpty(token) && 
				!string.IsNullOrEmpty(refreshToken) &&
				parsed) {
				ctx.ExpiresDate = System.DateTime.Now.AddSeconds(expiresIn);
				ctx.Token = token;
				result = true;
			}
			
			return result;
		}
	}
}
