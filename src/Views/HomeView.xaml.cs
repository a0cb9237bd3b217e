/*
 * User control that creates a HomeViewModel and sets it as its data context, so its XAML bindings
 * read from that view model.
 */
using LoginPage.ViewModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace LoginPage.Views
{
    public partial class Home : UserControl
    {
        public Home()
        {
            InitializeComponent();
            vm = new HomeViewModel();
            DataContext = vm;
        }

        private HomeViewModel vm;

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
