/*
 * Backs the login form: Username and Password drive CanLogin, and Username is checked as required
 * through the base class error methods. Login asks EmployeeController for a match and then either
 * records the employee ID or sets Risultato to an error message.
 */
using LoginPage.Controllers;
using LoginPage.Models;
using LoginPage.Models.ModelSupport;
using System.Threading.Tasks;

namespace LoginPage.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string _username;
        private string _password;
        private string _risultato;


        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                PropChanged(nameof(Username));
                PropChanged(nameof(CanLogin));
                // Old errors are cleared first, so the required error exists only while the value
                // is null or empty; whitespace passes here but still keeps CanLogin false.
                ClearErrors(nameof(Username));

                if (string.IsNullOrEmpty(value))
                {
                    AddError(nameof(Username), "Obbligatorio");
                }
            }
        }

        public string Password
        {
            get => _password;
            set { _password = value; PropChanged(nameof(Password)); PropChanged(nameof(CanLogin)); }
        }

        public string Risultato
        {
            get => _risultato;
            set { _risultato = value; PropChanged(nameof(Risultato)); }
        }

        public bool CanLogin
        {
            // True only when both fields hold non-whitespace text, e.g. a password of "  " keeps
            // it false.
            get { return !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password); }
        }

        public async Task<bool> Login()
        {
            var employee = await EmployeeController.Login(Username, Password);
            // No matching employee, or one with a null Password, is a failed login. On success
            // the ID is kept for stamping new transports.
            if (employee?.Password != null)
            {
                EmployeeLogged.idEmployee = employee.ID;
                return true;
            }
            // Risultato is set only on failure and is left as it was after a successful login.
            Risultato = "Username o password errati";
            return false;
        }

        public LoginViewModel()
        {


        }
    }
}
