/*
 * Posts a form-encoded body with a bearer token and returns the reply text, or a JSON failure
 * object with status "1000". The public overload turns retrying on, and the private one calls
 * itself again when a successful reply is empty or the request times out or fails to send. A
 * static counter shared by every call limits this to five retries, and each path that finally
 * returns resets it to zero.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RaldeLin
{
    public class AndroidWebService
    {
        /// <summary>
        /// Static, so calls running at the same time add to the same retry count.
        /// </summary>
        static int count = 0;


        public static async Task<string> PostData(string url,string accessToken, string bodyString)
        {
            return await PostData(url, true, accessToken,bodyString);
        }

        private static async Task<string> PostData(string url, bool reTry,string accessToken,string bodyString)
        {
            App.SetLog(url);
            App.SetLog(bodyString);
            try
            {
                
                // A new client is built on every attempt, so the 30-second timeout applies to each
                // attempt separately.
                HttpClient client = new HttpClient();
                client.Timeout = TimeSpan.FromSeconds(30);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var reqContent = new StringContent(bodyString, Encoding.UTF8, "application/x-www-form-urlencoded");

                var response = await client.PostAsync(url, reqContent);
                if (response.IsSuccessStatusCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    App.SetLog(data);

                    // Trace: with count at 0, each empty reply raises it by one; when it reaches
                    // 5, the sixth attempt runs with reTry false and returns whatever it gets.
                    if ((string.IsNullOrEmpty(data) && count < 5) && reTry)
                    {
                        count++;
                        if (count >= 5)
                        {
                            return await PostData(url, false, accessToken, bodyString);
                        }
                        else
                        {
                            return await PostData(url, true, accessToken, bodyString);
                        }
                        
                    }

                    count = 0;
                    return data;
                }
                else
                {
                    App.SetLog(response.ReasonPhrase);
                    count = 0;
                    // Non-success replies are never retried; the reason phrase is escaped as a JSON
                    // string.
                    return "{\"success\":false, \"status\":\"1000\", \"message\":" + JsonConvert.ToString(response.ReasonPhrase) + "}";
                }

            }
            catch (Exception ex)
            {
                App.SetLog(ex.Message);
                // Errors are matched by their message text; a client timeout shows up as a
                // cancelled task.
                if (ex.Message.Contains("A task was canceled") || ex.Message.Contains("An error occurred while sending the request"))
                {
                    if (count < 5 && reTry)
                    {
                        count++;
                        if (count >= 5)
                        {
                            return await PostData(url, false, accessToken, bodyString);
                        }
                        else
                        {
                            return await PostData(url, true, accessToken, bodyString);
                        }
                        
                    }
                    else
                    {
                        count = 0;
                        // After the retries are used up, the failure message is fixed rather than
                        // taken from the exception.
                        return "{\"success\":false, \"status\":\"1000\", \"message\":\"" + "Connection Fail!" + "\"}";
                    }
                }
                
                // Any other exception is not retried and returns its own message.
                count = 0;
                return "{\"success\":false, \"status\":\"1000\", \"message\":" + JsonConvert.ToString(ex.Message) + "}";
            }
        }
    }
}
