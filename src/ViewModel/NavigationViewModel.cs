/*
 * Holds the page currently shown and swaps it through four commands. Each command replaces
 * CurrentView with a newly created view or view model. The setter notifies bindings so the
 * displayed content changes. The constructor wires the commands and shows the home page first.
 */
using LoginPage.Utilities;
using LoginPage.Views;
using System.Windows.Input;
using LoginPage.ViewModels;

namespace LoginPage.ViewModel
{
  public  class NavigationViewModel : BaseViewModel
    {
        private object currentView;

        /// <summary>
        /// Typed as object because it holds both view models and view controls; each navigation
        /// creates a new instance, so a page keeps no state between visits.
        /// </summary>
        public object CurrentView
        {
            get { return currentView; }
            set
            {
                currentView = value;
                OnPropertyChanged(nameof(CurrentView));
            }
        }

        public ICommand HomeCommand { get; set; }
        public ICommand CustomersCommand { get; set; }
        public ICommand VehiclesCommand { get; set; }
        public ICommand TransportsCommand { get; set; }
        

        private void Home(object obj) => CurrentView = new HomeViewModel();
        private void Customer(object obj) => CurrentView = new Customers();
        private void Vehicle(object obj) => CurrentView = new VehicleView();
        private void Transports(object obj) => CurrentView = new TransportView();
        

        public NavigationViewModel()
        {
            HomeCommand = new RelayCommand(Home, null);
            CustomersCommand = new RelayCommand(Customer, null);
            VehiclesCommand = new RelayCommand(Vehicle, null);
            TransportsCommand = new RelayCommand(Transports, null);
           

            // Startup Page
            CurrentView = new HomeViewModel();
        }
    }
}
