/*
 * Detail view model for a DbLeasing; it adds nothing of its own and only passes the model to the
 * EntityDetailViewModel constructor.
 */
using Microsoft.EntityFrameworkCore;

using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Leasings
{
    public class LeasingDetailsViewModel : EntityDetailViewModel<DbLeasing>
    {
        #region Constructors and Destructors

        public LeasingDetailsViewModel(DbLeasing model) : base(model)
        {
        }

        #endregion Constructors and Destructors
    }
}
