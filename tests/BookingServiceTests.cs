/*
 * Exercises the program's calls to the booking service end to end: route lookups, uploading and
 * downloading bookings into the local database, and pushing the fleet and busy periods. The tests
 * share one xUnit collection, so they never run at the same time as each other. Service state left
 * by one test can still affect what the next one reads. Rows are seeded through TestDatabase and
 * read back with fresh contexts.
 */
using LoginPage.Controllers;
using LoginPage.DTOs.Controllers;
using LoginPage.Models;
using LoginPage.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LoginPage.Tests
{
    /// <summary>
    /// The calls to the booking service, against the stand-in that .ci/run starts at ApiBaseUrl.
    /// </summary>
    [Collection("Booking service")]
    public class BookingServiceTests : TestDatabase
    {
        [Fact]
        public async Task RouteBetweenKnownTownsHasADistance()
        {
            // The service knows both towns. Milano to Bologna is about 201 km on the great circle,
            // and the service's road estimate of about 251 km falls well inside the accepted
            // range.
            var route = await GoogleMapsAPIController.RequestAsync(new Transport { LoadingAddress = "Via Roma 1, Milano", UnloadingAddress = "Piazza Maggiore 1, Bologna" });
            Assert.InRange(route.distance.value, 150000, 350000);
            Assert.EndsWith("km", route.distance.text);

            // No known town appears in "Nowhere", so the service answers 404. The test expects the
            // controller to turn that into a route with distance value 0 and null text, not an
            // exception.
            var unknown = await GoogleMapsAPIController.RequestAsync(new Transport { LoadingAddress = "Via Roma 1, Milano", UnloadingAddress = "Nowhere" });
            Assert.Equal(0, unknown.distance.value);
            Assert.Null(unknown.distance.text);
        }

        [Fact]
        public async Task DownloadedBookingsBecomeTransports()
        {
            var van = TestDatabase.Add(new Vehicle { Plate = "BK101AA", MaxLoadKG = 1000, MaxLoadM3 = 10, KMRate = 1 });
            var truck = TestDatabase.Add(new Vehicle { Plate = "BK202BB", MaxLoadKG = 9000, MaxLoadM3 = 40, KMRate = 2 });
            var known = TestDatabase.Add(new Customer { BusinessName = "Nota Srl", VAT = "IT10000000001" });
            // The stranger is not seeded, so the download has to create this customer from the
            // booking. The known customer must resolve to its existing row.
            var stranger = new Customer { BusinessName = "Nuova Spa", Street = "Via Po 2", PostalCode = "10100", City = "Torino", Province = "TO", State = "Italia", VAT = "IT20000000002", Phone = "011", Mail = "n@x.it" };
            var day = DateTime.Today.AddDays(30);
            var sent = new List<Transport>
            {
                new Transport { Vehicle = van, IDVehicles = van.ID, Customer = stranger, LoadingData = day, UnloadingData = day.AddDays(1), LoadingAddress = "Milano", UnloadingAddress = "Roma", M3 = 5, KG = 500, KmTravelled = 600, InvoiceAmount = 600 },
                new Transport { Vehicle = truck, IDVehicles = truck.ID, Customer = known, LoadingData = day, UnloadingData = day.AddDays(2), LoadingAddress = "Torino", UnloadingAddress = "Bari", M3 = 30, KG = 8000, KmTravelled = 1000, InvoiceAmount = 2000 },
            };

            Assert.True(await PrenotazioniAPIController.LoadPrenotazione(sent));

            // Reads the pending bookings twice. The two reads must match, which shows that this
            // call does not mark bookings as handed out.
            var waiting = await PrenotazioniAPIController.NewPrenotazioneNoCambioStato();
            var again = await PrenotazioniAPIController.NewPrenotazioneNoCambioStato();
            // Expects exactly these two pending bookings, in upload order, so no other test may
            // leave bookings on the service undownloaded.
            Assert.Equal(new int?[] { van.ID, truck.ID }, waiting.Select(t => t.IDVehicles));
            Assert.Equal(waiting.Select(t => t.LoadingAddress + t.KG), again.Select(t => t.LoadingAddress + t.KG));

            var vm = new TrasportViewModel();
            // The test does not count on the rows being written when DownloadReservation returns,
            // so it polls with Eventually.
            await vm.DownloadReservation();
            Func<List<Transport>> downloaded = () =>
            {
                using (var context = TestDatabase.Context())
                    return context.Transports.Where(t => t.IDVehicles == van.ID || t.IDVehicles == truck.ID).OrderBy(t => t.IDVehicles).ToList();
            };
            Assert.True(await TestDatabase.Eventually(() => downloaded().Count == 2));
            var stored = downloaded();
            // The test treats 0 as "no customer with this VAT".
            int strangerId = CustomerController.GetCustomerIdByVAT("IT20000000002");
            Assert.NotEqual(0, strangerId);
            Assert.Equal(strangerId, stored[0].IDCustomers);
            Assert.Equal(known.ID, stored[1].IDCustomers);
            Assert.Equal(8000, stored[1].KG);

            // A second download must add nothing, because the first one took the bookings off the
            // service's pending list. The one-second wait gives any late writes time to show
            // before counting.
            await vm.DownloadReservation();
            await Task.Delay(1000);
            Assert.Equal(2, downloaded().Count);
        }

        [Fact]
        public async Task FleetAndBusyPeriodsReachTheService()
        {
            var vehicle = TestDatabase.Add(new Vehicle { Plate = "FL303CC", MaxLoadKG = 100, MaxLoadM3 = 1, KMRate = 1 });
            // The vehicle's busy period comes from this transport a week ahead.
            var busy = TestDatabase.Add(new Transport { IDVehicles = vehicle.ID, LoadingData = DateTime.Today.AddDays(7), UnloadingData = DateTime.Today.AddDays(8) });
            var vm = new VehicleViewModel();

            // Both uploads are done when it returns: the whole fleet, just reloaded, and every busy period.
            await vm.UpdateVehicleAPI();
            Assert.Contains(vm.Vehicles, v => v.Plate == "FL303CC");
            // The service's fleet must equal the reloaded list plate for plate and in the same
            // order, since an upload replaces the whole fleet.
            Assert.Equal(vm.Vehicles.Select(v => v.Plate), (await VeicoliAPIController.GetVehicle()).Select(v => v.Plate));
            // This delete succeeds only if the upload sent the period. Removing it here also means
            // the LoadVehicle upload below must send it again for the next delete to pass.
            Assert.True(await PeriodiOccupatiAPIController.DeletePeriodoOccupato(busy));
            // The same two uploads on demand.
            await vm.LoadVehicle();
            Assert.True(await PeriodiOccupatiAPIController.DeletePeriodoOccupato(busy));

            // This transport is never saved locally; only the service learns of its period.
            var period = new Transport { ID = 999001, IDVehicles = vehicle.ID, LoadingData = DateTime.Today, UnloadingData = DateTime.Today.AddDays(1) };
            Assert.True(await PeriodiOccupatiAPIController.LoadNewPeriodoOccupato(period));
            Assert.True(await PeriodiOccupatiAPIController.DeletePeriodoOccupato(period));
            // Once the service no longer has the period, a second delete with the same ID must
            // report false.
            Assert.False(await PeriodiOccupatiAPIController.DeletePeriodoOccupato(period));
        }
    }
}
