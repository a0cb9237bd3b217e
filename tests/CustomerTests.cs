/*
 * Checks the customer view models against the test database. It covers text filtering across
 * several fields, creating and editing through the dialog view model with its validation, and the
 * rule that a customer with transports cannot be deleted.
 */
using LoginPage.Models;
using LoginPage.ViewModel;
using LoginPage.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LoginPage.Tests
{
    public class CustomerTests : TestDatabase
    {
        /// <summary>
        /// Uses a new context on every call, so the row read back is what was saved, not an entity
        /// cached elsewhere.
        /// </summary>
        static Customer Stored(int id)
        {
            using (var context = TestDatabase.Context())
                return context.Customers.FirstOrDefault(c => c.ID == id);
        }

        [Fact]
        public async Task FilterFindsByNameVatPostalCodeAndState()
        {
            var customer = TestDatabase.Add(new Customer { BusinessName = "Zeta Logistica", VAT = "DE987654321", PostalCode = "55501", State = "Lussemburgo" });
            var vm = new CustomerViewModel();

            // Each filter is part of a different field (name, VAT, postal code, state), so a match
            // proves that field is searched.
            foreach (var filter in new[] { "Zeta Log", "DE987654", "55501", "Lussemb" })
            {
                vm.Filter = filter;
                await vm.Filtra();
                Assert.Contains(vm.Customers, c => c.ID == customer.ID);
            }
            // A text that no row contains must empty the list, not leave the previous results.
            vm.Filter = "nessuno così";
            await vm.Filtra();
            Assert.Empty(vm.Customers);
        }

        [Fact]
        public async Task NewAndEditedCustomersAreSaved()
        {
            var add = new NewEditCustomerViewModel();
            var c = add.Customer;
            c.BusinessName = "Alfa Srl"; c.Street = "Via Po 1"; c.PostalCode = "10100"; c.City = "Torino";
            // The VAT is typed in lower case; the saved value is expected in upper case.
            c.Province = "TO"; c.State = "Italia"; c.VAT = "it30000000003"; c.Phone = "011"; c.Mail = "a@alfa.it";
            // Reading the indexer runs that field's check; null means no message.
            foreach (var field in new[] { "BusinessName", "Street", "PostalCode", "City", "Province", "State", "VAT", "Phone", "Mail" })
                Assert.Null(c[field]);
            Assert.True(add.CanAdd);
            await add.Conferma();
            Assert.Equal("IT30000000003", Stored(c.ID).VAT);

            var edit = new NewEditCustomerViewModel(Stored(c.ID));
            var raised = new List<string>();
            edit.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            // Clearing a required field must set its message and make the dialog raise a change
            // for CanAdd, so the confirm button checks again.
            edit.Customer.City = "";
            Assert.Equal("Obbligatorio", edit.Customer["City"]);
            Assert.Contains(nameof(edit.CanAdd), raised);
            Assert.False(edit.CanAdd);

            edit.Customer.City = "Asti";
            Assert.Null(edit.Customer["City"]);
            Assert.True(edit.CanAdd);
            await edit.Conferma();
            Assert.Equal("Asti", Stored(c.ID).City);
        }

        [Fact]
        public async Task OnlyACustomerWithoutTransportsIsDeleted()
        {
            var busy = TestDatabase.Add(new Customer { BusinessName = "Occupato" });
            TestDatabase.Add(new Transport { IDCustomers = busy.ID });
            var free = TestDatabase.Add(new Customer { BusinessName = "Libero" });
            var vm = new CustomerViewModel();

            vm.SelectedCustomer = busy;
            Assert.False(vm.CanDelete);

            vm.SelectedCustomer = free;
            Assert.True(vm.CanDelete);
            await vm.Delete();
            Assert.Null(Stored(free.ID));
            Assert.NotNull(Stored(busy.ID));
        }
    }
}
