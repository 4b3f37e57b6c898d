/*
 * Lists all leasing contracts and lets the user add an empty one, edit one, delete one, or create
 * one from a dropped document. Adds and edits run in the root dialog through
 * LeasingDetailsViewModel. After every operation, OnSelected reloads the full list from a new
 * AppDbContext, so the shown items are fresh, untracked copies of the database rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Leasings;

public class LeasingsViewModel : DocumentDropPageViewModel
{
    private IList<DbLeasing> _leasings;

    public LeasingsViewModel()
    {
        // Add takes no parameter, while Delete receives the DbLeasing bound as the command
        // parameter.
        AddCommand = RelayCommand.Create(Add);

        DeleteCommand = RelayCommand.Create<DbLeasing>(Delete);
    }

    public override string Title => "Leasing";

    public IList<DbLeasing> Leasings
    {
        get => _leasings;
        set
        {
            // Compares by reference against the new collection each reload builds, so assigning
            // one always raises PropertyChanged.
            if (Equals(value, _leasings)) return;

            _leasings = value;

            OnPropertyChanged();
        }
    }

    public ICommand AddCommand { get; }

    public ICommand DeleteCommand { get; }

    public override void OnSelected()
    {
        using var db = new AppDbContext();

        // Loads every leasing at once, with no filter; the context is disposed before the list is
        // shown.
        Leasings = new ObservableCollection<DbLeasing>(db.Leasings);
    }

    private async Task Add()
    {
        try
        {
            var leasing = new DbLeasing();
            var vm = new LeasingDetailsViewModel(leasing);

            // Waits until the dialog closes. The new DbLeasing reaches the database only if the
            // dialog saves it, and the reload then shows it.
            await DialogHost.Show(vm, StaticProperties.RootDialogId);

            this.OnSelected();
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "LeasingsViewModel.Add failed");
        }
    }

    private async Task Delete(DbLeasing leasing)
    {
        try
        {
            if (leasing == null)
            {
                return;
            }

            await using var dbContext = new AppDbContext();

            // Re-read by Id in this context before removal; a row that is already gone leads to no
            // SaveChangesAsync call.
            var removeEntity = dbContext.Leasings.FirstOrDefault(x => x.Id == leasing.Id);
            if (removeEntity != null)
            {
                dbContext.Leasings.Remove(removeEntity);
                await dbContext.SaveChangesAsync();
            }

            this.OnSelected();
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "LeasingsViewModel.Delete failed");
        }
    }

    protected override Task OnFileDropped(string fileName, byte[] fileContent)
    {
        try
        {
            // A dropped file becomes a new entity named after the file without extension, so
            // Vertrag.pdf gives Name Vertrag. It keeps the raw bytes and fileName as given.
            var entity = new DbLeasing
            {
                Name = Path.GetFileNameWithoutExtension(fileName),
                Document = fileContent,
                DocumentName = fileName
            };

            // Returns the continuation, so whoever awaits the drop waits for both the dialog and
            // the reload; the reload runs even if the dialog task faulted.
            return DialogHost.Show(new LeasingDetailsViewModel(entity), StaticProperties.RootDialogId)
                           .ContinueWith(_ => this.OnSelected());
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "LeasingsViewModel.OnFileDropped failed");
            return Task.CompletedTask;
        }
    }

    public async Task Edit(DbLeasing entity)
    {
        try
        {
            var vm = new LeasingDetailsViewModel(entity);

            await DialogHost.Show(vm, StaticProperties.RootDialogId);

            // Reloading after close means edits show only as stored, and the list drops any
            // unsaved in-memory changes.
            this.OnSelected();
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "LeasingsViewModel.Edit failed");
        }
    }
}
