/*
 * Imports bookings from the backend as local Transport objects and uploads local transports as
 * bookings. The two import methods call different endpoints and resolve different amounts: both
 * look up each vehicle ID by plate through VehicleController, but only NewPrenotazioneCambioStato
 * also finds or creates the customer by VAT through CustomerController. Import failures of any
 * kind are written to the console and produce an empty list.
 */
using AutoMapper;
using LoginPage.Controllers;
using LoginPage.DTOs.Models;
using LoginPage.Models;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;

namespace LoginPage.DTOs.Controllers
{
    public class PrenotazioniAPIController
    {
        /// <summary>
        /// Shares the BaseAPI.option instance.
        /// </summary>
        public static RestClientOptions option = BaseAPI.option;
        /// <summary>
        /// Fetches bookings to download, resolving each vehicle id by plate, without marking them
        /// as downloaded; any failure yields an empty list.
        /// </summary>
        public async static Task<List<Transport>> NewPrenotazioneNoCambioStato()
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("NuovePrenotazioni/DaScaricare", Method.Get);

            try
            {
                RestResponse response = await client.GetAsync(request);

                if (response.IsSuccessful)
                {
                    Console.WriteLine(response.Content);

                    // A body that is not a JSON array makes deserialization or the loop below
                    // throw, ending in the catch.
                    List<TransportDTO> prenotazioni = JsonSerializer.Deserialize<List<TransportDTO>>(response.Content);
                    // The mapper is built only after a successful response, once per call.
                    Mapper mapper = new Mapper(new MapperConfiguration(c => {
                        c.AddProfile<DtoModelMappingProfilo>();
                    }));
                    List<Transport> transports = new List<Transport>();

                    foreach (TransportDTO item in prenotazioni)
                    {
                        // Awaiting each continuation adds items one at a time in response order; a
                        // failed lookup makes c.Result throw, so the whole import falls to the
                        // catch.
                        await VehicleController.GetVehicleIdByPlateAsync(item.Targa).ContinueWith(c => {
                            item.idVehicle = c.Result;
                            transports.Add(mapper.Map<Transport>(item));
                        });
                    }

                    return transports;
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
            return new List<Transport>();
        }

        /// <summary>
        /// Fetches new bookings from NuovePrenotazioni and returns them as Transports whose vehicle
        /// and customer are given by ID only, creating any customer whose VAT is not yet stored.
        /// </summary>
        public async static Task<List<Transport>> NewPrenotazioneCambioStato()
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("NuovePrenotazioni", Method.Get);

            try
            {
                RestResponse response = await client.GetAsync(request);

                if (response.IsSuccessful)
                {
                    Console.WriteLine(response.Content);

                    List<TransportDTO> prenotazioni = JsonSerializer.Deserialize<List<TransportDTO>>(response.Content);
                    Mapper mapper = new Mapper(new MapperConfiguration(c => {
                        c.AddProfile<DtoModelMappingProfilo>();
                    }));
                    List<Transport> transports = new List<Transport>();

                    // Any exception in this loop discards the whole batch and returns an empty
                    // list, though customers added in earlier iterations stay saved.
                    foreach (TransportDTO item in prenotazioni)
                    {
                        // idVehicle is set before mapping; a failed lookup makes c.Result throw,
                        // caught below.
                        await VehicleController.GetVehicleIdByPlateAsync(item.Targa).ContinueWith(c => {
                            item.idVehicle = c.Result;
                        });

                        Transport t = mapper.Map<Transport>(item);
                        // Looks up the local customer by the booking's PartitaIva; 0 means no
                        // stored customer has that VAT.
                        int customerId = CustomerController.GetCustomerIdByVAT(item.Cliente.PartitaIva);

                        if (customerId != 0)
                        {
                            t.IDCustomers = customerId;
                        } else
                        {
                            // Unknown customer is saved first, then read back by VAT to get the id
                            // the database assigned; a failed save is caught below.
                            await CustomerController.Add(t.Customer);
                            t.IDCustomers = CustomerController.GetCustomerIdByVAT(t.Customer.VAT);
                        }

                        // Only the IDCustomers key is kept; the returned Transport carries no
                        // Customer object.
                        t.Customer = null;

                        transports.Add(t);
                    }

                    return transports;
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
            return new List<Transport>();
        }

        /// <summary>
        /// Maps each Transport to a TransportDTO and posts the list to NuovePrenotazioni; true only
        /// for a successful response.
        /// </summary>
        public async static Task<bool> LoadPrenotazione(List<Transport> transports)
        {
            using RestClient client = new RestClient(option);

            RestRequest request = new RestRequest("NuovePrenotazioni", Method.Get);

            Mapper mapper = new Mapper(new MapperConfiguration(c => {
                c.AddProfile<DtoModelMappingProfilo>();
            }));

            List<TransportDTO> prenotazioni = new List<TransportDTO>();
            foreach (var val in transports)
            {
                prenotazioni.Add(mapper.Map<TransportDTO>(val));
            }

            // The list is first serialized to a JSON string with System.Text.Json, and that string
            // is passed as the body.
            request.AddJsonBody(JsonSerializer.Serialize(prenotazioni));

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
    }
}
