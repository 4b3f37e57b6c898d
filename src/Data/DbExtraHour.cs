using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PraxisApp.Data
{
    /// <summary>
    /// Represents an extra hour record for an employee.
    /// </summary>
    public class DbExtraHour : DatabaseModel
    {
        /// <summary>
        /// The date of the extra hour.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Today;

        /// <summary>
        /// The number of extra hours worked.
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// Backing field that lets the setter also write EmployeeId; setting EmployeeId directly
        /// leaves this reference unchanged.
        /// </summary>
        private DbEmployee? employee;


        /// <summary>
        /// The employee associated with the extra hour.
        /// </summary>
        public DbEmployee? Employee
        {
            get => employee;
            set
            {
                employee = value;
                // Keeps EmployeeId in step with the reference; assigning null stores Guid.Empty
                // instead of keeping the previous id.
                EmployeeId = value?.Id ?? Guid.Empty;
            }
        }

        /// <summary>
        /// The unique identifier of the employee associated with the extra hour.
        /// </summary>
        [ForeignKey(nameof(Employee))]
        public Guid EmployeeId { get; set; }
    }
}
