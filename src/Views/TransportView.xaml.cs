/*
 * User control for transports: it binds a TrasportViewModel and forwards adding, deleting,
 * downloading and row double-clicks to that view model's async methods. Each handler awaits a
 * single view model call, and the control keeps no state apart from the view model.
 */
using LoginPage.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LoginPage.Views
{
    public partial class TransportView : UserControl
    {
        public TransportView()
        {
            InitializeComponent();
            vm = new TrasportViewModel();
            DataContext = vm;
        }

        private TrasportViewModel vm;

        private async void AddTransport_Click(object sender, RoutedEventArgs e)
        {
            await vm.NewTransportAsync();
        }

        private async void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            await vm.Edit();
        }

        private async void DeleteTransport(object sender, RoutedEventArgs e)
        {
            await vm.DeleteTransport();
        }

        private async void DownloadTransport_Click(object sender, RoutedEventArgs e)
        {
            await vm.DownloadReservation();
        }
    }
}
