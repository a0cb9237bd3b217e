/*
 * Login window: the password box copies each change into the view model, and the login button asks
 * the view model to log in, opening the main window and closing this one only when that returns
 * true.
 */
using LoginPage.ViewModel;
using LoginPage.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LoginPage.Views
{
    public partial class Login : Window
    {
        public Login()
        {
            InitializeComponent();
            vm = new LoginViewModel();
            DataContext = vm;
        }

        private LoginViewModel vm;

        // Event Handler
        private async void LoginBtn_Click(object sender, RoutedEventArgs e)
        {
            //gestire login
            if (await vm.Login())
            {
                MainWindow mw = new MainWindow();
                mw.Show();
                Close();
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a dependency property and cannot be bound, so it is
            // copied by hand.
            vm.Password = ((PasswordBox)sender).Password;
        }
    }
}
