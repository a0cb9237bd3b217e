/*
 * Backs the window that creates or edits a vehicle. The chosen constructor sets the mode and
 * title, and the Vehicle's PropError event refreshes canAdd. Confirm saves through
 * VehicleController as an add or an update, depending on that mode.
 */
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
        private Vehicle _vehicle;
        /// <summary>
        /// Recomputed from Vehicle.HasErrors on each read; the PropError handlers raise its change
        /// so bindings read it again.
        /// </summary>
        public bool canAdd { get { return !Vehicle.HasErrors; } }
        public string Title
        {
            get { return _title; }
            set { _title = value; PropChanged(nameof(Title)); }
        }
        public Vehicle Vehicle
        {
            get { return _vehicle; }
            set { _vehicle = value; PropChanged(nameof(Vehicle)); }
        }
        public NewEditVehicleViewModel()
        {
            isNew = true;
            // A new vehicle is built with 0 passed to its constructor and is sent to
            // VehicleController.Add as it stands.
            _vehicle = new Vehicle(0);
            _title = "New Vehicle";
            Vehicle.PropError += () => { PropChanged(nameof(canAdd)); };
        }
        public NewEditVehicleViewModel(Vehicle vehicle)
        {
            isNew = false;
            Vehicle = vehicle;
            _title = "Edit Vehicle";
            Vehicle.PropError += () => { PropChanged(nameof(canAdd)); };
        }
        /// <summary>
        /// Callers await the save before they close the window and reload.
        /// </summary>
        public async Task Confirm()
        {
            if (isNew)
            {
                await VehicleController.Add(Vehicle);
            }
            else
            {
                await VehicleController.UpdateVehicle(Vehicle);
            }
        }
        private static bool IsTextAllowed(string text)
        {
            // Accepts any text that double.TryParse reads with NumberStyles.Any in the current
            // culture, e.g. "1.234,5" under an Italian culture; the parsed value is discarded.
            return double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out _);
        }
    }
}
