/*
 * Posts a text status to 2/statuses/update.json as a coroutine, sending the context token as the
 * access_token query parameter and the text as the status form field. Success is set only when the
 * request reports no error; the reply is only logged.
 */
using System.Collections;
using UnityEngine;
using Sns.Command;

namespace Sns.Weibo
{
	public class WeiboUpdateCmd : UpdateCmd
	{
		public WeiboUpdateCmd(SnsContext context)
			:base(context, "2/statuses/update.json")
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
			
			WeiboContext ctx = Context as WeiboContext;
			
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
		
		private string CreateUploadUri(WeiboContext ctx)
		{
			// Only the token goes in the query, unlike the TX update URL.
			string uri = string.Format("{0}{1}?access_token={2}", ctx.UriRoot, CmdApi, ctx.Token);
			return uri;
		}

		private WWW CreateUpload(string uri)
		{
			var form = new WWWForm();
			form.AddField("status", text);
			WWW www = new WWW(uri, form);
			return www;	
		}
	}
}
