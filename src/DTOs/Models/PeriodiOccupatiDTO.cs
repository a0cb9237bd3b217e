/*
 * Carries one occupied period for the API, identified by vehicle ID and plate.
 */
using System;

namespace LoginPage.DTOs.Models
{
    internal class PeriodiOccupatiDTO
    {
        private int _idVehicle;
        public int Id { get; set; }
        public int IdVehicle { 
            get { return _idVehicle; } 
            set { 
                _idVehicle = value;
                // Every assignment runs a plate lookup by ID through VehicleController and
                // overwrites Targa, so a Targa set earlier is lost.
                this.Targa = LoginPage.Controllers.VehicleController.GetVehiclePlateById(_idVehicle);
            } 
        }
        public string Targa { get; set; }
        public DateTime DataCarico { get; set; }
        public DateTime DataScarico { get; set; }

        public PeriodiOccupatiDTO() { }

    }
}
