/*
 * Covers listing, creating, editing and deleting transports, plus the self-running refreshes of
 * the home, transport and vehicle lists. ThreeTransports seeds a vehicle and a customer with
 * transports around DateTime.Now. Most tests filter by that vehicle's plate so they see only their
 * own rows.
 */
using LoginPage.Controllers;
using LoginPage.DTOs.Controllers;
using LoginPage.Models;
using LoginPage.Models.ModelSupport;
using LoginPage.ViewModel;
using LoginPage.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LoginPage.Tests
{
    /// <summary>Runs alone, after the other tests: one of its cases makes the Transports table unreadable.</summary>
    [CollectionDefinition(nameof(TransportTests), DisableParallelization = true)]
    public class TransportTestsAlone { }

    [Collection(nameof(TransportTests))]
    public class TransportTests : TestDatabase
    {
        static Transport Stored(int id)
        {
            using (var context = TestDatabase.Context())
                return context.Transports.FirstOrDefault(t => t.ID == id);
        }

        /// <summary>An old, a current and a future transport of one vehicle.</summary>
        static (Transport Old, Transport Current, Transport Future) ThreeTransports(string plate)
        {
            // The plate is how each test's filters find only its own rows.
            var vehicle = TestDatabase.Add(new Vehicle { Plate = plate, MaxLoadKG = 1000, MaxLoadM3 = 10, KMRate = 1 });
            var customer = TestDatabase.Add(new Customer { BusinessName = "Cliente " + plate });
            Func<int, int, string, Transport> add = (from, to, name) => TestDatabase.Add(new Transport
            {
                IDVehicles = vehicle.ID, IDCustomers = customer.ID, LoadingAddress = name,
                LoadingData = DateTime.Now.AddDays(from), UnloadingData = DateTime.Now.AddDays(to),
            });
            // Day offsets from now: -5 to -4 has ended, -1 to +1 spans the present, and +4 to +5
            // lies ahead. The address tells which one a filter returned.
            return (add(-5, -4, "old"), add(-1, 1, "current"), add(4, 5, "future"));
        }

        [Fact]
        public async Task FilterByTimeKeepsThePlate()
        {
            ThreeTransports("TR100AA");
            var vm = new TrasportViewModel();
            vm.Filter = "TR100AA";

            // Choice 0 gives all three, -1 the past one, 1 the one under way and 2 the future one.
            // The joined names also fix the expected order.
            foreach (var (choose, expected) in new[] { (0, "old current future"), (-1, "old"), (1, "current"), (2, "future") })
            {
                vm.FilterSearchTransportChoose = choose;
                await vm.Filtra();
                Assert.Equal(expected, string.Join(" ", vm.Transports.Select(t => t.LoadingAddress)));
                // Every listed transport must come with its Vehicle loaded, or reading the plate
                // would fail.
                Assert.All(vm.Transports, t => Assert.Equal("TR100AA", t.Vehicle.Plate));
            }
        }

        [Fact]
        public async Task HomeShowsTheTransportsUnderWayNow()
        {
            ThreeTransports("HM100AA");
            var vm = new HomeViewModel();
            vm.Filter = "HM100AA";
            await vm.Filtra();

            // Only the transport whose dates span the present counts as under way.
            Assert.Equal("current", vm.Transports.Single().LoadingAddress);
        }

        [Fact]
        public async Task RefreshesGoOnAfterAFailedQuery()
        {
            ThreeTransports("RF100AA");
            // These view models are expected to fill their lists on their own, without Filtra, so
            // the test polls them.
            var home = new HomeViewModel { Filter = "RF100AA" };
            var list = new TrasportViewModel { Filter = "RF100AA" };
            var vehicles = new VehicleViewModel { Filter = "RF100AA", FilterSearchVehicleChoose = -1 };
            Assert.True(await TestDatabase.Eventually(() => home.Transports?.Count == 1 && list.Transports?.Count == 3 && vehicles.Vehicles?.Count == 1));

            // Renaming the table makes every refresh query fail for the six-second wait. After it
            // is renamed back, the refreshes must succeed again.
            using (var context = TestDatabase.Context())
                context.Database.ExecuteSqlCommand("ALTER TABLE Transports RENAME TO TransportsDown");
            await Task.Delay(6000);
            using (var context = TestDatabase.Context())
                context.Database.ExecuteSqlCommand("ALTER TABLE TransportsDown RENAME TO Transports");

            // A second set under the same plate raises each expected count: home 1→2, list 3→6,
            // vehicles 1→2. The rise shows only if refreshing resumed after the failures.
            ThreeTransports("RF100AA");
            Assert.True(await TestDatabase.Eventually(() => home.Transports.Count == 2 && list.Transports.Count == 6 && vehicles.Vehicles.Count == 2));
        }

        [Fact]
        public async Task NewTransportGetsAFreeVehicleAndItsPrice()
        {
            var employee = TestDatabase.Add(new Employee { Username = "nt", Password = "nt" });
            // The new transport takes its employee from EmployeeLogged, so the test sets it.
            EmployeeLogged.idEmployee = employee.ID;
            var customer = TestDatabase.Add(new Customer { BusinessName = "Cliente NT" });
            var free = TestDatabase.Add(new Vehicle { Plate = "NT100AA", MaxLoadKG = 5000, MaxLoadM3 = 30, KMRate = 1.5 });
            var busy = TestDatabase.Add(new Vehicle { Plate = "NT200BB", MaxLoadKG = 5000, MaxLoadM3 = 30, KMRate = 1 });
            TestDatabase.Add(new Vehicle { Plate = "NT300CC", MaxLoadKG = 100, MaxLoadM3 = 30, KMRate = 1 });
            var day = DateTime.Today.AddDays(60);
            // NT200BB is busy over the chosen day, and NT300CC carries only 100 kg against 1000
            // needed. The search must therefore leave only NT100AA.
            TestDatabase.Add(new Transport { IDVehicles = busy.ID, LoadingData = day.AddDays(-1), UnloadingData = day.AddDays(1) });

            var vm = new NewEditTransportViewModel { FilterVehicle = "NT" };
            var t = vm.Transport;
            t.LoadingData = day; t.UnloadingData = day.AddDays(1); t.LoadingAddress = "Via Roma 1, Milano"; t.UnloadingAddress = "Via Po 1, Torino"; t.M3 = 10; t.KG = 1000;
            await vm.Ricerca();

            Assert.Equal("NT100AA", vm.Vehicles.Single().Plate);
            vm.VehicleSelected = vm.Vehicles.Single();
            vm.SelectedCustomer = vm.Customers.First(c => c.ID == customer.ID);
            var route = await GoogleMapsAPIController.RequestAsync(t);
            // Price is KMRate times route kilometres, rounded to cents. Milano to Torino comes
            // back as about 156.9 km, so 1.5 × 156.9 gives about 235.4.
            Assert.Equal(Math.Round(1.5 * route.distance.value / 1000, 2), vm.Price);
            Assert.NotNull(vm.Distance);

            Assert.True(await vm.AddTransport());
            var stored = Stored(t.ID);
            Assert.Equal(free.ID, stored.IDVehicles);
            Assert.Equal(customer.ID, stored.IDCustomers);
            Assert.Equal(employee.ID, stored.IDEmployees);
            // The saved row must take the chosen vehicle, customer and logged employee, and the
            // dialog's price as its invoice amount.
            Assert.Equal(vm.Price, stored.InvoiceAmount);
        }

        [Fact]
        public async Task EditedTransportIsSaved()
        {
            var transports = ThreeTransports("ED100AA");
            using (var context = TestDatabase.Context())
            {
                var future = context.Transports.First(t => t.ID == transports.Future.ID);
                // Gives the future transport known towns and nonzero loads, so the dialog can
                // price it and its checks pass.
                future.UnloadingAddress = "Via Po 1, Torino"; future.LoadingAddress = "Via Roma 1, Milano"; future.KG = 1; future.M3 = 1;
                context.SaveChanges();
            }
            var vm = new NewEditTransportViewModel(await TransportController.GetTransportById(transports.Future.ID));
            // The edit view model fills vehicle, customer and price after construction, so the
            // test waits for all three.
            Assert.True(await TestDatabase.Eventually(() => vm.VehicleSelected != null && vm.SelectedCustomer != null && vm.Price > 0));

            vm.Transport.KG = 2;
            Assert.True(await vm.AddTransport());
            Assert.Equal(2, Stored(transports.Future.ID).KG);
            Assert.Equal(vm.Price, Stored(transports.Future.ID).InvoiceAmount);
        }

        [Fact]
        public async Task OnlyAFutureTransportIsDeleted()
        {
            var transports = ThreeTransports("DT100AA");
            var vm = new TrasportViewModel();

            // Old and current transports must not be deletable; only one that has not started yet
            // is.
            vm.TrasportSelected = transports.Old;
            Assert.False(vm.CanDelete);
            vm.TrasportSelected = transports.Current;
            Assert.False(vm.CanDelete);

            // Registers the future transport's busy period on the service first, so the last check
            // can show that deleting the transport removed it there too.
            Assert.True(await PeriodiOccupatiAPIController.LoadNewPeriodoOccupato(transports.Future));
            vm.TrasportSelected = transports.Future;
            Assert.True(vm.CanDelete);
            await vm.DeleteTransport();
            Assert.Null(Stored(transports.Future.ID));
            // Its busy period is gone from the service too.
            Assert.False(await PeriodiOccupatiAPIController.DeletePeriodoOccupato(transports.Future));
        }
    }
}
