/*
 * Asks the backend's Distanza endpoint for the route between a transport's loading and unloading
 * addresses and returns it as a RouteInfoDTO.
 */
using LoginPage.DTOs.Models;
using LoginPage.Models;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace LoginPage.DTOs.Controllers
{
    public static class GoogleMapsAPIController
    {
        public async static Task<RouteInfoDTO> RequestAsync(Transport transport)
        {

            using RestClient client = new RestClient(BaseAPI.option);


            RestRequest request = new RestRequest("Distanza", Method.Get);
            request.AddParameter("origin", transport.LoadingAddress, ParameterType.QueryString);
            request.AddParameter("destination", transport.UnloadingAddress, ParameterType.QueryString);

            try
            {

                RestResponse response = await client.GetAsync(request);

                // On success the body is deserialized as-is; an error status or a thrown exception
                // is written to the console and falls through to an empty RouteInfoDTO, whose
                // distance and duration hold null text and 0 values, so a failure looks like a
                // zero route to the caller.
                if (response.IsSuccessful)
                {
                    // Handle the response (e.g., deserialize JSON)
                    return JsonSerializer.Deserialize<RouteInfoDTO>(response.Content);
                }
                else
                {
                    Console.WriteLine("Error: " + response.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
            }

            return new RouteInfoDTO();
        }
    }
}
