/*
 * Detail dialog model for one DbInsurance, relying entirely on EntityDetailViewModel for its
 * behaviour.
 */
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Insurances;

public class InsuranceDetailsViewModel : EntityDetailViewModel<DbInsurance>
{
    public InsuranceDetailsViewModel(DbInsurance insurance)
        : base(insurance)
    {
    }
}
