using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace OrchardCore.Workflows
{
    /// <summary>
    /// Sends JSON requests to the accounting system's web API and reads each answer's body as the
    /// asked type, whatever its status, since failures come back as a Failure in the body.
    /// </summary>
    public class HttpRequestClient
    {
        private readonly HttpClient _client;

        public HttpRequestClient(HttpClient client)
        {
            _client = client;
        }

        // SendGetRequestAsync
        public Task<T> SendGetRequestAsync<T>(string url, KeyValuePair<string, string> header)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, url), header);
        }

        // SendPostRequestAsync
        public Task<T> SendPostRequestAsync<T>(string url, object data, KeyValuePair<string, string> header = default, string contentType = "application/json")
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, contentType)
            }, header);
        }

        // SendPutRequestAsync
        public Task<T> SendPutRequestAsync<T>(string url, object data, KeyValuePair<string, string> header)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Put, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")
            }, header);
        }

        // SendAsync
        private async Task<T> SendAsync<T>(HttpRequestMessage request, KeyValuePair<string, string> header)
        {
            // The header is added only when it has a key, so Login goes out without one.
            if (!string.IsNullOrEmpty(header.Key))
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            using var response = await _client.SendAsync(request);
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }
}
