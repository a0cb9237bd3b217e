/*
 * Reads and writes Customer rows through ProjectWorkContext, opening a fresh context in each
 * method and disposing it before returning, so no entity stays tracked between calls.
 * PrenotazioniAPIController uses GetCustomerIdByVAT and Add together to find or create a customer
 * by VAT during a booking import. Failures surface as exceptions, except in Delete, which reports
 * them as a status code.
 */
using LoginPage.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;


namespace LoginPage.Controllers
{
    internal static class CustomerController
    {
        public static async Task<List<Customer>> GetCustomers(string filter)
        {
            using (var context = new ProjectWorkContext())
            {   
                // A customer matches when its business name, VAT, postal code or state contains
                // the filter text; the four tests are joined with OR inside one query.
                return await context.Customers.Where(w => w.BusinessName.Contains(filter) || w.VAT.Contains(filter) || w.PostalCode.Contains(filter) || w.State.Contains(filter)).ToListAsync();
            }
        }

        public static bool HasTransport(Customer customer)
        {
            using (var context = new ProjectWorkContext())
            {
                // Gives true as soon as any transport references this customer's ID.
                if(context.Transports.Include(i => i.Customer).FirstOrDefault(t => t.Customer.ID == customer.ID) == null) return false;
                return true;
            }
                
        }

        internal static async Task Add(Customer customer)
        {
            using (var context = new ProjectWorkContext())
            {
                context.Customers.Add(customer);
                await context.SaveChangesAsync();

            }
        }

        internal static async Task<int> Delete(int Id)
        {
            using (var context = new ProjectWorkContext())
            {
                try
                {
                    // Returns 0 on success and -1 on any failure, including an unknown id, since
                    // Remove then receives null and throws.
                    Customer customer = await context.Customers.FirstOrDefaultAsync(w => w.ID == Id);
                    context.Customers.Remove(customer);
                    await context.SaveChangesAsync();
                    return 0;
                }
                catch (Exception)
                {
                    return -1;
                }


            }
        }

        internal static async Task Edit(Customer customer)
        {
            using (var context = new ProjectWorkContext())
            {
                Customer db_customer = await context.Customers.FirstOrDefaultAsync(c => c.ID == customer.ID);

                // An unknown ID leaves nothing changed, so the save below writes nothing.
                if (db_customer != null)
                {
                    db_customer.Street = customer.Street;
                    db_customer.City = customer.City;
                    db_customer.BusinessName = customer.BusinessName;
                    db_customer.VAT = customer.VAT;
                    db_customer.PostalCode = customer.PostalCode;
                    db_customer.State = customer.State;
                    db_customer.Province = customer.Province;
                    db_customer.Phone = customer.Phone;
                    db_customer.Mail = customer.Mail;
                }

                await context.SaveChangesAsync();
            }
        }

        internal static int GetCustomerIdByVAT(string Vat)
        {
            using (var context = new ProjectWorkContext())
            {   
                // No match yields 0, the default int, which PrenotazioniAPIController treats as
                // "not found".
                return context.Customers.Where(t => t.VAT == Vat).Select(v => v.ID).FirstOrDefault();
            }
        }
    }
}
