/*
 * Dialog view model for one employee that carries the selectable business segments and turns the
 * birthdate back to UTC when values are prepared, undoing the local-time shift applied when
 * employees are listed.
 */
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Employees;

internal class EmployeeDetailsViewModel : EntityDetailViewModel<DbEmployee>
{
    public DbBusinessSegment[] BusinessSegments { get; }

    public EmployeeDetailsViewModel(DbEmployee model, DbBusinessSegment[] businessSegments)
        : base(model)
    {
        BusinessSegments = businessSegments;
    }

    protected override void PrepareValues(DbEmployee model)
    {
        base.PrepareValues(model);
        model.Birthdate = Model.Birthdate.ToUniversalTime();
    }
}
