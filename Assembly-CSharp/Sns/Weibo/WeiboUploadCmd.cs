/*
 * Weibo command that posts the file at photo, together with text, to the statuses/upload endpoint
 * as a multipart form. It sets success only when the request finishes without an error. Execute is
 * an IEnumerator, so the caller must step it, for example as a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using Sns.Command;

namespace Sns.Weibo
{
    public class WeiboUploadCmd : UploadCmd
    {
        public WeiboUploadCmd(SnsContext context)
            : base(context, "2/statuses/upload.json")
        {

        }

        public override void Cancel()
        {

        }

        public override IEnumerator Execute()
        {
            yield return null;

            // The as-cast gives null when the context is not a WeiboContext.
            WeiboContext ctx = this.Context as WeiboContext;

            string uri = CreateUploadUri(ctx);

            WWW request = CreateUpload(uri);
            yield return request;

            if (string.IsNullOrEmpty(request.error))
            {
                string response = request.text;

                Debug.Log("Response: " + response);

                this.success = true;
            }
            else
            {
                Debug.Log("Error: " + request.error);
            }
        }

        string CreateUploadUri(WeiboContext ctx)
        {
            // Example: a root R and token T give R2/statuses/upload.json?access_token=T.
            return string.Format("{0}{1}?access_token={2}", ctx.UriRoot, CmdApi, ctx.Token);
        }

        WWW CreateUpload(string uri)
        {
            // 图片
            System.IO.Stream stream = new System.IO.FileStream(this.photo, System.IO.FileMode.Open);

            // The whole image file is buffered in memory before the form is built.
            Byte[] fileData = new Byte[stream.Length];

            stream.Read(fileData, 0, fileData.Length);
            // 关闭刚打开的图片文件
            stream.Close();

            WWWForm form = new WWWForm();
            // The photo path also serves as the file name of the pic part.
            form.AddBinaryData("pic", fileData, this.photo);
            form.AddField("status", this.text);

            // Passing a WWWForm makes WWW send a POST with the form as its body.
            WWW www = new WWW(uri, form);

            return www;
        }
    }
}
