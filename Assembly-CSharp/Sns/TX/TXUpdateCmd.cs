/*
 * Posts a text-only status to the api/t/add endpoint as a coroutine, authenticating with the app
 * key, token and open ID from the context in the query string. Success is set only when the
 * request reports no error; the response body is just logged.
 */
using System.Collections;
using UnityEngine;
using Sns.Command;

namespace Sns.TX
{
	public class TXUpdateCmd : UpdateCmd
	{
		public TXUpdateCmd(SnsContext context)
			:base(context, "api/t/add")
		{
			// do nothing
		}
		
		public override void Cancel ()
		{
			// do nothing
		}
		
		public override IEnumerator Execute ()
		{
			// do nothing
			yield return 0;
			
			TXContext ctx = Context as TXContext;
			
			string uri = CreateUploadUri(ctx);
			WWW request = CreateUpload(uri);
			yield return request;

			if (string.IsNullOrEmpty(request.error)) {
				string response = request.text;
				Debug.Log("Response: " + response);
				success = true;
			} else {
				Debug.Log("Error: " + request.error);
			}
		}
		
		private string CreateUploadUri(TXContext ctx)
		{
			string uri = string.Format(
				@"{0}{1}?oauth_consumer_key={2}&access_token={3}&openid={4}&oauth_version={5}",
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.Token, ctx.UID, "2.a");
			// Asks for a JSON reply, though the body is only logged.
			uri += string.Format("&format={0}", "json");
			return uri;
		}
		
		private WWW CreateUpload(string uri)
		{
			var form = new WWWForm();
			form.AddField("content", text);
			WWW www = new WWW(uri, form);
			return www;	
		}
	}
}
