/*
 * Drives the window that creates or edits a transport. It loads the vehicle list for the
 * transport, filtered by FilterVehicle, the customers, filtered by FilterCustomer, and route info
 * from the Google Maps controller. The route distance and the chosen vehicle's KMRate give Price.
 * Choosing a vehicle or customer writes its ID into Transport, and CanAdd needs a valid Transport
 * plus both choices. AddTransport copies price and kilometres onto Transport, saves it as new or
 * updated, and then registers its occupied period.
 */
using LoginPage.Controllers;
using LoginPage.DTOs.Controllers;
using LoginPage.DTOs.Models;
using LoginPage.Models;
using LoginPage.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace LoginPage.ViewModels
{
    internal class NewEditTransportViewModel : BaseViewModel
    {
        private string _title;
        private Transport _transport;
        private ObservableCollection<Vehicle> _vehicles;
        private Vehicle _vehicleSelected;
        private string _filterVehicle = "";
        private ObservableCollection<Customer> _customers;
        private string _distance;
        private double _price;
        /// <summary>
        /// Holds the last route lookup; it is null until Ricerca finishes, and the price and
        /// kilometre calculations read it.
        /// </summary>
        private DTOs.Models.RouteInfoDTO _routeInfo;
        private string _filterCustomer = "";
        private Customer _selectedCustomer;
        public string Title
        {
            get => _title;
            set { _title = value; PropChanged("Title"); }
        }
        public Transport Transport
        {
            get => _transport;
            set { _transport = value; PropChanged("Transport"); }
        }
        public ObservableCollection<Vehicle> Vehicles
        {
            get => _vehicles;
            set { _vehicles = value; PropChanged("Vehicles"); }
        }
        public Vehicle VehicleSelected
        {
            get => _vehicleSelected;
            set
            {
                _vehicleSelected = value;
                if (VehicleSelected != null)
                {
                    Transport.IDVehicles = _vehicleSelected.ID;
                    if (_vehicleSelected != null)
                    {
                        if (_vehicleSelected.KMRate != null)
                        {
                            // Price is KMRate per kilometre times the route distance in metres
                            // over 1000, rounded to two places: a rate of 1.5 over 12,345 m gives
                            // 1.5 × 12.345 = 18.5175, stored as 18.52.
                            if (_routeInfo != null)
                                Price = Math.Round((double)_vehicleSelected.KMRate * ((double)_routeInfo.distance.value / 1000), 2);
                        }
                    }
                }
                PropChanged("VehicleSelected");
                // CanAdd depends on the vehicle choice, so its change is raised here.
                PropChanged(nameof(CanAdd));
            }
        }
        public ObservableCollection<Customer> Customers
        {
            get => _customers;
            set { _customers = value; PropChanged("Customers"); }
        }
        public string Distance
        {
            get => _distance;
            set
            {
                _distance = value;
                PropChanged("Distance");
                // Distance is set after each route lookup, so Price is recomputed for the current
                // vehicle whenever the route changes.
                if (_vehicleSelected != null)
                {
                    if (_vehicleSelected.KMRate != null)
                    {
                        Price = Math.Round((double)_vehicleSelected.KMRate * ((double)_routeInfo.distance.value / 1000), 2);
                    }
                }
            }
        }
        public string FilterVehicle
        {
            get => _filterVehicle;
            // Starts Ricerca without awaiting it, which reloads the vehicles and repeats the route
            // lookup.
            set { _filterVehicle = value; PropChanged("FilterVehicle"); Ricerca(); }
        }
        public double Price
        {
            get => _price;
            set { _price = value; PropChanged("Price"); }
        }
        public string FilterCustomer
        {
            get => _filterCustomer;
            set { _filterCustomer = value; PropChanged("FilterCustomer"); LoadCustomer(); }
        }
        public Customer SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                _selectedCustomer = value;
                // A null customer leaves Transport.IDCustomers at its previous value and raises
                // only the CanAdd change.
                if (_selectedCustomer != null)
                {
                    Transport.IDCustomers = SelectedCustomer.ID;
                    PropChanged("SelectedCustomer");
                }
                PropChanged(nameof(CanAdd));
            }
        }

        public bool isNew { get; set; }

        /// <summary>
        /// True only when Transport reports no validation errors and both a customer and a vehicle
        /// are selected.
        /// </summary>
        public bool CanAdd { get { return !Transport.HasErrors && SelectedCustomer != null && VehicleSelected != null; } }

        public NewEditTransportViewModel()
        {
            _title = "Nuovo Trasporto";
            isNew = true;
            _transport = new Transport();
            // The selection starts as a blank Vehicle rather than null, so the vehicle part of
            // CanAdd already holds before the user picks one.
            _vehicleSelected = new Vehicle();
            LoadCustomer();
            // In new mode, vehicles and route are loaded only when Transport raises PropError, so
            // they follow the data as it is entered; CanAdd is refreshed at the same moment.
            Transport.PropError += () => { PropChanged(nameof(CanAdd)); Ricerca(); };
        }
        public NewEditTransportViewModel(Transport transport)
        {
            _title = "Edit Transport";
            _transport = transport;
            isNew = false;
            // In edit mode, each list loads once and the stored IDs pick the matching vehicle and
            // customer through the setters; Ricerca has already fetched the route by then, so
            // setting the vehicle also computes Price.
            Ricerca().ContinueWith((a) => { _vehicleSelected = new Vehicle(); VehicleSelected = Vehicles.FirstOrDefault(v => v.ID == _transport.IDVehicles); });
            LoadCustomer().ContinueWith((a) => { _selectedCustomer = new Customer(); SelectedCustomer = Customers.FirstOrDefault(v => v.ID == _transport.IDCustomers); });
            // Here edits to Transport only refresh CanAdd and do not reload vehicles or the route.
            Transport.PropError += () => { PropChanged(nameof(CanAdd)); };
        }
        public async Task Ricerca()
        {
            // Remembered so the same vehicle, matched by ID, stays chosen once the list is
            // replaced; it is written to the field directly, which skips the setter's price update
            // and notifications.
            Vehicle candidate = VehicleSelected;
            await VehicleController.GetVehicleNewTransport(Transport,FilterVehicle).ContinueWith(c =>
            {
                Vehicles = new ObservableCollection<Vehicle>(c.Result);
                if (candidate != null) _vehicleSelected = Vehicles.FirstOrDefault(v => v.ID == candidate.ID);
            });
            // The route is fetched after the vehicle list, and the Distance setter then recomputes
            // Price from it.
            _routeInfo = await GoogleMapsAPIController.RequestAsync(Transport);
            Distance = _routeInfo.distance.text;
        }
        public async Task LoadCustomer()
        {
            // c.Result rethrows if loading the customers failed.
            await CustomerController.GetCustomers(FilterCustomer).ContinueWith(c => Customers = new ObservableCollection<Customer>(c.Result));
        }
        public async Task<bool> AddTransport()
        {
            if (CanAdd)
            {
                if (isNew)
                {
                    // Both branches store Price and convert the route metres to kilometres rounded
                    // to two places, e.g. 12,345 becomes 12.35; only new transports get the
                    // logged-in employee ID.
                    Transport.InvoiceAmount = Price;
                    Transport.KmTravelled = Math.Round(_routeInfo.distance.value / 1000d, 2);
                    Transport.IDEmployees = Models.ModelSupport.EmployeeLogged.idEmployee;
                    await TransportController.AddTransport(Transport);
                    // The occupied period is registered after the save in both modes; when CanAdd
                    // is false nothing is saved and false is returned.
                    await PeriodiOccupatiAPIController.LoadNewPeriodoOccupato(Transport);
                    return true;
                }
                else
                {
                    Transport.InvoiceAmount = Price;
                    Transport.KmTravelled = Math.Round(_routeInfo.distance.value / 1000d, 2);
                    await TransportController.UpdateTransport(Transport);
                    await PeriodiOccupatiAPIController.LoadNewPeriodoOccupato(Transport);
                    return true;
                }
            }
            else return false;
        }
    }
}
