/*
 * Looks up an employee by exact username and password match in a short-lived context, returning
 * the first matching row or null when none matches.
 */
using LoginPage.Models;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace LoginPage.Controllers
{
    public static class EmployeeController
    {
        public static async Task<Employee> Login(string username,string password)
        {
            using(ProjectWorkContext context = new ProjectWorkContext())
            {
                return await context.Employees.Where(e => e.Username == username && e.Password == password).FirstOrDefaultAsync();
            }
        }
    }
}
