/*
 * Sends occupied periods derived from transports to the backend: a whole list, a single new one,
 * or a deletion by transport ID. Each call builds its own RestClient over the shared BaseAPI
 * options and, where it needs mapping, a fresh AutoMapper configured with DtoModelMappingProfilo.
 * Results come back as bool: true only for a successful response, false for an error status or any
 * thrown exception, which are only written to the console.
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
    internal class PeriodiOccupatiAPIController
    {
        /// <summary>
        /// Same object as BaseAPI.option, not a copy, so a change made through either field affects
        /// every controller.
        /// </summary>
        public static RestClientOptions option = BaseAPI.option;

        public async static Task<bool> LoadPeriodoOccupato(List<Transport> transports)
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("PeriodiOccupati", Method.Get);

            // A new mapper configuration is built on every call; nothing is cached between calls.
            Mapper mapper = new Mapper(new MapperConfiguration(c => {
                c.AddProfile<DtoModelMappingProfilo>();
            }));

            List<PeriodiOccupatiDTO> PeriodiOccupati = new List<PeriodiOccupatiDTO>();
            foreach(var val in transports)
            {
                // If the profile assigns IdVehicle, that DTO's setter runs a plate lookup for each
                // transport mapped here.
                PeriodiOccupati.Add(mapper.Map<PeriodiOccupatiDTO>(val));
            }

            request.AddJsonBody(PeriodiOccupati);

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
        /// Sends a single transport's period to PeriodiOccupati/new, with the same true/false rules
        /// as the list upload.
        /// </summary>
        public async static Task<bool> LoadNewPeriodoOccupato(Transport transport)
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("PeriodiOccupati/new", Method.Get);

            Mapper mapper = new Mapper(new MapperConfiguration(c => {
                c.AddProfile<DtoModelMappingProfilo>();
            }));

            PeriodiOccupatiDTO periodoOccupato = mapper.Map<PeriodiOccupatiDTO>(transport);
            request.AddJsonBody(periodoOccupato);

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

        public async static Task<bool> DeletePeriodoOccupato(Transport transport)
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("PeriodiOccupati/{id}", Method.Get);
            // The transport's ID fills the {id} segment of the path, so the backend period is
            // addressed by the same ID as the local transport.
            request.AddParameter("id", transport.ID, ParameterType.UrlSegment);

            try
            {
                RestResponse response = await client.DeleteAsync(request);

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
    }
}
