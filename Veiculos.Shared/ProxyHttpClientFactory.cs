/*
 * Builds Flurl HTTP message handlers that send requests through a web proxy at the address given
 * to the constructor.
 */
using Flurl.Http.Configuration;
using System.Net;
using System.Net.Http;

namespace Veiculos.Shared
{
    public class ProxyHttpClientFactory : DefaultHttpClientFactory
    {
        string _address;
        public ProxyHttpClientFactory(string address) => _address = address;

        /// <summary>
        /// A null or whitespace address leaves Proxy null and UseProxy false, so requests connect
        /// directly.
        /// </summary>
        public override HttpMessageHandler CreateMessageHandler() {
            return new HttpClientHandler {
                Proxy = string.IsNullOrWhiteSpace(_address) ? null : new WebProxy(_address),
                UseProxy = !string.IsNullOrWhiteSpace(_address)
            };
        }
    }
}
