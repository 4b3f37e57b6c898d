/*
 * Supplies a page group with a fixed title and a fixed list of seventeen page view models, all
 * built once when the group is constructed.
 */
using System.Collections.Generic;
using PraxisApp.Base;
using PraxisApp.Views.AdditionalCosts;
using PraxisApp.Views.Bwa;
using PraxisApp.Views.CentralAudit;
using PraxisApp.Views.Dashboard;
using PraxisApp.Views.Employees;
using PraxisApp.Views.ExtraHours;
using PraxisApp.Views.Insurances;
using PraxisApp.Views.Leasings;
using PraxisApp.Views.Safety;
using PraxisApp.Views.Severins;
using PraxisApp.Views.TelematikInfrastructure;
using PraxisApp.Views.Viactiv;
using PraxisApp.Views.Wellpass;

namespace PraxisApp.Views
{
    /// <summary>
    /// Holds every page apart from the business segments and the passwords, which have groups of
    /// their own.
    /// </summary>
    public class DefaultPageGroupViewModel : PageGroupViewModel
    {
        /// <summary>
        /// Returns the same constant on every read, so the group's title never changes at run time.
        /// </summary>
        public override string Title => "Praxis";

        /// <summary>
        /// The initializer runs once per group instance, so every page view model is created up
        /// front and the same instances are returned on each access. A page appears at the list
        /// position given here, and a new page appears in this group only once it is added to this
        /// list.
        /// </summary>
        public override IReadOnlyList<PageViewModel> Children { get; } =
        [
            new DashboardViewModel(),
            new EmployeesViewModel(),
            new ExtraHoursViewModel(),
            new ExtraHoursVacationViewModel(),
            new VacationPlanningViewModel(),
            new InsurancesViewModel(),
            new LeasingsViewModel(),
            new AdditionalCostViewModel(),
            new BwaViewModel(),
            new SeverinsViewModel(),
            new SafetyDocsViewModel(),
            new TelematikInfrastructureViewModel(),
            new ViactivCooperationViewModel(),
            new WellpassViewModel(),
            new CentralAuditViewModel(),
            new SettingsViewModel(),
            new UserManagementViewModel(),
        ];
    }
}
