/*
 * Entity for a staff login: an ID, a username and password, and the linked transports, which start
 * as an empty set.
 */
namespace LoginPage.Models
{
    using System.Collections.Generic;
    
    public class Employee
    {
        public Employee()
        {
            this.Transports = new HashSet<Transport>();
        }
    
        public int ID { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    
        public virtual ICollection<Transport> Transports { get; set; }
    }
}
