/*
 * Dialog for a new or edited vehicle. Each constructor builds the matching view model and binds
 * it. Confirm saves and then closes, and Cancel just closes. Numeric fields filter typed text
 * through PreviewTextInputHandler.
 */
using LoginPage.ViewModel;
using LoginPage.ViewModels;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace LoginPage.Views
{
    public partial class NewEditVehicleView : Window
    {
        #region View
        private NewEditVehicleViewModel vm;
        public NewEditVehicleView(Models.Vehicle vehicleSelected)
        {
            InitializeComponent();
            vm = new NewEditVehicleViewModel(vehicleSelected);
            DataContext = vm;

            // immagine View vehicle
            Uri iconUri = new Uri("pack://application:,,,/LoginPage;component/Images/ICON.ico", UriKind.RelativeOrAbsolute);
            // Only the editing constructor sets the window icon; the parameterless one leaves the
            // default.
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(iconUri);
        }
        public NewEditVehicleView()
        {
            InitializeComponent();
            vm = new NewEditVehicleViewModel();
            DataContext = vm;

        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private async void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // The window closes once the save has completed.
            await vm.Confirm();
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
        #region Integer Check
        /// <summary>
        /// Marking the event handled drops the typed text before it reaches the text box.
        /// </summary>
        private void PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            if (!IsTextAllowed(e.Text))
            {
                e.Handled = true;
            }
        }

        private bool IsTextAllowed(string text)
        {
            // Text arrives a piece at a time, usually one character, so a lone separator fails
            // TryParse. Both '.' and ',' are therefore accepted whatever the current culture,
            // while a digit such as '7' passes through TryParse.
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out _) || text == "." || text == ",";
        }
        #endregion
    }
}
