using RestSharp;
using RestSharp.Authenticators;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace LoginPage.DTOs.Controllers
{
    public class BaseAPI
    {
        /// <summary>
        /// Shared endpoint and JWT for clients built from this options object.
        /// </summary>
        public static RestClientOptions option = new RestClientOptions("https://203.0.113.10/api/v1/")
        {
            Authenticator = new JwtAuthenticator("<JWT_TOKEN>")
        };
    }
}
