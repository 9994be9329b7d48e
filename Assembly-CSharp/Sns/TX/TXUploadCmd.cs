/*
 * Posts a status with an image to api/t/add_pic as a multipart form, authenticating through query
 * parameters taken from the context. The file at photo is read into memory and attached as pic
 * alongside the text; success means only that the request reported no error.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Sns.Command;

namespace Sns.TX
{
	public class TXUploadCmd : UploadCmd
	{
		public TXUploadCmd(SnsContext context)
			:base(context, "api/t/add_pic")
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
			WWW request = CreateUpload(uri, ctx);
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
			//发表一条带图片的微博
			string uri = string.Format(
				@"{0}{1}?oauth_consumer_key={2}&access_token={3}&openid={4}&oauth_version={5}",
				ctx.UriRoot, CmdApi, ctx.AppKey, ctx.Token, ctx.UID, "2.a");
			return uri;
		}
		
		private WWW CreateUpload(string uri, TXContext ctx)
		{
			Stream stream = new FileStream(photo, FileMode.Open);
			byte[] mediaData = new byte[stream.Length];
			stream.Read(mediaData, 0, mediaData.Length);
			stream.Close();
			
			var form = new WWWForm();
			form.AddField("format", "json");
			form.AddField("content", text);
			form.AddBinaryData("pic", mediaData, photo);

			var headers = form.headers;
			var contentType = headers["Content-Type"].ToString();
			string newBoundary = null;
			// Extracts the boundary and removes its quotes: "multipart/form-data;
			// boundary=\"abc\"" leaves boundary="abc", which splits on '=' and '"' into boundary
			// and abc, so the header becomes multipart/form-data; boundary=abc.
			string str = contentType.Replace("multipart/form-data; " , string.Empty);
			string[] boundary = str.Split(new char[]{'=', '"'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (boundary.Length >= 2) {
				newBoundary = boundary[1];
				Debug.Log("Find boundary: " + newBoundary);
			}
			
			if (newBoundary != null) {
				headers["Content-Type"] = contentType.Replace(string.Format("\"{0}\"", newBoundary), newBoundary);
				Debug.Log("New header: " + headers["Content-Type"]);
			}
			
			// Sending form.data with the edited headers keeps the boundary in the body and in the
			// header the same string.
			WWW www = new WWW(uri, form.data, headers);
			return www;	
		}
	}
}
