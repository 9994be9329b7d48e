/*
 * Wraps a device web view as a CoroutineReturn for RadicalRoutine, in the same way the album
 * plugin wraps the photo picker. The constructor shows the given page at once. The first read of
 * finished that sees Device.WebView done stores its redirect URL in RedirectUrl and cleans up, and
 * a cancel reported by the device also cleans up.
 */
using UnityEngine;
using System.Text;

public class WebViewPlugin : CoroutineReturn
{  
	#region LinkCoroutine
	private bool isFinish = false;
	private bool isCancel = false;
	#endregion

	public string RedirectUrl;

	public WebViewPlugin(string url, string redirectUrl){
		WebViewPluginInit ();
		ShowWebView (url, redirectUrl);
	}

    public static void WebViewPluginInit(){}

    public static void WebViewPluginCleanUp ()
	{
		Device.WebView.CleanUp();
	}

  	public static bool WebViewIsFinish ()
  	{
  		return Device.WebView.IsFinish();
  	}
	public static bool WebViewIsCancel ()
	{
		return Device.WebView.IsCancel();
	}


	/// <summary>
	/// Returns a fixed address rather than reading Device.WebView, while the StringBuilder overload
	/// below reads the device value.
	/// </summary>
	public static string GetRedirectUrl ()
	{
	    
		return "https://api.weibo.com/";
	}
 	public static void GetRedirectUrl(StringBuilder url, uint len)
	{
		url.Append(Device.WebView.RedirectUrl);
	}

	public static void ShowWebView (string url, string redirectUrl)
	{
		Device.WebView.Show(url, redirectUrl);
	}

	public static void UpdateRect (float x, float y, float width, float height)
	{
	}

	public static void UpdateViewRect(Rect rect)
	{
		UpdateRect (rect.x, rect.y, rect.width, rect.height);
	}
	#region LinkCoroutine
	public bool finished
	{
		get
		{
			if ( isFinish == false &&
			    WebViewIsFinish() )
			{
				// GetRedirectUrl does not use the len argument, so a longer URL simply grows the
				// builder.
				StringBuilder sb = new StringBuilder(1024);
				GetRedirectUrl(sb, (uint)sb.Capacity);
				RedirectUrl = sb.ToString();
				WebViewPluginCleanUp();
				isFinish = true;
			}
			return isFinish;
		}
		set
		{
			isFinish = value;
		}
	}
	
	public bool cancel
	{
		get
		{
			if ( isCancel == false &&
			    WebViewIsCancel() )
			{
				WebViewPluginCleanUp();
				isCancel = true;
			}
			// Once cancelled, every read of cancel calls CleanUp again, including the read that
			// first detected it.
			if ( isCancel )
			{
				WebViewPluginCleanUp();
			}
			return isCancel;
		}
		set
		{
			isCancel = value;
		}
	}
	#endregion
}
