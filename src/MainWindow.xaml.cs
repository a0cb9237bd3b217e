/*
 * Main application window: after loading its XAML it sets its own window icon from an embedded
 * resource, and its close button handler closes the window.
 */
using LoginPage.ViewModel;
using LoginPage.Views;
using System;
using System.CodeDom.Compiler;
using System.Windows;



namespace LoginPage
{
    public partial class MainWindow : Window
    {

        public MainWindow()
        {
            InitializeComponent();

            // The pack URI points into the LoginPage assembly's resources, not to a file on disk.
            Uri iconUri = new Uri("pack://application:,,,/LoginPage;component/Images/ICON.ico", UriKind.RelativeOrAbsolute);
            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(iconUri);

        }



        private void CloseApp_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
