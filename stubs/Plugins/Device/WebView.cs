// Stand-in for the phone's native web view: it loads the sign-in page and finishes when the page
// redirects to the redirect URL it was given; otherwise it stays open until cancelled.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Device
{
	public static class WebView
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
		static Task<HttpResponseMessage> page;
		static string redirectUrl;

		/// <summary>The full URL the page redirected to, once finished.</summary>
		public static string RedirectUrl = string.Empty;

		public static void Show(string url, string redirect)
		{
			redirectUrl = redirect;
			RedirectUrl = string.Empty;
			page = client.GetAsync(url);
		}

		public static bool IsFinish()
		{
			if (page == null || !page.Wait(TimeSpan.FromSeconds(30)) || page.IsFaulted) {
				return false;
			}
			Uri location = page.Result.Headers.Location;
			if (location != null && location.ToString().StartsWith(redirectUrl, StringComparison.Ordinal)) {
				RedirectUrl = location.ToString();
				return true;
			}
			return false;
		}

		/// <summary>The page has no close button of its own: the game cancels it through the plugin.</summary>
		public static bool IsCancel() { return false; }

		public static void CleanUp() { page = null; }
	}
}
