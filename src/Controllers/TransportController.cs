/*
 * Reads and writes Transport rows, each method opening its own ProjectWorkContext and disposing it
 * before returning, so results come back detached and nothing is tracked between calls. List
 * queries eagerly load Vehicle and Customer with Include so those are filled on the returned
 * objects, and they filter by substring of plate or customer business name. Time-based selection
 * compares LoadingData and UnloadingData against the current time using small integer mode codes.
 * Writes add new rows, copy fields onto a tracked row or remove a looked-up row, each followed by
 * one SaveChangesAsync.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace LoginPage.Controllers
{
    internal class TransportController
    {
        public static async Task<List<Models.Transport>> GetAllTransport()
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return await context.Transports.Include(t => t.Vehicle).ToListAsync();
            }
        }
        public static async Task<List<Models.Transport>> GetTransportByFilter(string filter)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return await context.Transports.Include(t => t.Vehicle).Include(i=>i.Customer).Where(t => t.Vehicle.Plate.Contains(filter) || t.Customer.BusinessName.Contains(filter)).ToListAsync();
            }
        }
        /// <summary>
        /// Unlike the list queries, no Include is applied, so Vehicle and Customer are not eagerly
        /// loaded; returns null when no row has this ID.
        /// </summary>
        public static async Task<Models.Transport> GetTransportById(int id)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return await context.Transports.Where(t=>t.ID==id).FirstOrDefaultAsync();
            }
        }
        /// <summary>
        /// Mode -1 selects finished transports (unloaded before now), 0 in progress (loaded before
        /// and unloading after now), 1 upcoming (loading after now); any other value returns null
        /// rather than an empty list. Bounds are strict, so a transport whose loading time equals
        /// now falls in none of the three.
        /// </summary>
        public static async Task<List<Models.Transport>> GetTransportByDate(int choose)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                if (choose== -1)
                {
                    return await context.Transports.Include(t => t.Vehicle).Include(i => i.Customer).Where(t => t.UnloadingData < DateTime.Now).ToListAsync();
                }
                if (choose == 0)
                {
                    return await context.Transports.Include(t => t.Vehicle).Include(i => i.Customer).Where(t=> t.LoadingData < DateTime.Now && t.UnloadingData > DateTime.Now).ToListAsync();
                }
                if (choose == 1)
                {
                    return await context.Transports.Include(t => t.Vehicle).Include(i => i.Customer).Where(t => t.LoadingData > DateTime.Now).ToListAsync();
                }
                return null;
            }
        }
        /// <summary>
        /// Any exception from the lookup, Remove or save is swallowed and reported as false, so
        /// callers learn only success or failure.
        /// </summary>
        public static async Task<bool> DeleteTransportById(int id)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                try
                {
                    Models.Transport transport = await context.Transports.FirstOrDefaultAsync(t => t.ID == id);
                    context.Transports.Remove(transport);
                    await context.SaveChangesAsync();
                    return true;
                }
                catch { return false; }
            }
        }
        public static async Task AddTransport(Models.Transport transport)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                context.Transports.Add(transport);
                await context.SaveChangesAsync();
            }
        }
        /// <summary>
        /// Only the ID of the passed object is used: the row is re-read in this context so Remove
        /// acts on a tracked entity, and unlike DeleteTransportById, failures propagate to the
        /// caller.
        /// </summary>
        public static async Task DeleteTransport(Models.Transport transport)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                Models.Transport entity = context.Transports.FirstOrDefault(t => t.ID == transport.ID);
                context.Transports.Remove(entity);
                await context.SaveChangesAsync();
            }
        }
        /// <summary>
        /// Codes here differ from GetTransportByDate: -1 finished, 1 in progress with inclusive
        /// bounds, 2 upcoming, and any other value applies no date condition. Every branch also
        /// keeps only rows whose plate or business name contains filter and sorts by LoadingData
        /// ascending.
        /// </summary>
        public static async Task<List<Models.Transport>> GetAllTrasports(string filter, int FilterSearchTransportChoose)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                if (FilterSearchTransportChoose == -1)
                {
                    return await context.Transports.Include(t => t.Vehicle).Include(i=>i.Customer).Where(t=> t.UnloadingData<DateTime.Now).Where(w => w.Vehicle.Plate.Contains(filter) || w.Customer.BusinessName.Contains(filter)).OrderBy(o => o.LoadingData).ToListAsync();
                }
                if (FilterSearchTransportChoose == 1)
                {
                    return await context.Transports.Include(t => t.Vehicle).Include(i=>i.Customer).Where(t => t.LoadingData <= DateTime.Now && t.UnloadingData >= DateTime.Now).Where(w => w.Vehicle.Plate.Contains(filter) || w.Customer.BusinessName.Contains(filter)).OrderBy(o => o.LoadingData).ToListAsync();
                }
                if (FilterSearchTransportChoose == 2)
                {
                    return await context.Transports.Include(i => i.Vehicle).Include(i=>i.Customer).Where(w => w.LoadingData > DateTime.Now).Where(w => w.Vehicle.Plate.Contains(filter) || w.Customer.BusinessName.Contains(filter)).OrderBy(o => o.LoadingData).ToListAsync();
                }
                return await context.Transports.Include(i => i.Vehicle).Include(i => i.Customer).Where(w => w.Vehicle.Plate.Contains(filter) || w.Customer.BusinessName.Contains(filter)).OrderBy(o => o.LoadingData).ToListAsync();
            }
        }
        /// <summary>
        /// All transports are inserted with a single SaveChangesAsync call.
        /// </summary>
        public static async Task AddTransportsRange(List<Models.Transport> transports)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                context.Transports.AddRange(transports);
                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Copies exactly these ten fields onto the tracked row, leaving any other property
        /// unchanged; if no row has the ID, db_transport is null and the first assignment throws
        /// NullReferenceException.
        /// </summary>
        internal static async Task UpdateTransport(Models.Transport transport)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                Models.Transport db_transport = await context.Transports.FirstOrDefaultAsync(t => t.ID == transport.ID);
                db_transport.KG = transport.KG;
                db_transport.M3 = transport.M3;
                db_transport.IDCustomers = transport.IDCustomers;
                db_transport.IDVehicles = transport.IDVehicles;
                db_transport.UnloadingAddress = transport.UnloadingAddress;
                db_transport.LoadingAddress = transport.LoadingAddress;
                db_transport.LoadingData = transport.LoadingData;
                db_transport.UnloadingData = transport.UnloadingData;
                db_transport.InvoiceAmount = transport.InvoiceAmount;
                db_transport.KmTravelled = transport.KmTravelled;
                await context.SaveChangesAsync();
            }
        }
    }
}
