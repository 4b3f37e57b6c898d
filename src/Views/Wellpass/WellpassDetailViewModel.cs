/*
 * Detail view model for one cooperation contract; all of its behaviour comes from
 * DocumentDropEntityViewModel, which receives the contract through the constructor.
 */
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Data.Migrations;

namespace PraxisApp.Views.Wellpass
{
    class WellpassDetailViewModel : DocumentDropEntityViewModel<DbCooperationContract>
    {
        public WellpassDetailViewModel(DbCooperationContract contract)
            : base(contract)
        {
        }
    }
}
