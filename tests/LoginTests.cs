/*
 * Checks LoginViewModel against seeded employees. Matching credentials log in and record the
 * employee's ID in EmployeeLogged. A wrong password fails with a message in Risultato. An empty
 * username gives a required-field error that disables login.
 */
using LoginPage.Models;
using LoginPage.Models.ModelSupport;
using LoginPage.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LoginPage.Tests
{
    public class LoginTests : TestDatabase
    {
        [Fact]
        public async Task RightCredentialsLogInAndRecordTheEmployee()
        {
            var employee = TestDatabase.Add(new Employee { Username = "mario", Password = "segreta" });
            var vm = new LoginViewModel { Username = "mario", Password = "segreta" };

            Assert.True(vm.CanLogin);
            Assert.True(await vm.Login());
            Assert.Equal(employee.ID, EmployeeLogged.idEmployee);
        }

        [Fact]
        public async Task WrongPasswordFailsTheLogin()
        {
            TestDatabase.Add(new Employee { Username = "luigi", Password = "giusta" });
            var vm = new LoginViewModel { Username = "luigi", Password = "sbagliata" };

            Assert.False(await vm.Login());
            Assert.NotNull(vm.Risultato);
        }

        [Fact]
        public void EmptyUsernameIsRequired()
        {
            var vm = new LoginViewModel { Username = "", Password = "x" };

            // The error list must hold exactly one message, so the same error is not added twice
            // for one value.
            Assert.Equal("Obbligatorio", vm.GetErrors(nameof(vm.Username)).Cast<string>().Single());
            Assert.False(vm.CanLogin);
        }
    }
}
