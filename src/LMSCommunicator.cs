/*
 * Performs the adapter's HTTP exchanges with HttpWebRequest, in three variants that differ mainly
 * in how the body is built: a raw string, a list of form pairs, or a login and password. Each
 * authenticates with Basic credentials whose user name is the LMSKey app setting and whose
 * password is empty, then reads the whole reply as a UTF-8 string. A WebException returns the
 * error response's body, or an empty string if there is no response. Other exceptions are logged
 * and give an empty string, which callers treat as no answer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Configuration;
using System.Web;
using log4net;

namespace LMSAdapter
{
    public class LMSCommunicator
    {

        private ILog LOG;
        public LMSCommunicator()
        {
            LOG = log4net.LogManager.GetLogger(typeof(LMSCommunicator));
        }

        /// <summary>
        /// Sends postData, if any, as the body with the given verb and content type. The callers
        /// shown use it for GETs with empty postData and an empty content type.
        /// </summary>
        public string SendHTTPRequest(string url, string method, string postData, string contentType)
        {
            string responseFromServer = string.Empty;
            try
            {
                Uri uri = new Uri(url);
                // Parsing into a Uri first rejects a malformed URL with UriFormatException, which
                // the general catch turns into an empty result. The same Uri also keys the
                // credential cache.
                HttpWebRequest request = WebRequest.Create(uri + "") as HttpWebRequest;
                request.Method = method;
                // The LMSKey setting is the Basic user name, paired with an empty password.
                NetworkCredential credentials = new NetworkCredential(ConfigurationManager.AppSettings["LMSKey"], string.Empty);
                CredentialCache credentialCache = new CredentialCache();
                // Registered only for the Basic scheme and this URI, so the credentials are
                // offered only under that scheme to that address.
                credentialCache.Add(uri, "Basic", credentials);
                request.Credentials = credentialCache;
                request.ContentType = contentType;
                // Only this variant disables keep-alive; the other two leave the default.
                request.KeepAlive = false;

                // Logs the URL and the body length, but not the body itself.
                LOG.Info("URL " + url + " POST DATA LENGTH " + (postData == null ? 0 : postData.Length));

                if (!String.IsNullOrEmpty(postData))
                {
                    // The body is UTF-8-encoded, as JSON is. Form bodies are already URL-encoded,
                    // so they are ASCII either way.
                    byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                    request.ContentLength = byteArray.Length;
                    Stream dataStream = request.GetRequestStream();
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    dataStream.Close();
                }


                // A non-success status makes GetResponse throw a WebException, which is handled
                // below.
                WebResponse response = request.GetResponse();
                Stream dataStreamResponse = response.GetResponseStream();
                // The JSON reply is decoded as UTF-8.
                StreamReader reader = new StreamReader(dataStreamResponse, System.Text.Encoding.UTF8);
                responseFromServer = reader.ReadToEnd();
                dataStreamResponse.Close();
                response.Close();
            }
            catch (WebException ex)
            {
                string responseText = string.Empty;
                // Response is null when no HTTP reply arrived at all, such as a connection
                // failure, leaving the result empty.
                if (ex.Response != null)
                {
                    using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                    {
                        responseText = reader.ReadToEnd();
                    }
                }
                LOG.Error(ex);
                // Returning the error body lets callers deserialize it like a normal reply and
                // read success from it.
                return responseText;
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            // Still empty when a non-web exception was caught before the reply was read.
            return responseFromServer;
        }

        /// <summary>
        /// Despite the name, the verb comes from method; UpdateUserCourseDetails passes POST.
        /// </summary>
        public string SendHTTPPUTRequest(string url, string method, List<KeyValuePair<string, string>> keyValuePair, string contentType)
        {
            string responseFromServer = string.Empty;
            try
            {
                Uri uri = new Uri(url);
                HttpWebRequest request = WebRequest.Create(uri + "") as HttpWebRequest;
                request.Method = method;
                NetworkCredential credentials = new NetworkCredential(ConfigurationManager.AppSettings["LMSKey"], string.Empty);
                CredentialCache credentialCache = new CredentialCache();
                credentialCache.Add(uri, "Basic", credentials);
                request.Credentials = credentialCache;
                request.ContentType = contentType;
                string postData = string.Empty;
                foreach (KeyValuePair<string, string> item in keyValuePair)
                {
                    // Each pair is URL-encoded and followed by '&', so UserId 42 and Force True
                    // give UserId=42&Force=True&. Spaces encode as '+'.
                    postData += HttpUtility.UrlEncode(item.Key) + "=" + HttpUtility.UrlEncode(item.Value) + "&";
                }

                // An empty list leaves postData empty, so no body is written. A null list throws
                // in the loop, and the general catch turns that into an empty result.
                if (!String.IsNullOrEmpty(postData))
                {
                    // URL-encoding leaves only ASCII characters, so the ASCII bytes lose nothing.
                    byte[] byteArray = Encoding.ASCII.GetBytes(postData);
                    request.ContentLength = byteArray.Length;
                    Stream dataStream = request.GetRequestStream();
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    dataStream.Close();
                }
                WebResponse response = request.GetResponse();
                Stream dataStreamResponse = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStreamResponse, System.Text.Encoding.UTF8);
                responseFromServer = reader.ReadToEnd();
                dataStreamResponse.Close();
                response.Close();
            }
            catch (WebException ex)
            {
                string responseText = string.Empty;
                if (ex.Response != null)
                {
                    using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                    {
                        responseText = reader.ReadToEnd();
                    }
                }
                LOG.Error(ex);
                return responseText;
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return responseFromServer;
        }

        /// <summary>
        /// This method used to generate Auto login URL
        /// </summary>
        /// <param name="url">string type url</param>
        /// <param name="method">string type method</param>
        /// <param name="contentType">string type Conetentype</param>
        /// <param name="loginName">string type loginName</param>
        /// <param name="password">string type password</param>
        public string SendHTTPPOSTRequest(string url, string method, string contentType, string loginName, string password)
        {
            string responseFromServer = string.Empty;
            try
            {
                Uri uri = new Uri(url);
                HttpWebRequest request = WebRequest.Create(uri + "") as HttpWebRequest;
                request.Method = method;
                NetworkCredential credentials = new NetworkCredential(ConfigurationManager.AppSettings["LMSKey"], string.Empty);
                CredentialCache credentialCache = new CredentialCache();
                credentialCache.Add(uri, "Basic", credentials);
                request.Credentials = credentialCache;
                request.ContentType = contentType;
                string postData = string.Empty;
                // With loginName "a b" and password "x&y", the body is login=a+b&password=x%26y;
                // encoding stops an '&' inside a value from splitting the pair.
                postData += HttpUtility.UrlEncode("login") + "=" + HttpUtility.UrlEncode(loginName) + "&";
                postData += HttpUtility.UrlEncode("password") + "=" + HttpUtility.UrlEncode(password);
                // Always true, since the literal key names alone make postData non-empty.
                if (!String.IsNullOrEmpty(postData))
                {
                    byte[] byteArray = Encoding.ASCII.GetBytes(postData);
                    request.ContentLength = byteArray.Length;
                    Stream dataStream = request.GetRequestStream();
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    dataStream.Close();
                }
                WebResponse response = request.GetResponse();
                Stream dataStreamResponse = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStreamResponse, System.Text.Encoding.UTF8);
                responseFromServer = reader.ReadToEnd();
                dataStreamResponse.Close();
                response.Close();
            }
            catch (WebException ex)
            {
                string responseText = string.Empty;
                if (ex.Response != null)
                {
                    using (var reader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                    {
                        responseText = reader.ReadToEnd();
                    }
                }
                LOG.Error(ex);
                return responseText;
            }
            catch (Exception ex)
            {
                LOG.Error(ex);
            }
            return responseFromServer;
        }
    }
}
