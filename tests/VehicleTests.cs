/*
 * Tests the vehicle view models against a test database: filtering a plate search by availability,
 * saving new and edited vehicles with field validation, and deleting only a vehicle that has no
 * transports. Each test seeds rows with TestDatabase.Add and then drives a view model. It checks
 * the outcome by reading the row back through Stored. The delete test also polls the fleet that
 * VeicoliAPIController returns until it shows the removal.
 */
using LoginPage.DTOs.Controllers;
using LoginPage.Models;
using LoginPage.ViewModel;
using LoginPage.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LoginPage.Tests
{
    // One after another with BookingServiceTests: both send the whole fleet and all busy periods.
    [Collection("Booking service")]
    public class VehicleTests : TestDatabase
    {
        /// <summary>
        /// Reads through a new context, so the test sees what was saved rather than the object the
        /// view model holds. It returns null when no row has the id.
        /// </summary>
        static Vehicle Stored(int id)
        {
            using (var context = TestDatabase.Context())
                return context.Vehicles.FirstOrDefault(v => v.ID == id);
        }

        [Fact]
        public async Task FilterByAvailability()
        {
            var working = TestDatabase.Add(new Vehicle { Plate = "VW100AA" });
            TestDatabase.Add(new Transport { IDVehicles = working.ID, LoadingData = DateTime.Now.AddDays(-1), UnloadingData = DateTime.Now.AddDays(1) });
            var available = TestDatabase.Add(new Vehicle { Plate = "VW200BB" });
            TestDatabase.Add(new Transport { IDVehicles = available.ID, LoadingData = DateTime.Now.AddDays(3), UnloadingData = DateTime.Now.AddDays(4) });
            var vm = new VehicleViewModel();
            vm.Filter = "VW";

            // Choice 0 returns both plates. Choice 1 keeps VW200BB, whose transport starts in
            // three days. Choice -1 keeps VW100AA, whose transport spans now. The plates are
            // sorted so that result order does not matter.
            foreach (var (choose, plates) in new[] { (0, "VW100AA VW200BB"), (1, "VW200BB"), (-1, "VW100AA") })
            {
                vm.FilterSearchVehicleChoose = choose;
                await vm.Filtra();
                Assert.Equal(plates, string.Join(" ", vm.Vehicles.Select(v => v.Plate).OrderBy(p => p)));
            }
        }

        [Fact]
        public async Task NewAndEditedVehiclesAreSaved()
        {
            var add = new NewEditVehicleViewModel();
            add.Vehicle.Plate = "NV123AB"; add.Vehicle.MaxLoadKG = 3500; add.Vehicle.MaxLoadM3 = 20; add.Vehicle.KMRate = 1.2;
            // The indexer returns null for a field with no validation error.
            foreach (var field in new[] { "Plate", "MaxLoadKG", "MaxLoadM3", "KMRate" })
                Assert.Null(add.Vehicle[field]);
            Assert.True(add.canAdd);
            await add.Confirm();
            Assert.NotNull(Stored(add.Vehicle.ID));

            var edit = new NewEditVehicleViewModel(Stored(add.Vehicle.ID));
            edit.Vehicle.KMRate = 0;
            // A zero rate makes the indexer report "error" and turns canAdd off; setting 1.5
            // clears both.
            Assert.Equal("error", edit.Vehicle["KMRate"]);
            Assert.False(edit.canAdd);
            edit.Vehicle.KMRate = 1.5;
            Assert.Null(edit.Vehicle["KMRate"]);
            Assert.True(edit.canAdd);
            await edit.Confirm();
            Assert.Equal(1.5, Stored(add.Vehicle.ID).KMRate);
        }

        [Fact]
        public async Task OnlyAVehicleWithoutTransportsIsDeleted()
        {
            var busy = TestDatabase.Add(new Vehicle { Plate = "DL100AA" });
            // The transport has no dates, yet linking it is enough to make CanDelete false.
            TestDatabase.Add(new Transport { IDVehicles = busy.ID });
            var free = TestDatabase.Add(new Vehicle { Plate = "DL200BB" });
            var vm = new VehicleViewModel();

            vm.VehicleSelected = busy;
            Assert.False(vm.CanDelete);

            vm.VehicleSelected = free;
            Assert.True(vm.CanDelete);
            await vm.Delete();
            Assert.Null(Stored(free.ID));
            // The delete sends the fleet without it to the service.
            Assert.True(await TestDatabase.Eventually(() =>
            {
                // The predicate is synchronous, so the call is blocked on with Result. A null
                // fleet counts as not yet updated.
                var fleet = VeicoliAPIController.GetVehicle().Result;
                return fleet != null && fleet.Any(v => v.Plate == "DL100AA") && !fleet.Any(v => v.Plate == "DL200BB");
            }));
        }
    }
}
