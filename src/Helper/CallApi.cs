using System;
using System.Net.Http;

namespace eOffice.Helper
{
    public class CallApi
    {
        public HttpClient Client { get; }

        /// <summary>
        /// The office IoT service.
        /// </summary>
        public CallApi()
        {
            Client = new HttpClient { BaseAddress = new Uri(ServerAddress("http://203.0.113.10:7778/api/")) };
        }

        public CallApi(string baseUrl, string headerName, string headerValue)
        {
            Client = new HttpClient { BaseAddress = new Uri(ServerAddress(baseUrl)) };
            Client.DefaultRequestHeaders.Add(headerName, headerValue);
        }

        /// <summary>
        /// The setting EOFFICE_SERVER (for instance http://127.0.0.1:5080), where set, takes the
        /// place of the scheme, host and port of every address the app calls; the path stays.
        /// </summary>
        public static string ServerAddress(string address)
        {
            var server = Environment.GetEnvironmentVariable("EOFFICE_SERVER");
            if (string.IsNullOrEmpty(server))
            {
                return address;
            }
            return server.TrimEnd('/') + new Uri(address).PathAndQuery;
        }
    }
}
