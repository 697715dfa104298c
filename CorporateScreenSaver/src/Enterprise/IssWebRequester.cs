/*
 * Downloads one remote file on a background task, sending fixed identification headers and
 * requiring an IssMD5 header on the response. The start of the body is then written to debug
 * output. Start must run first, since it loads the configuration whose base URI WebRequestor
 * reads. Any exception is caught and logged.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Threading;
using CorporateScreenSaver.Data.Xml;
using XClasses;

namespace CorporateScreenSaver.Enterprise
{
    class IssWebRequester
    {
        private ApplicationConfiguration _config;
        private HttpClient _webClient;

        public void Start()
        {
            _config = Global.AppConfig();
            WebRequestor();
        }

        private void WebRequestor()
        {
            // The file name is appended directly to RemoteUri, so the configured value must end
            // with a path separator.
            Task download = 
                new Task(()=> Download(new Uri(_config.RemoteUri + "bird3.jpg")));
            download.Start();
        }

        private async void Download(Uri url)
        {
            try
            {
                using (var wc = new HttpClient())
                {
                    wc.DefaultRequestHeaders.Add("FingerPrint", "qwe");
                    wc.DefaultRequestHeaders.Add("ClientVersion", "1.0.0.0");
                    wc.DefaultRequestHeaders.Add("MachineName", "asd");
                    wc.DefaultRequestHeaders.Add("IpAddress", "192.168.1.1");
                    wc.DefaultRequestHeaders.Add("ChallengeKey", "asd");

                    using (var response = await wc.GetAsync(url))
                    using (var content = response.Content)
                    {
                        // Only the first value of the IssMD5 header is used.
                        var MD5OfContent = response.Headers.FirstOrDefault(x => x.Key.Equals("IssMD5")).Value.ToList()[0];

                        if (string.IsNullOrWhiteSpace(MD5OfContent))
                            throw new Exception(
                                $"Null MD5 in downloading content from server {url.ToString()}");

                        var xmlstring = await content.ReadAsStringAsync();
                        // The 50-character minimum keeps the Substring below in range.
                        if (xmlstring != null && xmlstring.Length >= 50)
                        {
                            Debug.WriteLine(xmlstring.Substring(0, 50) + "..");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures reach only debug output, and callers of Start get no result or error.
                Debug.WriteLine(ex.Message);
            }
        }

        #region Protected

        private string GenerateFingerPrint()
        {
            return FingerPrint.Value();
        }

        #endregion
    }
}
