/*
 * Lists additional costs and lets the user add one, edit one, delete one or create one from a
 * dropped file. Add, edit and drop each show an AdditionalCostDetailViewModel in the root
 * DialogHost and wait for it to close. They then call OnSelected, which reloads the whole list
 * from a new AppDbContext. Each database operation uses its own short-lived context, so the
 * entities shown in the list are not tracked by any open context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Views.AdditionalCosts;
using PraxisApp.Utils;

namespace PraxisApp.Views.AdditionalCosts;

/// <summary>
/// Interaktionslogik für AdditionalCostView.xaml
/// </summary>
public partial class AdditionalCostView : UserControl
{
    public AdditionalCostView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The clicked element's DataContext is the row's DbAdditionalCost. Clicks on elements without
    /// one, such as a header, return without doing anything. The handler is async void, so
    /// exceptions are caught here and written to the Windows event log.
    /// </summary>
    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            //Get item from doubleclick event
            DbAdditionalCost additionalCost = (e.OriginalSource as FrameworkElement).DataContext as DbAdditionalCost;
            if (additionalCost == null)
            {
                return;
            }
            // Edit reloads the list after the dialog closes, so changes made in the dialog show up
            // without a separate refresh.
            await  ((AdditionalCostViewModel)DataContext).Edit(additionalCost);
        }
        catch (Exception exception)
        {
            exception.LogToWindowsEvent();
        }
    }
}

public class AdditionalCostViewModel : DocumentDropPageViewModel
{
    /// <summary>
    /// This list is replaced as a whole by OnSelected and never changed in place.
    /// </summary>
    private IList<DbAdditionalCost> _additionalCosts;

    public AdditionalCostViewModel()
    {
        AddCommand = RelayCommand.Create(Add);
        DeleteCommand = RelayCommand.Create<DbAdditionalCost>(Delete);
    }

    public override string Title => "Nebenkosten";

    public IList<DbAdditionalCost> AdditionalCosts
    {
        get => _additionalCosts;
        set
        {
            // A collection type that does not override Equals is compared by reference. Each new
            // collection built by OnSelected therefore raises PropertyChanged, even when its
            // contents are unchanged.
            if (Equals(value, _additionalCosts))
                return;
            _additionalCosts = value;
            OnPropertyChanged(nameof(AdditionalCosts));
        }
    }

    public object AddCommand { get; }
    public object DeleteCommand { get; }

    private async Task Add()
    {
        try
        {
            var detailVm = new AdditionalCostDetailViewModel(new DbAdditionalCost());
            // The list is reloaded after the dialog closes, whatever the dialog returned.
            await DialogHost.Show(detailVm, StaticProperties.RootDialogId);
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "AdditionalCostViewModel.Add failed");
        }
    }

    public override void OnSelected()
    {
        // The context is disposed when this method returns, so the loaded entities are no longer
        // tracked afterwards.
        using var dbContext = new AppDbContext();
        AdditionalCosts =
            new System.Collections.ObjectModel.ObservableCollection<DbAdditionalCost>(
                dbContext.AdditionalCosts.ToList());
    }

    private async Task Delete(DbAdditionalCost cost)
    {
        try
        {
            // A null command parameter, for example with no row selected, is ignored.
            if (cost == null)
                return;

            await using var dbContext = new AppDbContext();
            // The row is looked up by Id in this context instead of removing the passed instance,
            // which came from a different, already disposed context. If no row has that Id,
            // nothing is removed, but the list is still reloaded.
            var dbCost = dbContext.AdditionalCosts.FirstOrDefault(x => x.Id == cost.Id);
            if (dbCost != null)
            {
                dbContext.AdditionalCosts.Remove(dbCost);
                await dbContext.SaveChangesAsync();
            }

            // Liste neu laden
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "AdditionalCostViewModel.Delete failed");
        }
    }

    protected override Task OnFileDropped(string fileName, byte[] fileContent)
    {
        try
        {
            // Name is the file name without its extension, so "Strom.pdf" becomes "Strom", while
            // DocumentName keeps the full name.
            var entity = new DbAdditionalCost
            {
                Name = Path.GetFileNameWithoutExtension(fileName),
                Document = fileContent,
                DocumentName = fileName
            };

            var detailVm = new AdditionalCostDetailViewModel(entity);

            // The try block only covers exceptions thrown before the task is returned. The
            // continuation reloads the list after the dialog closes. GetResult then rethrows any
            // failure of the dialog task, so the returned task faults in that case.
            return DialogHost.Show(detailVm, StaticProperties.RootDialogId)
                .ContinueWith(t =>
                {
                    OnSelected();
                    t.GetAwaiter().GetResult();
                });
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "AdditionalCostViewModel.OnFileDropped failed");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// This method is public so that the view's double-click handler can call it. The entity is
    /// passed to the dialog as the instance shown in the list.
    /// </summary>
    public async Task Edit(DbAdditionalCost entity)
    {
        try
        {
            var detailVm = new AdditionalCostDetailViewModel(entity);
            await DialogHost.Show(detailVm, StaticProperties.RootDialogId);
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "AdditionalCostViewModel.Edit failed");
        }
    }
}
