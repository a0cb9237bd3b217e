/*
 * Code-behind for the customer list. It creates a CustomerViewModel as its data context and passes
 * the add, edit and delete clicks on to that view model's async operations.
 */
using LoginPage.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LoginPage.Views
{
    public partial class Customers : UserControl
    {
        public Customers()
        {
            InitializeComponent();
            // A fresh view model is made for each control, so every new Customers view starts with
            // its own state.
            vm = new CustomerViewModel();
            DataContext = vm;
        }

        private CustomerViewModel vm;

        private async void AddCustomer_Click(object sender, RoutedEventArgs e)
        {
            await vm.Add();
        }

        private async void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Edit hands the selected customer to the dialog, so it needs one.
            if (vm.SelectedCustomer != null)
                await vm.Edit();
        }

        private async void DeleteCustomer_Click(object sender, RoutedEventArgs e)
        {
            await vm.Delete();
        }
    }
}
