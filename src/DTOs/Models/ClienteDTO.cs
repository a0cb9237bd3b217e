/*
 * Carries a customer in the booking API's JSON shape, nested in TransportDTO as Cliente;
 * PrenotazioniAPIController matches local customers by its PartitaIva.
 */
namespace LoginPage.DTOs.Models
{
    public class ClienteDTO
    {
        public string RagSoc { get; set; }
        public string Via { get; set; }
        public string Cap { get; set; }
        public string Città { get; set; }
        public string Provincia { get; set; }
        public string Stato { get; set; }
        public string PartitaIva { get; set; }
        public string Telefono { get; set; }
        public string Mail { get; set; }

        public ClienteDTO() { }
    }

}
