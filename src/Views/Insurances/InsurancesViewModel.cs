/*
 * Lists all insurances and lets the user delete one, edit one in the root dialog, or create one by
 * dropping a document file. Every path ends by calling OnSelected, which reloads the whole list
 * from a short-lived AppDbContext. The list therefore shows the database state rather than objects
 * edited in memory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Insurances;

public class InsurancesViewModel : DocumentDropPageViewModel
{
    private IList<DbInsurance> _insurances;

    public InsurancesViewModel()
    {
        DeleteCommand = RelayCommand.Create<DbInsurance>(Delete);
    }

    public override string Title => "Versicherungen";

    public ICommand DeleteCommand { get; }

    public IList<DbInsurance> Insurances
    {
        get => _insurances;
        set
        {
            // For the ObservableCollection that OnSelected assigns, Equals compares references, so
            // every reload raises PropertyChanged.
            if (Equals(value, _insurances)) return;

            _insurances = value;

            OnPropertyChanged();
        }
    }

    public override void OnSelected()
    {
        using var db = new AppDbContext();

        // The context is disposed right after loading, so the listed entities are not tracked by
        // any context.
        Insurances = new ObservableCollection<DbInsurance>(db.Insurances);
    }

    private async Task Delete(DbInsurance insurance)
    {
        try
        {
            if (insurance == null)
            {
                return;
            }

            await using var dbContext = new AppDbContext();

            // The entity is looked up again by Id because the passed object is not tracked by this
            // context. If the row is already gone, nothing is saved and the list is only reloaded.
            var removeEntity = dbContext.Insurances.FirstOrDefault(x => x.Id == insurance.Id);
            if (removeEntity != null)
            {
                dbContext.Insurances.Remove(removeEntity);
                await dbContext.SaveChangesAsync();
            }

            this.OnSelected();
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "InsurancesViewModel.Delete failed");
        }
    }

    protected override Task OnFileDropped(string fileName, byte[] fileContent)
    {
        try
        {
            // Creates an unsaved entity; a drop of Police.pdf gives Name Police and DocumentName
            // Police.pdf, along with the raw bytes.
            var entity = new DbInsurance
                         {
                Name = Path.GetFileNameWithoutExtension(fileName),
                Document = fileContent,
                DocumentName = fileName
            };
            // ContinueWith reloads once the dialog task finishes, whether it completed, faulted or
            // was cancelled; the catch covers only exceptions thrown before the task is returned.
            return DialogHost.Show(new InsuranceDetailsViewModel(entity), StaticProperties.RootDialogId)
                .ContinueWith(_ => OnSelected());
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "InsurancesViewModel.OnFileDropped failed");
            return Task.CompletedTask;
        }
    }

    public async Task Edit(DbInsurance entity)
    {
        try
        {
            var vm = new InsuranceDetailsViewModel(entity);

            await DialogHost.Show(vm, StaticProperties.RootDialogId);

            // Reloading replaces the shown entity with its stored state, also when the dialog was
            // closed without saving.
            this.OnSelected();
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "InsurancesViewModel.Edit failed");
        }
    }
}
