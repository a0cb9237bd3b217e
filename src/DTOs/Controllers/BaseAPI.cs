/*
 * Holds the one RestClientOptions object shared by the API controllers: the base URL from the
 * ApiBaseUrl app setting, plus a fixed JWT bearer authenticator.
 */
using RestSharp;
using RestSharp.Authenticators;
using System.Configuration;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace LoginPage.DTOs.Controllers
{
    public class BaseAPI
    {
        public static RestClientOptions option = new RestClientOptions(ConfigurationManager.AppSettings["ApiBaseUrl"])
        {
            Authenticator = new JwtAuthenticator("<JWT_TOKEN>")
        };
    }
}
