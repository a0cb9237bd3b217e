/*
 * Dialog for creating or editing a customer. The parameterless constructor starts a new customer,
 * and the constructor taking a Customer edits that instance. Confirm saves through the view model
 * and then closes; Cancel only closes.
 */
using LoginPage.ViewModels;
using LoginPage.Models;

using System.Windows;

namespace LoginPage.Views
{
    public partial class NewEditCustomer : Window
    {
        #region NewEditCustomer
        private NewEditCustomerViewModel vm;
        public NewEditCustomer()
        {
            InitializeComponent();
            vm = new NewEditCustomerViewModel();
            DataContext = vm;
        }
        public NewEditCustomer(Customer customer)
        {
            InitializeComponent();
            vm = new NewEditCustomerViewModel(customer);
            DataContext = vm;
        }


        #endregion
        #region EventHandler
        private async void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Close runs only after the add or edit completes, so a save that throws never reaches
            // it.
            await vm.Conferma();
            Close();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
   }
}
