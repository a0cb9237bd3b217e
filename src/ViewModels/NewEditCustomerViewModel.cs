using LoginPage.Controllers;
using LoginPage.Models;
using System;
using System.Threading.Tasks;

namespace LoginPage.ViewModels
{
    /// <summary>
    /// view model per la vista NewEditCustomer
    /// </summary>
    internal class NewEditCustomerViewModel : BaseViewModel
    {
        private bool isNew;

        private Customer _customer;
        public Customer Customer
        {
            get => _customer;
            set
            {
                _customer = value;
                PropChanged(nameof(Customer));
            }
        }

        /// <summary>
        /// Throws if Customer is null. It is refreshed through PropError.
        /// </summary>
        public bool CanAdd => !Customer.HasErrors;

        /// <summary>
        /// Costruttore per un nuovo cliente
        /// </summary>
        public NewEditCustomerViewModel()
        {
            isNew = true;
            Customer = new Customer();
            // PropError is subscribed in both constructors, so CanAdd is raised again whenever
            // errors change.
            Customer.PropError += () => PropChanged(nameof(CanAdd));
        }

        /// <summary>
        /// Costruttore per la modifica del cliente
        /// </summary>
        /// <param name="customer">cliente da modificare</param>
        public NewEditCustomerViewModel(Customer customer)
        {
            isNew = false;
            // The same instance is kept, not a copy, so the caller's object is the one that gets
            // edited.
            Customer = customer;
            Customer.PropError += () => PropChanged(nameof(CanAdd));
        }

        /// <summary>
        /// chiama il metodo appropriato tra l'aggiunta o la modifica del cliente
        /// </summary>
        public async Task Conferma()
        {
            // isNew is fixed by the constructor used: the parameterless one adds, the one taking a
            // customer edits.
            if (isNew)
            {
                await CustomerController.Add(Customer); //aggiunge il cliente nuovo 
            }
            else
            {
                await CustomerController.Edit(Customer); //modifica il cliente esistente  
            }
        }
    }
}
