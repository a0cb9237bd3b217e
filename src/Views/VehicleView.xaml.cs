/*
 * Code-behind for the vehicle list. It owns a VehicleViewModel as data context and passes the add,
 * edit, delete and load clicks to it, awaiting each call.
 */
using LoginPage.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LoginPage.Views
{
    public partial class VehicleView : UserControl
    {
        public VehicleView()
        {
            InitializeComponent();
            vm = new VehicleViewModel();
            DataContext = vm;
        }

        private VehicleViewModel vm;

        private async void AddVehicle_Click(object sender, RoutedEventArgs e)
        {
            await vm.Add();
        }

        private async void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            await vm.Edit();
        }

        private async void DeleteVehicle_Click(object sender, RoutedEventArgs e)
        {
            await vm.Delete();
        }

        /// <summary>
        /// The booking-service tests expect LoadVehicle to upload the fleet and the busy periods on
        /// demand.
        /// </summary>
        private async void LoadVehicle_Click(object sender, RoutedEventArgs e)
        {
            await vm.LoadVehicle();
        }
    }
}
