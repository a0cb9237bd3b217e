/*
 * Process-wide holder of the current employee ID, shared through one static property.
 */
namespace LoginPage.Models.ModelSupport
{
    public static class EmployeeLogged
    {
        public static int idEmployee { get; set; }
    }
}
