/*
 * Sends the app's HTTP requests and turns every outcome into a string, mostly a JSON reply with
 * success false and status 1000 when something fails, so callers can parse a single shape. The
 * form-encoded and JSON POST paths share the static counter count: an empty success body, a
 * timeout or send failure, or an SSL handshake failure makes the method call itself again until
 * count reaches 5, and most exits reset it to 0. isTokenExpired reads the WWW-Authenticate header
 * to spot an expired bearer token, which triggers AppStoreAPI.AccessTokenVerify and a resend with
 * the new token. Download keeps the caller's progress delegate in a field so the WebClient event
 * handler can report bytes. ParseReply turns these reply strings back into a JObject.
 */
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Threading.Tasks;

namespace RaldeLin
{ 
	public class WebService
	{
		/// <summary>
		/// total is the expected size in bytes and progress the bytes received so far, both
		/// forwarded by DownloadProgressChanged.
		/// </summary>
		public delegate void DownloadProgressChangedDelegate(long total, long progress);

		/// <summary>
		/// Retry counter for every PostData and PostJsonData call in the process, because it is
		/// static, so requests running at the same time count toward the same limit of 5.
		/// </summary>
		static int count = 0;
		/// <summary>
		/// Exact header value treated as an expired token; isTokenExpired also accepts the same
		/// text built with the current domain.
		/// </summary>
		const string tokenExpiredMessage = "Bearer realm=\"selmenia.com\",error=\"1003\",error_description=\"The access token is expired.\"";
		/// <summary>
		/// Set by Download and read by DownloadProgressChanged, so one instance reports progress
		/// for the download it last started.
		/// </summary>
		DownloadProgressChangedDelegate downloadProgressChangedDelegate;

		/// <summary>
		/// Check URL is effective
		/// </summary>
		/// <returns>if return OK is effective</returns>
		/// <param name="url">URL</param>
		public static async Task<string> CheckUrl(string url) {

			// With no network, the localized connection message itself is returned instead of OK
			// or ERROR.
			if (!RaldeLinUtility.HasNetwork()) {
				App.SetLog (Resources.AppResources.fail_msg_connection_exception);
				return Resources.AppResources.fail_msg_connection_exception;
			}

			App.SetLog(url);

			// Any HTTP answer, even an error status, gives OK; only a thrown exception gives
			// ERROR, and the body or reason phrase is just logged.
			try
			{
				// The callback accepts a certificate only when the platform reported no policy
				// errors.
				HttpClient client = new HttpClient (new HttpClientHandler {
					ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {
						return errors == System.Net.Security.SslPolicyErrors.None;
					}
				});

				// A request that runs past 30 seconds throws, which the catch turns into ERROR.
				client.Timeout = TimeSpan.FromSeconds(30);
				HttpResponseMessage response = await client.GetAsync(url);

				if (response.IsSuccessStatusCode)
				{
					var data = await response.Content.ReadAsStringAsync();
					App.SetLog(data);
				}
				else {
					App.SetLog(response.ReasonPhrase);
				}

				return "OK";
			}
			catch (Exception e)
			{
				App.SetLog(e.Message);
			}

			return "ERROR";
		}

		public static async Task<string> PostData(string url, string bodyString) {
			// Convenience overload: retries enabled, token taken from the stored access token.
			return await PostData(url, true, RaldeLinUtility.GetAccessToken(), bodyString);
		}

		public static async Task<string> PostData(string url, string accessToken, string bodyString) {
			return await PostData(url, true, accessToken, bodyString);
		}

		public static async Task<string> PostData(string url, bool reTry, string accessToken, string bodyString)
		{
			if (!RaldeLinUtility.HasNetwork()) {
				App.SetLog (Resources.AppResources.fail_msg_connection_exception);
				return "{\"success\":false, \"status\":\"1000\", \"message\":\"" + Resources.AppResources.fail_msg_connection_exception + "\"}";
			}

			App.SetLog(url);
			App.SetLog(bodyString);

			try
			{
				HttpClient client;
				// App.isIgnoreSSLError is set by the SSL branch below, so after one handshake
				// failure every later request in either POST path builds its client with the
				// certificate callback.
				if (App.isIgnoreSSLError) {
					client = new HttpClient (new HttpClientHandler {
						ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {
							return errors == System.Net.Security.SslPolicyErrors.None;
						}
					});
				} else {
					client = new HttpClient ();
				}

				client.Timeout = TimeSpan.FromSeconds(30);
				client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);

				// bodyString is sent as given, so the caller must already have form-encoded it.
				var content = new StringContent(bodyString, Encoding.UTF8, "application/x-www-form-urlencoded");
				HttpResponseMessage response = await client.PostAsync(url, content);

				if (response.IsSuccessStatusCode)
				{
					var data = await response.Content.ReadAsStringAsync();
					App.SetLog(data);

					// Trace for an always-empty body: calls one to five raise count to 5, the
					// fifth recurses with reTry false, and that sixth request returns the empty
					// data and resets count to 0.
					if (!string.IsNullOrEmpty(data) || count >= 5 || !reTry)
					{
						count = 0;
						return data;
					} 
					else
					{
						count++;
						if (count >= 5) {
							return await PostData (url, false, accessToken, bodyString);
						} else {
							return await PostData (url, true, accessToken, bodyString);
						}

					}

				}
				else if(isTokenExpired(response))
				{
					// The counter is reset before the token refresh so the resend starts with a
					// full retry budget, and reTry is passed through unchanged.
					count = 0;
					await AppStoreAPI.AccessTokenVerify();

					// An empty token after verification means the refresh failed, so an error
					// reply is returned instead of resending.
					if (!string.IsNullOrEmpty (RaldeLinUtility.GetAccessToken())) {
						return await PostData (url, reTry, RaldeLinUtility.GetAccessToken(), bodyString);
					} else {
						App.SetLog ("AccessTokenVerify Error");
						return "{\"success\":false, \"status\":\"1000\", \"message\":\"Internal server error!\"}";
					}
				}
				else {
					App.SetLog(response.ReasonPhrase);
				}

				count = 0;
				// JsonConvert.ToString quotes and escapes the reason phrase, so a phrase like Not
				// Found becomes "Not Found" and the reply stays valid JSON.
				return "{\"success\":false, \"status\":\"1000\", \"message\":" + JsonConvert.ToString(response.ReasonPhrase) + "}";
			}
			catch (Exception e)
			{
				App.SetLog(e.Message);

				// Failures are recognised by message text; any message not matched here or below
				// falls through to the generic error reply.
				if(e.Message.Contains("A task was canceled") || e.Message.Contains("The operation was canceled") || e.Message.Contains("An error occurred while sending the request"))
				{
					if (count >= 5 || !reTry)
					{
						return "{\"success\":false, \"status\":\"1000\", \"message\":\"Connection Fail!\"}";
					} 
					else
					{
						count++;
						if (count >= 5) {
							return await PostData (url, false, accessToken, bodyString);
						} else {
							return await PostData (url, true, accessToken, bodyString);
						}
					}
				}
				else if(e.Message.Contains("The SSL connection could not be established"))
				{
					if (count >= 5 || !reTry)
					{
						count = 0;
						return "{\"success\":false, \"status\":\"1000\", \"message\":" + JsonConvert.ToString(e.Message) + "}";
					} 
					else
					{
						count++;
						// Set before the retry so the recursive call builds its client with the
						// certificate callback.
						App.isIgnoreSSLError = true;

						if (count >= 5) {
							return await PostData (url, false, accessToken, bodyString);
						} else {
							return await PostData (url, true, accessToken, bodyString);
						}
					}
				}

				count = 0;
				// Any other exception ends the call with its message as the reply, and the counter
				// is reset.
				return "{\"success\":false, \"status\":\"1000\", \"message\":" + JsonConvert.ToString(e.Message) + "}";
			}
		}

		public static async Task<string> PostJsonData(string url, string bodyString) {
			return await PostJsonData (url, true, RaldeLinUtility.GetAccessToken(), bodyString);
		}

		/// <summary>
		/// Same flow as PostData, but the body goes out as JSON and every error reply also carries
		/// a code field.
		/// </summary>
		static async Task<string> PostJsonData(string url, bool reTry, string accessToken, string bodyString) {

			if (!RaldeLinUtility.HasNetwork()) {
				App.SetLog (Resources.AppResources.fail_msg_connection_exception);
				return "{\"success\":false,\"status\":\"1000\",\"code\":\"1000\",\"message\":\"" + Resources.AppResources.fail_msg_connection_exception + "\"}";
			}

			App.SetLog(url);
			App.SetLog(bodyString);

			try
			{
				HttpClient client;
				if (App.isIgnoreSSLError) {
					client = new HttpClient (new HttpClientHandler {
						ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => {
							return errors == System.Net.Security.SslPolicyErrors.None;
						}
					});
				} else {
					client = new HttpClient ();
				}

				client.Timeout = TimeSpan.FromSeconds(30);
				client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);

				var content = new StringContent(bodyString, Encoding.UTF8, "application/json");
				// Replaces the header that StringContent built with a charset=utf-8 parameter, so
				// the request declares bare application/json while the body bytes stay UTF-8.
				content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

				HttpResponseMessage response = await client.PostAsync(url, content);

				if (response.IsSuccessStatusCode)
				{
					var data = await response.Content.ReadAsStringAsync();
					App.SetLog(data);

					if (!string.IsNullOrEmpty(data) || count >= 5 || !reTry)
					{
						count = 0;
						return data;
					} 
					else
					{
						count++;
						if (count >= 5) {
							return await PostJsonData (url, false, accessToken, bodyString);
						} else {
							return await PostJsonData (url, true, accessToken, bodyString);
						}

					}

				}
				else if(isTokenExpired(response))
				{
					count = 0;
					await AppStoreAPI.AccessTokenVerify();

					if (!string.IsNullOrEmpty (RaldeLinUtility.GetAccessToken())) {
						return await PostJsonData (url, reTry, RaldeLinUtility.GetAccessToken(), bodyString);
					} else {
						App.SetLog ("AccessTokenVerify Error");
						return "{\"success\":false,\"status\":\"1000\",\"code\":\"1000\",\"message\":\"Internal server error!\"}";
					}
				}
				else {
					App.SetLog(response.ReasonPhrase);
				}

				count = 0;
				return "{\"success\":false,\"status\":\"1000\",\"code\":\"1000\",\"message\":" + JsonConvert.ToString(response.ReasonPhrase) + "}";
			}
			catch (Exception e)
			{
				App.SetLog(e.Message);

				if(e.Message.Contains("A task was canceled") || e.Message.Contains("The operation was canceled") || e.Message.Contains("An error occurred while sending the request"))
				{
					if (count >= 5 || !reTry)
					{
						return "{\"success\":false,\"status\":\"1000\",\"code\":\"1000\",\"message\":\"Connection Fail!\"}";
					} 
					else
					{
						count++;
						if (count >= 5) {
							return await PostJsonData (url, false, accessToken, bodyString);
						} else {
							return await PostJsonData (url, true, accessToken, bodyString);
						}
					}
				}
				else if(e.Message.Contains("The SSL connection could not be established"))
				{
					if (count >= 5 || !reTry)
					{
						count = 0;
						return "{\"success\":false,\"status\":\"1000\",\"code\":\"1000\",\"message\":" + JsonConvert.ToString(e.Message) + "}";
					} 
					else
					{
						count++;
						App.isIgnoreSSLError = true;

						if (count >= 5) {
							return await PostJsonData (url, false, accessToken, bodyString);
						} else {
							return await PostJsonData (url, true, accessToken, bodyString);
						}
					}
				}

				count = 0;
				return "{\"success\":false,\"status\":\"1000\",\"code\":\"1000\",\"message\":" + JsonConvert.ToString(e.Message) + "}";
			}
		}

		/// <summary>
		/// Resolves a local path, downloads the URL into it and reports the path in a success
		/// reply, or reports the failure in the shared error shape.
		/// </summary>
		public async Task<string> Download(DownloadProgressChangedDelegate downloadProgressChangedDelegate, string url, string fileName)
		{
			this.downloadProgressChangedDelegate = downloadProgressChangedDelegate;

			if (!RaldeLinUtility.HasNetwork()) {
				App.SetLog (Resources.AppResources.fail_msg_connection_exception);
				return "{\"success\":false, \"status\":\"1000\", \"message\":\"" + Resources.AppResources.fail_msg_connection_exception + "\"}";
			}

			try
			{
				// The platform service signals failure by returning text containing Error: instead
				// of a path.
				string filePath = DependencyService.Get<IRaldeLin>().GetFilePath(fileName);
				if (filePath.Contains("Error:")) {
					return "{\"success\":false, \"status\":\"1000\", \"message\":\"FilePathError: " + filePath + "\"}";
				}

				WebClient client = new WebClient();
				// Subscribed before the download starts so progress events reach the delegate
				// stored above.
				client.DownloadProgressChanged += DownloadProgressChanged;

				// For URLs containing these substrings, the location query is added when
				// IsUserInTW reports false or HasAirWatch is true, except when App.isTest is set.
				if (url.Contains("RaldeLin") || url.Contains("WingHR") || url.Contains("MAPP")) {
					if (DependencyService.Get<IRaldeLin>().IsUserInTW().ToLower().Equals ("false") || DependencyService.Get<IRaldeLin>().HasAirWatch()) {
						if (!App.isTest) {
							url += "?location=china";
						}
					}
				}

				// WebClient writes the file straight to filePath while the await is pending,
				// raising DownloadProgressChanged along the way.
				await client.DownloadFileTaskAsync(new Uri(url), filePath);

				return "{\"success\":true,\"filePath\":\"" + filePath + "\"}";
			}
			catch (Exception e)
			{
				App.SetLog(e.Message);

				// A cancellation or send failure gets the fixed Connection Fail! message; any
				// other exception passes its own escaped message.
				if(e.Message.Contains("A task was canceled") || e.Message.Contains("An error occurred while sending the request")) {
					return "{\"success\":false, \"status\":\"1000\", \"message\":\"Connection Fail!\"}";
				}

				return "{\"success\":false, \"status\":\"1000\", \"message\":" + JsonConvert.ToString(e.Message) + "}";
			}
		}

		void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
			if (downloadProgressChangedDelegate != null) {
				// Content-Length is read first as a fallback for when WebClient reports
				// TotalBytesToReceive as -1 (unknown); without the header (chunked) it stays 0.
				long.TryParse (((WebClient)sender).ResponseHeaders [HttpRequestHeader.ContentLength], out long length);
				// WebClient's own total wins whenever it knows it, so the header value is used
				// only when the total is reported as -1.
				if (e.TotalBytesToReceive != -1) {
					length = e.TotalBytesToReceive;
				}

				downloadProgressChangedDelegate.Invoke (length, e.BytesReceived);
			}
		}

		/// <summary>
		/// The reply as JSON. One that is empty or not JSON (a timeout, a gateway's error page)
		/// gives failed instead, so the caller shows it as the failed request it is.
		/// </summary>
		public static JObject ParseReply(string reply, object failed)
		{
			try
			{
				return JObject.Parse(reply);
			}
			catch (JsonReaderException)
			{
				// FromObject serializes the caller's fallback object, so its properties become the
				// JSON the caller reads.
				return JObject.FromObject(failed);
			}
		}

		/// <summary>
		/// Only the first WWW-Authenticate value is compared, because the loop returns on its first
		/// pass; it matches the fixed message or the same text with the domain name after removing
		/// /mdev_.
		/// </summary>
		static bool isTokenExpired(HttpResponseMessage response) {
			if (response.Headers.Contains ("WWW-Authenticate")) {
				var wwwAuthenticateList = response.Headers.GetValues ("WWW-Authenticate");

				foreach(var wwwAuthenticate in wwwAuthenticateList){
					return tokenExpiredMessage.Equals (wwwAuthenticate) || string.Format ("Bearer realm=\"{0}\",error=\"1003\",error_description=\"The access token is expired.\"", RaldeLinUtility.GetDomainName().Replace("/mdev_","")).Equals (wwwAuthenticate);
				}
			}

			return false;
		}
	}
}
