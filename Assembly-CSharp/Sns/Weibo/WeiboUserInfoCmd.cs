/*
 * Fetches the profile of the user named by the WeiboContext's UID with a GET to users/show,
 * authenticated by the context's token. The response body's name field becomes a UserInfo result.
 * Execute is an IEnumerator that the caller must step. success and result are set only in its last
 * step, after the request completes.
 */
using UnityEngine;
using System.Collections;
using System.Net.Json;
using Sns.Command;

namespace Sns.Weibo
{
    public class WeiboUserInfoCmd : UserInfoCmd
    {
        public WeiboUserInfoCmd(SnsContext context) 
            : base(context, "2/users/show.json")
        {

        }

        public override void Cancel()
        {

        }

        public override IEnumerator Execute()
        {
            yield return null;

            WeiboContext ctx = this.Context as WeiboContext;

            string uri = CreateUserInfoUri(ctx);

            WWW request = CreateGetUserInfo(uri);
            yield return request;

            // The body is parsed whatever request.error holds; success needs no error, and result
            // is null when no name was found.
            string response = request.text;
            UserInfo info = ParseResponse(response);

            this.success = string.IsNullOrEmpty(request.error);
            this.result = info;
        }

        string CreateUserInfoUri(WeiboContext ctx)
        {
            // The token and the uid both travel as query parameters of the GET.
            return string.Format("{0}{1}?access_token={2}&uid={3}", ctx.UriRoot, CmdApi, ctx.Token, ctx.UID);
        }

        WWW CreateGetUserInfo(string uri)
        {
            return new WWW(uri);
        }

        UserInfo ParseResponse(string response)
        {
            // info stays null unless the parsed body is a JSON object with a non-null name node. A
            // response that parses to anything else, such as an array, also yields null.
            UserInfo info = null;
            UserInfo myInfo = new UserInfo();                    

            JsonTextParser parser = new JsonTextParser();
            JsonObjectCollection collect = parser.Parse(response) as JsonObjectCollection;
            if (collect != null)
            {
                JsonObject node = collect["name"];
                if (node != null)
                {
                    myInfo.Name = (node as JsonStringValue).Value;
                }
                else
                {
                    return info;
                }
                
                // The returned UserInfo carries only Name; no other field of the response is read.
                info = myInfo;
            }

            return info;
        }
    }
}
