/*
 * Role with an int key, unlike the Guid-keyed DatabaseModel entities; Users holds the users
 * assigned to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PraxisApp.Data
{
    public class Role
    {
        [Key]
        public int Id { get; set; }

        [Required]
        public string Name { get; set; }

        // Navigation-Property (optional)
        public ICollection<User> Users { get; set; }
    }
}
