/*
 * Converts between the domain models Vehicle, Customer and Transport and the DTOs exchanged with
 * the service. AutoMapper reads these registrations when the profile is loaded into its
 * configuration. Each map lists explicit bindings because the two sides use different member
 * names; any destination member not listed falls back to AutoMapper's name matching. Vehicle,
 * Customer and Transport are mapped in both directions. Transport also has a one-way projection
 * into PeriodiOccupatiDTO.
 */
using AutoMapper;
using LoginPage.DTOs.Models;
using LoginPage.Models;
using System.Data.Common;

namespace LoginPage.DTOs
{
    class DtoModelMappingProfilo : Profile
    {
        /// <summary>
        /// Every map is registered in this constructor. AutoMapper builds its configuration only
        /// after the whole profile is read, so a nested map such as Cliente can use a map declared
        /// further down.
        /// </summary>
        public DtoModelMappingProfilo()
        {
            // Each binding pairs a renamed member. If a member is added to Vehicle or VehicleDTO,
            // the map below needs the matching binding too, or the value is lost in one direction.
            CreateMap<LoginPage.Models.Vehicle, DTOs.Models.VehicleDTO>()
            .ForMember(d => d.Targa, opt => opt.MapFrom(f => f.Plate))
            .ForMember(d => d.PortataKg, opt => opt.MapFrom(f=> f.MaxLoadKG))
            .ForMember(d => d.PortataMc, opt => opt.MapFrom(f => f.MaxLoadM3))
            .ForMember(d=>d.TariffaKm, opt =>opt.MapFrom(f=>f.KMRate))
            .ForMember(d=> d.CassoneAperto, opt => opt.MapFrom(f=> f.IsCaissonOpen))
            .ForMember(d=> d.Portacontainer, opt => opt.MapFrom(f=> f.HasContainer))
            .ForMember( d=> d.Ribaltabile, opt=> opt.MapFrom(f=>f.IsFlippable));

            // Mirror of the map above with source and target swapped. A DTO coming back from the
            // UI or service only fills the members bound here or matched by name.
            CreateMap<DTOs.Models.VehicleDTO,LoginPage.Models.Vehicle>()
            .ForMember(d => d.Plate, opt => opt.MapFrom(f => f.Targa))
            .ForMember(d => d.MaxLoadKG, opt => opt.MapFrom(f => f.PortataKg))
            .ForMember(d => d.MaxLoadM3, opt => opt.MapFrom(f => f.PortataMc))
            .ForMember(d => d.KMRate, opt => opt.MapFrom(f => f.TariffaKm))
            .ForMember(d => d.IsCaissonOpen, opt => opt.MapFrom(f => f.CassoneAperto))
            .ForMember(d => d.HasContainer, opt => opt.MapFrom(f => f.Portacontainer))
            .ForMember(d => d.IsFlippable, opt => opt.MapFrom(f => f.Ribaltabile));

            // Mail has the same name on both sides, so name matching would give the same result as
            // its explicit binding.
            CreateMap<LoginPage.Models.Customer, DTOs.Models.ClienteDTO>()
            .ForMember(d => d.RagSoc, opt => opt.MapFrom(f => f.BusinessName))
            .ForMember(d=> d.Via, opt=> opt.MapFrom(f=>f.Street))
            .ForMember(d=>d.Cap, opt=>opt.MapFrom(f=>f.PostalCode))
            .ForMember(d=>d.Città, opt=>opt.MapFrom(f=>f.City))
            .ForMember(d=>d.Provincia, opt=>opt.MapFrom(f=>f.Province))
            .ForMember(d=>d.PartitaIva, opt=>opt.MapFrom(f=>f.VAT))
            .ForMember(d=>d.Telefono, opt=>opt.MapFrom(f=>f.Phone))
            .ForMember(d=>d.Mail, opt=>opt.MapFrom(f=>f.Mail))
            .ForMember(d=>d.Stato, opt=>opt.MapFrom(f=>f.State));

            // Reverse of the map above, and used for the nested Cliente when a TransportDTO
            // becomes a Transport. Keep the two lists in step.
            CreateMap<DTOs.Models.ClienteDTO,LoginPage.Models.Customer>()
            .ForMember(d => d.BusinessName, opt => opt.MapFrom(f => f.RagSoc))
            .ForMember(d => d.Street, opt => opt.MapFrom(f => f.Via))
            .ForMember(d => d.PostalCode, opt => opt.MapFrom(f => f.Cap))
            .ForMember(d => d.City, opt => opt.MapFrom(f => f.Città))
            .ForMember(d => d.Province, opt => opt.MapFrom(f => f.Provincia))
            .ForMember(d => d.VAT, opt => opt.MapFrom(f => f.PartitaIva))
            .ForMember(d => d.Phone, opt => opt.MapFrom(f => f.Telefono))
            .ForMember(d => d.Mail, opt => opt.MapFrom(f => f.Mail))
            .ForMember(d => d.State, opt => opt.MapFrom(f => f.Stato));

            // Orders are read from the service in this direction and sent back through the reverse
            // map below. The nested Cliente is converted through the ClienteDTO to Customer map
            // above, and back through the Customer to ClienteDTO map.
            CreateMap<DTOs.Models.TransportDTO, LoginPage.Models.Transport>()
            .ForMember(d => d.IDVehicles, opt=> opt.MapFrom(f => f.idVehicle))
            .ForMember(d=> d.LoadingData, opt=> opt.MapFrom(f=>f.DataCarico))
            .ForMember(d=>d.LoadingAddress, opt=>opt.MapFrom(f=>f.IndirizzoCarico))
            .ForMember(d=>d.UnloadingData, opt=>opt.MapFrom(f=>f.DataScarico))
            .ForMember(d=>d.UnloadingAddress, opt=>opt.MapFrom(f=>f.IndirizzoScarico))
            .ForMember(d => d.M3, opt => opt.MapFrom(f => f.Mc))
            .ForMember(d => d.KG, opt => opt.MapFrom(f => f.Kg))
            .ForMember(d => d.KmTravelled, opt => opt.MapFrom(f => f.Distanza))
            .ForMember(d => d.InvoiceAmount, opt => opt.MapFrom(f => f.Importo))
            .ForMember(d => d.Customer, opt => opt.MapFrom(f => f.Cliente));

            // Targa is flattened from Vehicle.Plate. AutoMapper null-checks MapFrom expressions,
            // so a Transport loaded without its Vehicle yields a null Targa rather than an
            // exception. The opposite map has no binding for Targa, so a plate set on the DTO is
            // not written back.
            CreateMap<LoginPage.Models.Transport, DTOs.Models.TransportDTO>()
            .ForMember(d => d.idVehicle, opt => opt.MapFrom(f => f.IDVehicles))
            .ForMember(d => d.Targa, opt => opt.MapFrom(f => f.Vehicle.Plate))
            .ForMember(d => d.DataCarico, opt => opt.MapFrom(f => f.LoadingData))
            .ForMember(d => d.IndirizzoCarico, opt => opt.MapFrom(f => f.LoadingAddress))
            .ForMember(d => d.DataScarico, opt => opt.MapFrom(f => f.UnloadingData))
            .ForMember(d => d.IndirizzoScarico, opt => opt.MapFrom(f => f.UnloadingAddress))
            .ForMember(d => d.Mc, opt => opt.MapFrom(f => f.M3))
            .ForMember(d => d.Kg, opt => opt.MapFrom(f => f.KG))
            .ForMember(d => d.Distanza, opt => opt.MapFrom(f => f.KmTravelled))
            .ForMember(d => d.Importo, opt => opt.MapFrom(f => f.InvoiceAmount))
            .ForMember(d => d.Cliente, opt => opt.MapFrom(f => f.Customer));
            
            // One-way projection that keeps only the id, the vehicle id and the loading and
            // unloading dates. No reverse map is registered, so mapping a PeriodiOccupatiDTO to a
            // Transport is not configured here.
            CreateMap<LoginPage.Models.Transport, DTOs.Models.PeriodiOccupatiDTO>()
                .ForMember(d => d.Id, opt => opt.MapFrom(f => f.ID))
                .ForMember(d => d.IdVehicle, opt => opt.MapFrom(f => f.IDVehicles))
                .ForMember(d => d.DataCarico, opt => opt.MapFrom(f => f.LoadingData))
                .ForMember(d => d.DataScarico, opt => opt.MapFrom(f => f.UnloadingData));

        }
    }
}
