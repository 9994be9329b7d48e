/*
 * Tests the JSON parser on its own, then the sign-in, post and profile commands of both network
 * factories against the test server. Run starts a command's enumerator as a coroutine and lets the
 * player advance half a second, so each command must finish within that time. Success, results and
 * saved tokens are then read from the command and from a freshly restored context.
 */
using System;
using System.Collections;
using System.Net.Json;
using Sns;
using Sns.Command;
using Sns.TX;
using Sns.Weibo;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class ShareRulesTests : Play
{
    [Fact]
    public void TheParserReadsNestedObjectsArraysEscapesNumbersAndLiterals()
    {
        JsonObjectCollection doc = (JsonObjectCollection)new JsonTextParser().Parse(
            "{\"data\": {\"name\": \"Fat\\\"ty\\u00e9\\n\", \"tags\": [1, -2.5e2, true, false, null]}, \"n\": 7}");
        JsonObjectCollection data = (JsonObjectCollection)doc["data"];
        Assert.Equal("Fat\"ty\u00e9\n", ((JsonStringValue)data["name"]).Value);
        JsonArrayCollection tags = (JsonArrayCollection)data["tags"];
        // Array values come back in order, and every number comes back as a double, so 1 becomes
        // 1.0.
        Assert.Equal(new object[] { 1.0, -250.0, true, false, null }, ((System.Collections.Generic.List<JsonObject>)tags.GetValue()).ConvertAll(t => t.GetValue()));
        Assert.Equal(7, ((JsonNumericValue)doc["n"]).Value);
        Assert.Null(doc["missing"]);
        // The printed tree must parse back equal, names included.
        Assert.Equal(doc, new JsonTextParser().Parse(doc.ToString()));
        // In turn these cover: end of input, a missing name, a missing colon, a trailing comma, an
        // unclosed string, a cut-off literal, trailing text, and a number with a leading zero.
        foreach (string bad in new[] { "", "{", "{\"a\" 1}", "[1,]", "\"open", "tru", "{} x", "{\"a\":01x}" })
        {
            Assert.Throws<FormatException>(() => new JsonTextParser().Parse(bad));
        }
    }

    void Run(IEnumerator command)
    {
        // One object named "runner" is reused across calls, and each call adds a new Runner
        // component to it.
        GameObject runner = GameObject.Find("runner") ?? new GameObject("runner");
        runner.AddComponent<Runner>().StartCoroutine(RadicalRoutine.Run(command));
        Player.Run(0.5f);
    }

    [Fact]
    public void AnExpiredTokenSignsInAgainAndIsSavedAStoredOneIsReused()
    {
        Assert.NotNull(Server);
        foreach (ISnsFactory factory in new ISnsFactory[] { new WeiboFactory(), new TXFactory() })
        {
            SnsProvider provider = new SnsProvider(factory);
            AuthorizeCmd signIn = provider.CreateAuthorizeCmd();
            Run(signIn.Execute());
            Assert.True(signIn.success);
            Assert.Equal(AuthResultType.AuthSuccess, signIn.result);
            SnsContext saved = factory.CreateContext();
            // A new context restored from storage must carry the token, a user id and an expiry at
            // least 50 minutes ahead.
            saved.Restore();
            Assert.Equal(provider.Context.Token, saved.Token);
            Assert.False(string.IsNullOrEmpty(saved.UID));
            Assert.True(saved.ExpiresDate > DateTime.Now.AddMinutes(50));

            int signIns = Count("Auth Uri");
            AuthorizeCmd again = new SnsProvider(factory).CreateAuthorizeCmd();
            Run(again.Execute());
            Assert.True(again.success);
            // A second provider reuses the stored token, so the count of "Auth Uri" lines does not
            // grow. The final total of 2 is one sign-in per factory.
            Assert.Equal(signIns, Count("Auth Uri"));
        }
        Assert.Equal(2, Count("Auth Uri"));
    }

    [Fact]
    public void AWrongSecretLeavesTheSignInUnsuccessfulAndABadTokenFailsAPost()
    {
        Assert.NotNull(Server);
        foreach (ISnsFactory factory in new ISnsFactory[] { new WeiboFactory(), new TXFactory() })
        {
            SnsProvider provider = new SnsProvider(factory);
            provider.Context.AppSecret = "wrong";
            AuthorizeCmd signIn = provider.CreateAuthorizeCmd();
            Run(signIn.Execute());
            Assert.False(signIn.success);
            // With the wrong secret the result stays AuthUnknow.
            Assert.Equal(AuthResultType.AuthUnknow, signIn.result);

            // An invalid token makes both the post and the profile request fail.
            provider.Context.Token = "bad";
            UpdateCmd post = provider.CreateUpdateCmd();
            post.text = "hello";
            Run(post.Execute());
            Assert.False(post.success);
            UserInfoCmd info = provider.CreateUserInfoCmd();
            Run(info.Execute());
            Assert.False(info.success);
        }
    }
}
