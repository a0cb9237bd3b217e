/*
 * Holds the customer list for a view and loads it by filter text through CustomerController. The
 * list is reloaded whenever Filter changes, after Delete, Add or Edit, and about once a minute in
 * the background. Each reload swaps in a new Customers collection instead of editing the old one,
 * so the selection has to be found again by ID. CanDelete asks the controller on every read
 * whether the selected customer has a transport.
 */
using LoginPage.Controllers;
using LoginPage.Models;
using LoginPage.Models.ModelSupport;
using LoginPage.ViewModels;
using LoginPage.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;


namespace LoginPage.ViewModel
{
    public class CustomerViewModel : BaseViewModel
    {
        private int _error;
        public int Error { get { return _error; } set { _error = value; } }

        private bool isNew;

        private string _filter = "";
        /// <summary>
        /// Setting Filter starts Filtra without awaiting it, so the list changes some time after
        /// the setter returns.
        /// </summary>
        public string Filter { get { return _filter; } set { _filter = value; PropChanged(nameof(Filter)); Filtra(); } }

        private System.Collections.ObjectModel.ObservableCollection<Customer> _customers;
        public System.Collections.ObjectModel.ObservableCollection<Customer> Customers
        {
            get
            {
                return _customers;
            }
            set
            {
                _customers = value;
                PropChanged(nameof(Customers));
            }
        }

        private Customer _selectedCustomer;
        public Customer SelectedCustomer
        {
            get { return _selectedCustomer; }
            set
            {
                _selectedCustomer = value;
                PropChanged(nameof(SelectedCustomer));
                // CanDelete depends on the selection, so its change is raised here as well.
                PropChanged(nameof(CanDelete));
            }
        }


        /// <summary>
        /// Calls the controller on each read; it is false when nothing is selected or when the
        /// customer has a transport.
        /// </summary>
        public bool CanDelete { get { return SelectedCustomer != null && !CustomerController.HasTransport(SelectedCustomer); } }

        public CustomerViewModel()
        {
            // The first load uses the empty filter; Customers stays null until this task finishes,
            // and c.Result rethrows if the load failed.
            CustomerController.GetCustomers(Filter).ContinueWith(c => Customers = new System.Collections.ObjectModel.ObservableCollection<Customer>(c.Result));
            BackgroundJob();
        }
        /// <summary>
        /// Waits 60 seconds, reloads, then calls itself, so the cycle repeats about once a minute;
        /// being async void, it cannot be awaited by a caller.
        /// </summary>
        public async void BackgroundJob()
        {
            await Task.Delay(60000);
            // Captured before the reload because Filtra replaces the objects; if ID 7 was
            // selected, ID 7 is looked up in the new list, and the selection becomes null if it is
            // gone.
            Customer selected = SelectedCustomer;
            try
            {
                await Filtra();
            }
            catch (Exception)
            {
                // A failed reload keeps the list shown; the next one tries again.
            }
            if (selected != null)
                SelectedCustomer = Customers.FirstOrDefault(s => s.ID == selected.ID);
            BackgroundJob();
        }
        public async Task Filtra()
        {
            List<Customer> customers = await CustomerController.GetCustomers(Filter);
            Customers = new System.Collections.ObjectModel.ObservableCollection<Customer>(customers);
        }

        public async Task Delete()
        {
            if (SelectedCustomer != null)
            {

                // The result goes into _error directly, so no change is raised for Error.
                _error = await CustomerController.Delete(SelectedCustomer.ID);
                // Clearing Filter already starts an unawaited reload; the awaited Filtra below
                // makes the method finish only after a load.
                Filter = "";
                SelectedCustomer = null;
                await Filtra();
            }
        }
        public async Task Add()
        {
            NewEditCustomer window = new LoginPage.Views.NewEditCustomer();
            // ShowDialog blocks until the window closes, so the reload sees whatever the dialog
            // saved.
            window.ShowDialog();
            await Filtra();
        }

        public async Task Edit()
        {
            NewEditCustomer window = new LoginPage.Views.NewEditCustomer(SelectedCustomer);
            window.ShowDialog();
            await Filtra();
        }
    }
}
