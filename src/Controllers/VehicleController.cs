/*
 * Queries and maintains Vehicle rows, each method with its own short-lived ProjectWorkContext.
 * Availability is decided from the vehicle's Transports by comparing loading and unloading times
 * with either the current time or a proposed transport's window, and capacity checks compare
 * MaxLoadKG and MaxLoadM3 with the transport's load. Lookups by plate or ID return default values
 * when nothing matches, while the update reports failure as false.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace LoginPage.Controllers
{
    internal class VehicleController
    {
        /// <summary>
        /// Mode 0 matches plate only. Mode 1 keeps vehicles with no transport whose loading or
        /// unloading time equals now or whose loading-to-unloading span contains now; the first two
        /// tests reduce to equality because both bounds are the same instant. Any other mode keeps
        /// vehicles with at least one transport in progress now.
        /// </summary>
        public static async Task<List<Models.Vehicle>> GetAllVehicles(string filter, int FilterSearchVehicleChoose)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                if(FilterSearchVehicleChoose == 0)
                {
                    return await context.Vehicles.Where(w => w.Plate.Contains(filter)).ToListAsync();
                }else if(FilterSearchVehicleChoose == 1)
                {
                    return await context.Vehicles.Include(i=>i.Transports).Where(w => !w.Transports.Any(t => (t.LoadingData >= DateTime.Now && t.LoadingData <= DateTime.Now) 
                    || (t.UnloadingData >= DateTime.Now && t.UnloadingData <= DateTime.Now)|| (t.LoadingData <= DateTime.Now && t.UnloadingData >= DateTime.Now))).Where(w=>w.Plate.Contains(filter)).ToListAsync();
                }
                return await context.Vehicles.Include(i => i.Transports).Where(w => w.Plate.Contains(filter) && w.Transports.Any(t => t.LoadingData <= DateTime.Now && t.UnloadingData >= DateTime.Now)).ToListAsync();
            }
        }

        public static string GetVehiclePlateById(int id)
        {
            using(Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return context.Vehicles.Where(t => t.ID == id).Select(v=>v.Plate).FirstOrDefault();
            }
        }
        /// <summary>
        /// Returns 0, the int default, when no vehicle has this exact plate; GetVehicleIdByPlate
        /// runs the same query synchronously.
        /// </summary>
        public static async Task<int> GetVehicleIdByPlateAsync(string plate)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return await context.Vehicles.Where(t => t.Plate == plate).Select(v => v.ID).FirstOrDefaultAsync();
            }
        }
        public static int GetVehicleIdByPlate(string plate)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return context.Vehicles.Where(t => t.Plate == plate).Select(v => v.ID).FirstOrDefault();
            }
        }
        /// <summary>
        /// Keeps vehicles that can carry the transport's KG and M3 and either are already its
        /// assigned vehicle or have no transport overlapping its window. Example with a new window
        /// from 10 to 12: an existing 11 to 14 starts inside and 8 to 13 encloses it, so both
        /// exclude the vehicle, while 8 to 9 does not. Results are ordered by smallest MaxLoadKG
        /// then MaxLoadM3 and filtered by plate substring.
        /// </summary>
        public static async Task<List<Models.Vehicle>> GetVehicleNewTransport(Models.Transport transport, string Filter)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                return await context.Vehicles.Where(v => v.MaxLoadKG >= transport.KG && v.MaxLoadM3 >= transport.M3).Include(t=>t.Transports).Where(w => w.ID == transport.IDVehicles || !w.Transports.Any(t => (t.LoadingData >= transport.LoadingData && t.LoadingData <= transport.UnloadingData)
                         || (t.UnloadingData >= transport.LoadingData && t.UnloadingData <= transport.UnloadingData) || (t.LoadingData <= transport.LoadingData && t.UnloadingData >= transport.UnloadingData))).OrderBy(t=>t.MaxLoadKG).ThenBy(t => t.MaxLoadM3).Where(v=>v.Plate.Contains(Filter)).ToListAsync();
            }
        }
        /// <summary>
        /// True when any transport references this vehicle's ID, regardless of its dates.
        /// </summary>
        public static bool HasTransport(Models.Vehicle vehicle)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                if(context.Transports.Include(i=>i.Vehicle).FirstOrDefault(t=>t.Vehicle.ID == vehicle.ID)== null)
                {
                return false;
                }
                return true;
            }
        }

        internal static async Task Add(Models.Vehicle vehicle)
        {
            using(Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                context.Vehicles.Add(vehicle);
                await context.SaveChangesAsync();
            }
        }

        internal static async Task Delete(int Id)
        {
            using(Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                Models.Vehicle vehicle = await context.Vehicles.FirstOrDefaultAsync(w=>w.ID==Id);
                context.Vehicles.Remove(vehicle);
                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// SetValues copies the scalar properties of updatedVehicle onto the tracked row by name,
        /// so only changed values are saved; returns false when no row has the ID or any step
        /// throws.
        /// </summary>
        public static async Task<bool> UpdateVehicle(Models.Vehicle updatedVehicle)
        {
            using (Models.ProjectWorkContext context = new Models.ProjectWorkContext())
            {
                try
                {
                    var vehicle = await context.Vehicles.FirstOrDefaultAsync(v => v.ID == updatedVehicle.ID);
                    if (vehicle != null)
                    {
                        context.Entry(vehicle).CurrentValues.SetValues(updatedVehicle);
                        await context.SaveChangesAsync();
                        return true;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

    }
}
