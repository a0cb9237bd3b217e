/*
 * Moves vehicles between the local model and the backend's Veicoli endpoint: LoadVehicle maps
 * local Vehicles to VehicleDTOs and posts them, and GetVehicle fetches VehicleDTOs and maps them
 * back. Both use the shared BaseAPI options and a fresh AutoMapper built from
 * DtoModelMappingProfilo on each call, and both report failures only on the console.
 */
using AutoMapper;
using LoginPage.DTOs.Models;
using LoginPage.Models;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;

namespace LoginPage.DTOs.Controllers
{
    public static class VeicoliAPIController
    {
        /// <summary>
        /// Same instance as BaseAPI.option.
        /// </summary>
        public static RestClientOptions option = BaseAPI.option;
        /// <summary>
        /// Returns true only for a successful response; an error status or a thrown exception gives
        /// false. An empty list still sends a request, with an empty JSON array as body.
        /// </summary>
        public async static Task<bool> LoadVehicle(List<Vehicle> vehicles)
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("Veicoli", Method.Get);

            Mapper mapper = new Mapper(new MapperConfiguration(c => {
                c.AddProfile<DtoModelMappingProfilo>();
            }));

            List<VehicleDTO> VeicoliDTO = new List<VehicleDTO>();

            foreach (Vehicle vehicle in vehicles)
            {
                VeicoliDTO.Add(mapper.Map<VehicleDTO>(vehicle));
            }

            request.AddJsonBody(VeicoliDTO);

            try
            {
                RestResponse response = await client.PostAsync(request);

                if (response.IsSuccessful)
                {
                    Console.WriteLine(response.Content);
                    return true;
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
            return false;
        }

        /// <summary>
        /// Returns the mapped vehicles, or null on an error status or exception, so callers must
        /// check for null rather than for an empty list.
        /// </summary>
        public async static Task<List<Vehicle>> GetVehicle()
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("Veicoli", Method.Get);

            try
            {
                RestResponse response = await client.GetAsync(request);

                if (response.IsSuccessful)
                {
                    Console.WriteLine(response.Content);

                    Mapper mapper = new Mapper(new MapperConfiguration(c => {
                        c.AddProfile<DtoModelMappingProfilo>();
                    }));

                    // A JSON null body gives a null list, and the loop then throws, which also
                    // ends in the null result.
                    List<VehicleDTO> Veicoli = JsonSerializer.Deserialize<List<VehicleDTO>>(response.Content);
                    List<Vehicle> vehicles = new List<Vehicle>();

                    foreach (VehicleDTO val in Veicoli)
                    {
                        vehicles.Add(mapper.Map<Vehicle>(val));
                    }

                    return vehicles;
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

            return null;
        }
    }
}
