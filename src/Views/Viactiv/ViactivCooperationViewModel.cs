/*
 * Shows the cooperation contracts whose partner is Viactiv and lets the user add, edit or delete
 * them, or start a new one from a dropped file. Add, edit and drop each open a
 * ViactivDetailViewModel dialog on the root dialog host, wait for it to close, then call
 * OnSelected to reload the list from a fresh database context. Delete removes the matching row by
 * Id in its own context and then reloads. Exceptions in these handlers are logged, not rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Viactiv;

public class ViactivCooperationViewModel : DocumentDropPageViewModel
{
    public ViactivCooperationViewModel()
    {
        AddCommand = RelayCommand.Create(Add);
        DeleteCommand = RelayCommand.Create<DbCooperationContract>(Delete);
    }
    public override string Title => "Viactiv Kooperation";

    public ICommand AddCommand { get; }

    public ICommand DeleteCommand { get; }

    public ObservableCollection<DbCooperationContract> Cooperations
    {
        get;
        set
        {
            // ObservableCollection does not override Equals, so this skips the change notification
            // only when the same instance is assigned again.
            if (Equals(value, field))
            {
                return;
            }

            field = value;
            OnPropertyChanged(nameof(Cooperations));
        }
    }

    public override void OnSelected()
    {
        using AppDbContext dbContext = new();
        // The whole collection is replaced so the setter raises PropertyChanged for bindings, and
        // ToList runs the query before the context is disposed.
        Cooperations = new ObservableCollection<DbCooperationContract>(
            dbContext.Coopertations
                .Where(x => x.Partner == CooperationPartner.Viactiv)
                .ToList()
        );
    }

    private async Task Add()
    {
        try
        {
            _ = await DialogHost.Show(new ViactivDetailViewModel(new DbCooperationContract
            {
                Partner = CooperationPartner.Viactiv
            }), StaticProperties.RootDialogId);
            // Reloads whatever the dialog result is, so the list shows anything the dialog saved.
            this.OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, $"{nameof(ViactivCooperationViewModel)}.{nameof(this.Add)} failed");
        }
    }

    private async Task Delete(DbCooperationContract contract)
    {
        try
        {
            // A null command parameter does nothing and skips the reload.
            if (contract == null)
            {
                return;
            }

            await using AppDbContext dbContext = new();
            // Re-reads the row by Id so that Remove acts on an entity tracked by this context; if
            // the row is already gone, nothing is deleted but the list still reloads.
            DbCooperationContract dbContract = dbContext.Coopertations.FirstOrDefault(x => x.Id == contract.Id);
            if (dbContract != null)
            {
                dbContext.Coopertations.Remove(dbContract);
                await dbContext.SaveChangesAsync();
            }

            this.OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, $"{nameof(ViactivCooperationViewModel)}.{nameof(this.Delete)} failed");
        }
    }

    protected override async Task OnFileDropped(string fileName, byte[] fileContent)
    {
        try
        {
            // The new contract is pre-filled with the dropped file's bytes and name.
            _ = await DialogHost.Show(new ViactivDetailViewModel(new DbCooperationContract
            {
                Partner = CooperationPartner.Viactiv,
                Document = fileContent,
                DocumentName = fileName
            }), StaticProperties.RootDialogId);
            this.OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, $"{nameof(ViactivCooperationViewModel)}.{nameof(this.OnFileDropped)} failed");
        }
    }

    public async Task Edit(DbCooperationContract entity)
    {
        try
        {
            // The existing entity is passed in, so the dialog works on that same instance.
            _ = await DialogHost.Show(new ViactivDetailViewModel(entity), StaticProperties.RootDialogId);
            this.OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, $"{nameof(ViactivCooperationViewModel)}.{nameof(this.Edit)} failed");
        }
    }
}
