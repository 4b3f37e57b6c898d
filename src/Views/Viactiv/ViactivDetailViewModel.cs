/*
 * Wraps a cooperation contract in the document-drop entity base and adds no behavior of its own.
 */
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Viactiv;

internal class ViactivDetailViewModel : DocumentDropEntityViewModel<DbCooperationContract>
{
    public ViactivDetailViewModel(DbCooperationContract contract) : base(contract)
    {
    }
}
