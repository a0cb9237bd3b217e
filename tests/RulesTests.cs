/*
 * Checks the Customer, Vehicle and Transport validation rules directly through their string
 * indexers, which return a field's message or null, together with HasErrors. The duplicate VAT and
 * plate checks query the test database, so a seeded owner is needed.
 */
using LoginPage.Models;
using System;
using Xunit;

namespace LoginPage.Tests
{
    /// <summary>The validation rules that the edit dialogs rest on.</summary>
    public class RulesTests : TestDatabase
    {
        [Fact]
        public void CustomerRules()
        {
            var empty = new Customer();
            foreach (var field in new[] { "BusinessName", "Street", "PostalCode", "City", "Province", "State", "VAT", "Phone", "Mail" })
                Assert.Equal("Obbligatorio", empty[field]);
            Assert.True(empty.HasErrors);

            var owner = Add(new Customer { VAT = "FR12123456789" });
            // A clashing VAT is accepted only for the row with the same ID, which is how editing
            // the owner itself passes.
            Func<string, int, string> vat = (value, id) => new Customer { ID = id, VAT = value }["VAT"];
            Assert.Null(vat("NL123456789B01", 0));
            Assert.Null(vat("GBGD123", 0));
            // Malformed VATs get the same "Obbligatorio" message as empty ones, so the message
            // alone does not tell these cases apart.
            Assert.Equal("Obbligatorio", vat("IT123", 0));
            Assert.Equal("Obbligatorio", vat("GR123456789", 0));
            Assert.Equal("Obbligatorio", vat("I", 0));
            // The duplicate check ignores case: lower-case "fr…" matches the stored owner.
            Assert.Equal("VAT già presente", vat("fr12123456789", 0));
            Assert.Null(vat("FR12123456789", owner.ID));

            var lower = new Customer { VAT = "atu12345678" };
            Assert.Null(lower["VAT"]);
            // After the indexer call, the property reads back in upper case.
            Assert.Equal("ATU12345678", lower.VAT);
        }

        [Fact]
        public void VehicleRules()
        {
            var owner = Add(new Vehicle { Plate = "RV100AA" });
            Func<string, int, string> plate = (value, id) => new Vehicle { ID = id, Plate = value }["Plate"];
            Assert.Null(plate("ab123cd", 0));
            Assert.Equal("Invalid plate format", plate("AB12CD", 0));
            Assert.Equal("Invalid plate format", plate(null, 0));
            Assert.Equal("targa già presente", plate("RV100AA", 0));
            Assert.Null(plate("RV100AA", owner.ID));

            var zero = new Vehicle(0);
            foreach (var field in new[] { "MaxLoadKG", "MaxLoadM3", "KMRate" })
                Assert.Equal("error", zero[field]);
            Assert.True(zero.HasErrors);
        }

        [Fact]
        public void TransportRules()
        {
            // Reads the indexer only to run that field's check, then reports HasErrors.
            Func<Transport, string, bool> fails = (t, field) => { _ = t[field]; return t.HasErrors; };
            var tomorrow = DateTime.Today.AddDays(1);
            // Loading today passes but yesterday fails. Unloading on the loading day passes; the
            // day before fails.
            Assert.True(fails(new Transport { LoadingData = DateTime.Today.AddDays(-1) }, "LoadingData"));
            Assert.False(fails(new Transport { LoadingData = DateTime.Today }, "LoadingData"));
            Assert.True(fails(new Transport { LoadingData = tomorrow, UnloadingData = DateTime.Today }, "UnloadingData"));
            Assert.False(fails(new Transport { LoadingData = tomorrow, UnloadingData = tomorrow }, "UnloadingData"));
            // A default transport fails the M3 and address checks. KG 0 fails, while M3 1 and KG 1
            // pass.
            Assert.True(fails(new Transport(), "M3"));
            Assert.True(fails(new Transport { KG = 0 }, "KG"));
            Assert.False(fails(new Transport { M3 = 1, KG = 1 }, "KG"));
            Assert.True(fails(new Transport(), "LoadingAddress"));
        }
    }
}
