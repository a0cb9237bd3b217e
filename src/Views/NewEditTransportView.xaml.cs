/*
 * Dialog for adding or editing a transport, with either a new or an existing Transport handed to
 * its view model. The search button runs the view model's Ricerca and keeps the window open. The
 * add button saves and then closes, and the close button just closes.
 */
using LoginPage.Models;
using LoginPage.ViewModels;
using System.Windows;


namespace LoginPage.Views
{
    public partial class NewEditTransportView : Window
    {
        public NewEditTransportView()
        {
            InitializeComponent();
			vm = new NewEditTransportViewModel();
            DataContext = vm;
        }
        public NewEditTransportView(Transport transport)
        {
            InitializeComponent();
            vm = new NewEditTransportViewModel(transport);
            DataContext = vm;
        }



        private NewEditTransportViewModel vm;

        private async void AddTransport(object sender, RoutedEventArgs e)
        {
            await vm.AddTransport();
            Close();
        }

        private async void Ricerca_Click(object sender, RoutedEventArgs e)
        {

            await vm.Ricerca();
        }
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
