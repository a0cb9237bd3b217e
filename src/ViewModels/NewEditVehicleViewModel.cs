using System;
using System.Threading.Tasks;
using LoginPage.Controllers;
using LoginPage.Models;
using LoginPage.Views;

namespace LoginPage.ViewModels
{
    class NewEditVehicleViewModel : BaseViewModel
    {
        private bool isNew;
        private bool _canAdd;
        private string _title;
        private Vehicle _vehicles;
        /// <summary>
        /// Tracks Vehicle validation only. The PropError handlers raise change notification for it.
        /// </summary>
        public bool canAdd { get { return !Vehicles.HasErrors; } }
        public string Title
        {
            get { return _title; }
            set { _title = value; PropChanged(nameof(Title)); }
        }
        public Vehicle Vehicles
        {
            get { return _vehicles; }
            set { _vehicles = value; PropChanged(nameof(Vehicles)); }
        }
        public NewEditVehicleViewModel()
        {
            isNew = true;
            _vehicles = new Vehicle(0);
            _title = "New Vehicle";
            Vehicles.PropError += () => { PropChanged(nameof(canAdd)); };
        }
        public NewEditVehicleViewModel(Vehicle vehicle)
        {
            isNew = false;
            Vehicles = vehicle;
            _title = "Edit Vehicle";
            Vehicles.PropError += () => { PropChanged(nameof(canAdd)); };
        }
        /// <summary>
        /// Callers await the save before they close the window and reload.
        /// </summary>
        public async Task Confirm()
        {
            if (isNew)
            {
                await VehicleController.Add(Vehicles);
            }
            else
            {
                await VehicleController.UpdateVehicle(Vehicles);
            }
        }
        private static bool IsTextAllowed(string text)
        {
            // NumberStyles.Any also accepts thousands separators, currency symbols and exponents
            // in the current culture.
            return double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out _);
        }
    }
}
