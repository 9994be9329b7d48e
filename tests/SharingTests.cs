/*
 * Drives the share flow from a cleared stage for each network and checks what the test server
 * records as posted. Each post shows up as one line in Server.Posts, naming the network, the
 * account, the text and any picture. Last reads the newest line while holding a lock on that list.
 * Counting "Auth Uri" lines shows when a real sign-in happened and when a stored token was reused.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

/// <summary>Sharing to Weibo and to Tencent Weibo from a stage, against the Sns server.</summary>
public class SharingTests : Play
{
    string Last
    {
        get
        {
            // Last() throws when no post has been recorded, so a missing post fails the test here.
            lock (Server.Posts)
            {
                return Server.Posts.Last();
            }
        }
    }

    [Theory]
    [InlineData("Weibo", "weibo")]
    [InlineData("TX", "tx")]
    public void ASharerSignsInSeesTheNamePostsTextAndPhotosSwitchesAndCancels(string network, string server)
    {
        Assert.NotNull(Server);
        string picked = Path.Combine(Folder, "picked.png");
        // Five bytes make the picked picture recognisable on the server as "picture 5 bytes",
        // unlike the screenshot.
        File.WriteAllBytes(picked, new byte[] { 1, 2, 3, 4, 5 });
        Host.Start("Stage1");
        Host.Play("wait", "1", "click", network + "Button", "wait", "1");
        Assert.Equal(1, Count("Auth Uri"));
        Assert.Equal("Fatty", Text("Account"));
        Assert.Equal(network + "Icon", Find("Icon").GetComponent<UISprite>().spriteName);
        Host.Play("type", "Content", "first", "click", "Push", "wait", "2");
        Assert.Null(Find("PushPanel(Clone)"));
        Assert.Equal(server + " Fatty: text \"first\"", Last);

        // Sharing again after Photo reuses the stored token, with no new sign-in, and sends the
        // screenshot rather than the picked file.
        Host.Play("click", "Photo", "wait", "0.5", "click", network + "Button", "wait", "1", "click", "Push", "wait", "2");
        Assert.Equal(1, Count("Auth Uri"));
        Assert.StartsWith(server + " Fatty: text \"I cleared a stage!\" picture ", Last);
        Assert.DoesNotContain("picture 5 bytes", Last);

        Host.Play("click", network + "Button", "wait", "1", "click", "Album", "wait", "0.2", "pick", picked, "click", "Push", "wait", "2");
        Assert.Equal(server + " Fatty: text \"I cleared a stage!\" picture 5 bytes", Last);

        Host.Play("click", network + "Button", "wait", "1", "click", "Switch", "wait", "1");
        // Switch forces a second sign-in.
        Assert.Equal(2, Count("Auth Uri"));
        Assert.Equal("Fatty", Text("Account"));
        Host.Play("click", "Album", "wait", "0.2", "pick", "cancel", "wait", "0.2");
        // Cancelling the pick keeps the default album as the photo.
        Assert.Equal(ScreenShot.DefaultAlbum, Find("PushPanel(Clone)").GetComponent<PushViewController>().PhotoPath);
        Host.Play("click", "PushCancel", "wait", "0.1");
        Assert.Null(Find("PushPanel(Clone)"));
    }

    [Fact]
    public void AStaleTokenOpensThePostPanelNamelessAndAPostCancelledWhileSendingEndsQuietly()
    {
        Assert.NotNull(Server);
        // The stale token's expiry is a day ahead, so it is used without signing in. The profile
        // lookup then leaves the account name empty until Switch signs in afresh.
        Query("update Config set Value = @p0 where Key = 'WeiboToken'", "stale");
        Query("update Config set Value = @p0 where Key = 'WeiboExpires'", DateTime.Now.AddDays(1).ToString());
        Host.Start("Stage1");
        Host.Play("wait", "1", "click", "WeiboButton", "wait", "1");
        Assert.Equal("", Text("Account"));
        Host.Play("click", "Switch", "wait", "1");
        Assert.Equal("Fatty", Text("Account"));
        // Cancel is clicked straight after Push. The post still reaches the server, the panel
        // closes and no exception is printed.
        Host.Play("click", "Push", "click", "PushCancel", "wait", "2");
        Assert.Null(Find("PushPanel(Clone)"));
        Assert.Equal("weibo Fatty: text \"I cleared a stage!\"", Last);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void ACancelledSignInOpensNoPostPanel()
    {
        Assert.NotNull(Server);
        // The unknown app key keeps the authorize panel open, so the test can cancel it.
        Query("update Config set Value = @p0 where Key = 'TXAppKey'", "unknown-app");
        Host.Start("Stage1");
        Host.Play("wait", "1", "click", "TXButton", "wait", "1");
        Assert.NotNull(Find("AuthorizePanel(Clone)"));
        Host.Play("click", "AuthCancel", "wait", "1");
        Assert.Null(Find("AuthorizePanel(Clone)"));
        Assert.Null(Find("PushPanel(Clone)"));
        Assert.Contains("AuthCancel", Output);
    }
}
