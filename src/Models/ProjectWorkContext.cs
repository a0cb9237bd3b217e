/*
 * Entity Framework context with one set per entity; its connection string is read from
 * configuration under the name ProjectWorkContext.
 */
namespace LoginPage.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class ProjectWorkContext : DbContext
    {
        public ProjectWorkContext()
            : base("name=ProjectWorkContext")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Stops Code First from building the model, so the mapping must come from the metadata
            // that the connection string names.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<Customer> Customers { get; set; }
        public virtual DbSet<Employee> Employees { get; set; }
        public virtual DbSet<Transport> Transports { get; set; }
        public virtual DbSet<Vehicle> Vehicles { get; set; }
    }
}
