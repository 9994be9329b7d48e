// Stand-in for Unity's UnityEngine.WWW and WWWForm: real HTTP calls (GET, a form POST, or a POST of raw
// data with headers).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] body = new byte[0];

		public string error;

		public WWW(string url)
		{
			task = Send(new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(postData);
			foreach (DictionaryEntry header in headers) {
				if (!request.Content.Headers.TryAddWithoutValidation((string)header.Key, header.Value.ToString())) {
					request.Headers.TryAddWithoutValidation((string)header.Key, header.Value.ToString());
				}
			}
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try {
				HttpResponseMessage response = await client.SendAsync(request);
				body = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) {
					error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(body); } }

		/// <summary>The player waits for the answer before it resumes the coroutine that yielded this.</summary>
		internal void Wait() { task.Wait(TimeSpan.FromSeconds(30)); }
	}

	/// <summary>Url-encoded fields, or multipart/form-data with a quoted boundary once binary data is added.</summary>
	public sealed class WWWForm
	{
		readonly ArrayList fields = new ArrayList();
		readonly string boundary = Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value) { fields.Add(new object[] { fieldName, value, null }); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			multipart = true;
			fields.Add(new object[] { fieldName, contents, fileName });
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = multipart ? string.Format("multipart/form-data; boundary=\"{0}\"", boundary)
					: "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				MemoryStream s = new MemoryStream();
				foreach (object[] f in fields) {
					string name = (string)f[0];
					if (!multipart) {
						Write(s, (s.Length > 0 ? "&" : "") + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString((string)f[1]));
					} else if (f[2] == null) {
						Write(s, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n{2}\r\n", boundary, name, f[1]));
					} else {
						Write(s, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: application/octet-stream\r\n\r\n", boundary, name, f[2]));
						byte[] bytes = (byte[])f[1];
						s.Write(bytes, 0, bytes.Length);
						Write(s, "\r\n");
					}
				}
				if (multipart) {
					Write(s, "--" + boundary + "--\r\n");
				}
				return s.ToArray();
			}
		}

		static void Write(Stream s, string text)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			s.Write(b, 0, b.Length);
		}
	}
}
