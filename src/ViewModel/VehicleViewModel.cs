/*
 * Backs the vehicle page: a list filtered by text and by an availability choice (All, Available,
 * Working), a selection, and add, edit and delete actions. Changing Filter or
 * FilterSearchVehicleChoose reloads through VehicleController.GetAllVehicles. A loop started in
 * the constructor reloads every five seconds and finds the selection again by ID. After add or
 * delete, UpdateVehicleAPI reloads and then sends the vehicle list and all transports' busy
 * periods to the API controllers. LoadVehicle sends the same data without reloading.
 */
using LoginPage.Controllers;
using LoginPage.DTOs.Controllers;
using LoginPage.Models.ModelSupport;
using LoginPage.Models;
using LoginPage.ViewModels;
using LoginPage.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace LoginPage.ViewModel
{
    internal   class VehicleViewModel:BaseViewModel
    {
        
        int _filterSearchVehicleChoose;
        ObservableCollection<FilterSearch> _filterSearchVehicles;
        ObservableCollection<Vehicle> _vehicles;
        string _selectFilterSearchVehicle;

        bool _canDelete;

        Vehicle _vehicleSelected;
        private string _filter = "";

        public int FilterSearchVehicleChoose
        {
            get { return _filterSearchVehicleChoose; }
            // Unlike Filter, this setter raises no change notice; it only starts an unawaited
            // reload with the new choice.
            set { 
                _filterSearchVehicleChoose = value;
               
                    Filtra(); 
             
            }
        }

        

        public ObservableCollection<FilterSearch> FilterSearchVehicles
        {
            get { return _filterSearchVehicles; }
            set { 
                _filterSearchVehicles = value;
                PropChanged("FilterSearchVehicles");
            }
        }

        public ObservableCollection<Vehicle> Vehicles
        {
            get { return _vehicles; }
            set { 
                _vehicles = value;
                PropChanged("Vehicles");
            }
        }
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                PropChanged("Filter");
                Filtra();

            }
        }
        public string SelectFilterSearchVehicle
        {
            get { return _selectFilterSearchVehicle; }
            set { 
                _selectFilterSearchVehicle = value;
                PropChanged("SelectFilterSearchVehicle");
            }
        }
        /// <summary>
        /// Computed on each read. A selected vehicle can be deleted only when
        /// VehicleController.HasTransport reports none for it; with no selection it is false.
        /// </summary>
        public bool CanDelete
        {
            get 
                {
                    if (VehicleSelected!=null)
                    {
                    return !VehicleController.HasTransport(VehicleSelected);
                    }
                else
                {
                return false;
                }
            }
           
        }   
        public Vehicle VehicleSelected
        {
            get { return _vehicleSelected; }
            set { 
                _vehicleSelected=value;
                PropChanged("VehicleSelected");
                // Also announces CanDelete, since its value depends on the selection.
                PropChanged("CanDelete");
            }
        }

        public VehicleViewModel()
        {

            // The first load uses the empty filter and choice 0, the value of the All entry;
            // Vehicles stays null until the call ends.
            VehicleController.GetAllVehicles(Filter, FilterSearchVehicleChoose).ContinueWith(t => Vehicles=new ObservableCollection<Vehicle>(t.Result));


            // The loop starts before the choice list is filled, but its first reload comes only
            // after five seconds.
            BackgroundJob();
            loadFilterSearchVehicles();
        }

        private void loadFilterSearchVehicles()
        {
            FilterSearchVehicles = new ObservableCollection<FilterSearch>();

            FilterSearchVehicles.Add(new FilterSearch() { text = "All", value = 0 });
            FilterSearchVehicles.Add(new FilterSearch() { text = "Available", value = 1 });
            FilterSearchVehicles.Add(new FilterSearch() { text = "Working", value = -1 });
          

            this._filterSearchVehicles = FilterSearchVehicles;
        }

        public async void BackgroundJob()
        {
            while (true)
            {
                await Task.Delay(5000);
                var selected = this.VehicleSelected;
                try
                {
                    await Filtra();
                }
                catch (Exception)
                {
                    // A failed refresh keeps the list shown; the next one tries again.
                    continue;
                }
                if (selected != null)
                {
                    // If the selected vehicle is gone from the new list, the selection becomes
                    // null and CanDelete false.
                    VehicleSelected = Vehicles.FirstOrDefault(s => s.ID == selected.ID);
                }
            }
        }
       
        public async Task Filtra()
        {          
            await VehicleController.GetAllVehicles(Filter,FilterSearchVehicleChoose).ContinueWith(t => { Vehicles = new ObservableCollection<Vehicle>(t.Result); });
        }

        public async Task Add()
        {
            NewEditVehicleView window = new NewEditVehicleView();
            window.ShowDialog();
               // Runs after the dialog closes, so the upload includes any vehicle the dialog
               // saved.
               await UpdateVehicleAPI();  
        }

        public async Task UpdateVehicleAPI()
        {
            // The fleet is sent once the list is reloaded, and the busy periods once the fleet is
            // there; this returns when both uploads are done.
            await Filtra();
            // ToList copies the freshly loaded collection, so the upload sends the list as it
            // stood right after the reload.
            await VeicoliAPIController.LoadVehicle(Vehicles.ToList());
            await PeriodiOccupatiAPIController.LoadPeriodoOccupato(await TransportController.GetAllTransport());

        }

        public async Task Delete()
        {

            if (VehicleSelected != null)
            {  
                    await VehicleController.Delete(VehicleSelected.ID);
                  // Clearing Filter starts its own unawaited reload through the setter;
                  // UpdateVehicleAPI below reloads again before uploading.
                  Filter = "";
                  // Clearing the selection also makes CanDelete false.
                  VehicleSelected = null;
                   await UpdateVehicleAPI();
            }
        }
        public async Task Edit()
        {
            if (VehicleSelected != null)
            {
                NewEditVehicleView window = new NewEditVehicleView(VehicleSelected);
               window.ShowDialog();
               // Only reloads; unlike Add and Delete, it sends nothing to the API.
               await Filtra();
            }
        }

        internal async Task LoadVehicle()
        {
            // Skips the upload while Vehicles is still null before the first load finishes, or
            // when the list is empty.
            if (Vehicles != null && Vehicles.Count() > 0)
            {
                await VeicoliAPIController.LoadVehicle(Vehicles.ToList());
                await PeriodiOccupatiAPIController.LoadPeriodoOccupato(await TransportController.GetAllTransport());
            }
        }
    }
}
