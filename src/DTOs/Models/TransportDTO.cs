/*
 * Carries a booking in the API's JSON shape, with the vehicle given by plate and the customer as a
 * nested ClienteDTO.
 */
using System;

namespace LoginPage.DTOs.Models
{
    internal class TransportDTO
    {
        /// <summary>
        /// PrenotazioniAPIController fills this from the plate lookup before mapping to Transport.
        /// </summary>
        public int idVehicle { get; set; }
        public string Targa { get; set; }
        public DateTime DataCarico { get; set; }
        public string IndirizzoCarico { get; set; }
        public DateTime DataScarico { get; set; }
        public string IndirizzoScarico { get; set; }
        public double Mc { get; set; }
        public double Kg { get; set; }
        public double Distanza { get; set; }
        public double Importo { get; set; }

        public ClienteDTO Cliente { get; set; }

        public TransportDTO() { }
    }
}
