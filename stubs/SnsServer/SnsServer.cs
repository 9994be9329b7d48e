// Stand-in for the Weibo and Tencent Weibo open platforms: OAuth2 sign-in, user info and posts over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

/// <summary>
/// Serves the Weibo root (/weibo/) and the Tencent Weibo root (/tx/) on one port. The configured
/// user is always the one who signs in; codes trade once for a token, tokens never expire here.
/// Requests are handled one at a time on the listener's thread.
/// </summary>
public class SnsServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private Thread thread;

    private readonly string weiboKey;
    private readonly string weiboSecret;
    private readonly string txKey;
    private readonly string txSecret;
    private readonly string user;

    /// <summary>
    /// Drawn anew each time a server is built, where Weibo keeps one fixed uid per account.
    /// </summary>
    private readonly string weiboUid = RandomNumberGenerator.GetInt32(1000000000, int.MaxValue).ToString();
    /// <summary>
    /// Likewise a fresh openid for each server, where Tencent Weibo keeps one per user and app.
    /// </summary>
    private readonly string txOpenId = NewId();

    private readonly HashSet<string> weiboCodes = new HashSet<string>();
    private readonly HashSet<string> weiboTokens = new HashSet<string>();
    private readonly HashSet<string> txCodes = new HashSet<string>();
    private readonly HashSet<string> txTokens = new HashSet<string>();
    private int lastPostId = 0;

    /// <summary>
    /// Every post, as the one line printed for it. Lock it to read while the server runs.
    /// </summary>
    public List<string> Posts = new List<string>();

    public SnsServer(int port, string weiboKey, string weiboSecret, string txKey, string txSecret, string user)
    {
        this.weiboKey = weiboKey;
        this.weiboSecret = weiboSecret;
        this.txKey = txKey;
        this.txSecret = txSecret;
        this.user = user;
        WeiboRoot = "http://127.0.0.1:" + port + "/weibo/";
        TXRoot = "http://127.0.0.1:" + port + "/tx/";
        // Plain HTTP on the loopback address only; Weibo serves its API over HTTPS.
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public string WeiboRoot { get; private set; }

    public string TXRoot { get; private set; }

    public void Start()
    {
        listener.Start();
        thread = new Thread(Loop) { IsBackground = true, Name = "SnsServer" };
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
        if (thread != null)
        {
            thread.Join();
            thread = null;
        }
    }

    public void Dispose()
    {
        Stop();
    }

    private void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                // Closed by Stop.
                return;
            }
            Handle(context);
        }
    }

    private sealed class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public string Body = "";
        public string Location;
    }

    private sealed class Part
    {
        public byte[] Data;
        public bool IsFile;

        public string Text
        {
            get { return Encoding.UTF8.GetString(Data); }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var response = context.Response;
        Reply reply;
        try
        {
            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            reply = Route(request, body.ToArray());
        }
        catch (Exception e)
        {
            reply = Error(500, e.GetType().Name);
        }
        try
        {
            response.StatusCode = reply.Status;
            response.ContentType = reply.ContentType;
            if (reply.Location != null)
            {
                response.RedirectLocation = reply.Location;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
        catch (Exception)
        {
            // The client went away.
            response.Abort();
        }
    }

    private Reply Route(HttpListenerRequest request, byte[] body)
    {
        string raw = request.RawUrl;
        int mark = raw.IndexOf('?');
        string path = mark < 0 ? raw : raw.Substring(0, mark);
        var query = ParseUrlEncoded(mark < 0 ? "" : raw.Substring(mark + 1));
        switch (request.HttpMethod + " " + path)
        {
            case "GET /weibo/oauth2/authorize":
                return Authorize(query, weiboKey, weiboCodes, "");
            case "POST /weibo/oauth2/access_token":
                return WeiboAccessToken(query);
            case "GET /weibo/2/users/show.json":
                return WeiboUserShow(query);
            case "POST /weibo/2/statuses/update.json":
                return WeiboPost(query, ParseForm(request.ContentType, body), false);
            case "POST /weibo/2/statuses/upload.json":
                return WeiboPost(query, ParseForm(request.ContentType, body), true);
            case "GET /tx/cgi-bin/oauth2/authorize":
                return Authorize(query, txKey, txCodes, "&openid=" + txOpenId + "&openkey=" + NewId());
            case "POST /tx/cgi-bin/oauth2/access_token":
                return TXAccessToken(query);
            case "GET /tx/api/user/info":
                return TXUserInfo(query);
            case "POST /tx/api/t/add":
                return TXPost(query, ParseForm(request.ContentType, body), false);
            case "POST /tx/api/t/add_pic":
                return TXPost(query, ParseForm(request.ContentType, body), true);
        }
        return Error(404, "not found");
    }

    /// <summary>
    /// Signs in the configured user and redirects to redirect_uri with a fresh code and the extra
    /// query text.
    /// </summary>
    private Reply Authorize(Dictionary<string, string> query, string key, HashSet<string> codes, string extra)
    {
        // No sign-in or consent page is shown: Weibo shows one to the player before it redirects,
        // while here the redirect comes at once.
        string redirect = Get(query, "redirect_uri");
        if (Get(query, "client_id") != key || string.IsNullOrEmpty(redirect))
        {
            return Error(400, "invalid client_id or redirect_uri");
        }
        string code = NewId();
        codes.Add(code);
        return new Reply
        {
            Status = 302,
            ContentType = "text/plain",
            Location = redirect + (redirect.Contains('?') ? "&" : "?") + "code=" + code + extra,
        };
    }

    /// <summary>
    /// True when key and secret match and the code was issued and not yet traded; the code is used
    /// up.
    /// </summary>
    private static bool TradeCode(Dictionary<string, string> query, string key, string secret, HashSet<string> codes)
    {
        // redirect_uri is not checked here, though Weibo requires it when a code is traded and
        // compares it with the one given to authorize.
        if (Get(query, "client_id") != key || Get(query, "client_secret") != secret ||
            Get(query, "grant_type") != "authorization_code")
        {
            return false;
        }
        string code = Get(query, "code");
        return code != null && codes.Remove(code);
    }

    /// <summary>
    /// The query string is all that is read; Weibo also takes client_id, client_secret and code as
    /// form fields in the POST body.
    /// </summary>
    private Reply WeiboAccessToken(Dictionary<string, string> query)
    {
        if (!TradeCode(query, weiboKey, weiboSecret, weiboCodes))
        {
            return Error(400, "invalid_grant");
        }
        string token = NewId();
        weiboTokens.Add(token);
        return new Reply { Body = "{\"access_token\":\"" + token + "\",\"expires_in\":3600,\"uid\":\"" + weiboUid + "\"}" };
    }

    private Reply WeiboUserShow(Dictionary<string, string> query)
    {
        if (!IsWeiboToken(query))
        {
            return Error(401, "invalid_access_token");
        }
        // Only the name; Weibo's user object has many more fields, id and screen_name among them.
        return new Reply { Body = "{\"name\":" + JsonString(user) + "}" };
    }

    private Reply WeiboPost(Dictionary<string, string> query, Dictionary<string, Part> form, bool picture)
    {
        if (!IsWeiboToken(query))
        {
            return Error(401, "invalid_access_token");
        }
        // Answers with the id alone; Weibo answers with the whole new status, its text, time and
        // user included.
        return Post("weibo", form, "status", picture, id => "{\"id\":" + id + "}");
    }

    /// <summary>
    /// The token is looked for only in the query string; Weibo also takes it as a form field or in
    /// an Authorization header.
    /// </summary>
    private bool IsWeiboToken(Dictionary<string, string> query)
    {
        string token = Get(query, "access_token");
        return token != null && weiboTokens.Contains(token);
    }

    private Reply TXAccessToken(Dictionary<string, string> query)
    {
        if (!TradeCode(query, txKey, txSecret, txCodes))
        {
            return Error(400, "invalid_grant");
        }
        string token = NewId();
        txTokens.Add(token);
        return new Reply
        {
            ContentType = "text/plain; charset=utf-8",
            Body = "access_token=" + token + "&expires_in=3600&refresh_token=" + NewId(),
        };
    }

    private Reply TXUserInfo(Dictionary<string, string> query)
    {
        if (!IsTXToken(query))
        {
            return Error(401, "invalid access_token, openid or oauth_consumer_key");
        }
        return new Reply { Body = "{\"data\":{\"name\":" + JsonString(user) + "}}" };
    }

    private Reply TXPost(Dictionary<string, string> query, Dictionary<string, Part> form, bool picture)
    {
        if (!IsTXToken(query))
        {
            return Error(401, "invalid access_token, openid or oauth_consumer_key");
        }
        return Post("tx", form, "content", picture, id => "{\"ret\":0,\"msg\":\"ok\",\"data\":{\"id\":\"" + id + "\"}}");
    }

    private bool IsTXToken(Dictionary<string, string> query)
    {
        string token = Get(query, "access_token");
        return Get(query, "oauth_consumer_key") == txKey && Get(query, "openid") == txOpenId &&
            token != null && txTokens.Contains(token);
    }

    /// <summary>
    /// Keeps and prints the post as one line; the text field is required, and the file "pic" too
    /// when picture is set.
    /// </summary>
    private Reply Post(string site, Dictionary<string, Part> form, string textField, bool picture, Func<int, string> answer)
    {
        Part text;
        Part pic = null;
        // Text of any length, and text that repeats an earlier post, is accepted; Weibo turns both
        // away.
        if (form == null || !form.TryGetValue(textField, out text) ||
            (picture && (!form.TryGetValue("pic", out pic) || !pic.IsFile)))
        {
            return Error(400, "bad form");
        }
        string line = site + " " + user + ": text " + Quote(text.Text);
        if (picture)
        {
            line += " picture " + pic.Data.Length + " bytes";
        }
        lock (Posts)
        {
            Posts.Add(line);
        }
        Console.WriteLine(line);
        return new Reply { Body = answer(++lastPostId) };
    }

    private static Reply Error(int status, string message)
    {
        // Errors carry only an error field; Weibo's also carry error_code and request.
        return new Reply { Status = status, Body = "{\"error\":" + JsonString(message) + "}" };
    }

    private static string NewId()
    {
        return RandomNumberGenerator.GetHexString(32, true);
    }

    private static string Get(Dictionary<string, string> values, string name)
    {
        string value;
        return values.TryGetValue(name, out value) ? value : null;
    }

    private static string Quote(string text)
    {
        return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
    }

    private static string JsonString(string text)
    {
        var sb = new StringBuilder("\"");
        foreach (char c in text)
        {
            if (c == '"' || c == '\\')
            {
                sb.Append('\\').Append(c);
            }
            else if (c < ' ')
            {
                sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.Append('"').ToString();
    }

    /// <summary>
    /// name=value pairs joined by '&amp;', '+' and %XX decoded as UTF-8; the first of a repeated name wins.
    /// </summary>
    private static Dictionary<string, string> ParseUrlEncoded(string text)
    {
        var values = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            values.TryAdd(name, value);
        }
        return values;
    }

    /// <summary>
    /// A url-encoded or multipart/form-data body by its fields; null when a multipart body is
    /// malformed.
    /// </summary>
    private static Dictionary<string, Part> ParseForm(string contentType, byte[] body)
    {
        if (contentType != null && contentType.TrimStart().StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
        {
            string boundary = Parameter(contentType, "boundary");
            return string.IsNullOrEmpty(boundary) ? null : ParseMultipart(body, boundary);
        }
        var form = new Dictionary<string, Part>();
        foreach (var field in ParseUrlEncoded(Encoding.UTF8.GetString(body)))
        {
            form[field.Key] = new Part { Data = Encoding.UTF8.GetBytes(field.Value) };
        }
        return form;
    }

    /// <summary>
    /// The value of a "; name=value" header parameter, unquoted, or null.
    /// </summary>
    private static string Parameter(string header, string name)
    {
        foreach (string item in header.Split(';'))
        {
            int eq = item.IndexOf('=');
            if (eq > 0 && item.Substring(0, eq).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                string value = item.Substring(eq + 1).Trim();
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                {
                    value = value.Substring(1, value.Length - 2);
                }
                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// Splits the body at "--boundary" lines; each part's headers end at an empty line and its
    /// data at the CRLF before the next boundary line. Parts are kept by their Content-Disposition
    /// name.
    /// </summary>
    private static Dictionary<string, Part> ParseMultipart(byte[] body, string boundary)
    {
        var form = new Dictionary<string, Part>();
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
        byte[] nextDelimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
        byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
        int pos = IndexOf(body, delimiter, 0);
        if (pos < 0)
        {
            return null;
        }
        while (true)
        {
            pos += delimiter.Length;
            if (pos + 2 <= body.Length && body[pos] == '-' && body[pos + 1] == '-')
            {
                return form;
            }
            int headersEnd = IndexOf(body, headerEnd, pos);
            if (headersEnd < 0)
            {
                return null;
            }
            int dataStart = headersEnd + headerEnd.Length;
            int dataEnd = IndexOf(body, nextDelimiter, dataStart);
            if (dataEnd < 0)
            {
                return null;
            }
            string name = null;
            bool isFile = false;
            string headers = Encoding.UTF8.GetString(body, pos, headersEnd - pos);
            foreach (string line in headers.Split("\r\n"))
            {
                if (line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
                {
                    name = Parameter(line, "name");
                    isFile = Parameter(line, "filename") != null;
                }
            }
            if (name != null)
            {
                form.TryAdd(name, new Part { Data = body.AsSpan(dataStart, dataEnd - dataStart).ToArray(), IsFile = isFile });
            }
            pos = dataEnd + 2;
        }
    }

    private static int IndexOf(byte[] data, byte[] pattern, int start)
    {
        int index = data.AsSpan(start).IndexOf(pattern);
        return index < 0 ? -1 : start + index;
    }
}
