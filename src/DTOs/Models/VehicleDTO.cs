/*
 * Carries a vehicle in the API's shape; nullable fields let an absent value stay null rather than
 * becoming zero or false.
 */
namespace LoginPage.DTOs.Models
{
    public class VehicleDTO
    {
        public string Targa { get; set; }
        public double? PortataKg { get; set; }
        public double? PortataMc { get; set; }
        public double? TariffaKm { get; set; }
        public bool? CassoneAperto { get; set; }
        public bool? Portacontainer { get; set; }
        public bool? Ribaltabile { get; set; }
    }
}
