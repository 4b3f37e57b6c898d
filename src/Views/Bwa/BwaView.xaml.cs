/*
 * Lists BWA entries with their business segment and lets the user add, edit or delete one, or
 * create one from a dropped file. Each dialog gets the entity together with a freshly loaded list
 * of all business segments to choose from. After a dialog closes, OnSelected reloads every BWA
 * with its segment included in the same query. Delete finds the row by Id in a new context before
 * removing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;

namespace PraxisApp.Views.Bwa;

/// <summary>
/// Interaktionslogik für BwaDetailView.xaml
/// </summary>
public partial class BwaDetailView : UserControl
{
    public BwaDetailView()
    {
        InitializeComponent();
    }
}

/// <summary>
/// Interaktionslogik für BwaView.xaml
/// </summary>
public partial class BwaView : UserControl
{
    public BwaView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A row's DataContext is its DbBwa. Clicks elsewhere return without action, and exceptions are
    /// logged because the handler is async void.
    /// </summary>
    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            //Get item from doubleclick event
            DbBwa bwa = (e.OriginalSource as FrameworkElement).DataContext as DbBwa;
            if (bwa == null)
            {
                return;
            }

            await ((BwaViewModel)DataContext).Edit(bwa);
        }
        catch (Exception exception)
        {
            exception.LogToWindowsEvent();
        }
    }
}

public class BwaViewModel : DocumentDropPageViewModel
{
    /// <summary>
    /// This collection is replaced as a whole by OnSelected.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<DbBwa> _bwas;

    public BwaViewModel()
    {
        AddCommand = RelayCommand.Create(Add);
        DeleteCommand = RelayCommand.Create<DbBwa>(Delete);
    }

    public override string Title => "BWA";
    public RelayCommand AddCommand { get; set; }
    public RelayCommand<DbBwa> DeleteCommand { get; set; }

    public System.Collections.ObjectModel.ObservableCollection<DbBwa> Bwas
    {
        get => _bwas;
        set
        {
            if (Equals(value, _bwas))
                return;
            _bwas = value;
            OnPropertyChanged(nameof(Bwas));
        }
    }

    private async Task Add()
    {
        try
        {
            var entity = new DbBwa();

            // Because of the using declaration, this context stays open until the method returns,
            // which is after the dialog has closed.
            using var db = new AppDbContext();
            var businessSegments = db.BusinessSegments.ToList();

            var detailVm = new BwaDetailViewModel(entity, businessSegments);
            await DialogHost.Show(detailVm, StaticProperties.RootDialogId);
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BwaViewModel.Add failed");
        }
    }

    public async Task Edit(DbBwa entity)
    {
        try
        {
            await using var db = new AppDbContext();
            var businessSegments = db.BusinessSegments.ToList();
            // Set selected item
            entity.BusinessSegment=  businessSegments.FirstOrDefault(x=>x.Id == entity.BusinessSegmentId);
            var detailVm = new BwaDetailViewModel(entity, businessSegments);
            await DialogHost.Show(detailVm, StaticProperties.RootDialogId);
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BwaViewModel.Edit failed");
        }
    }

    private async Task Delete(DbBwa bwa)
    {
        try
        {
            if (bwa == null)
                return;

            await using var dbContext = new AppDbContext();
            // The row is looked up by Id because the passed instance belongs to a disposed
            // context. A missing row still leads to a reload.
            var dbBwa = dbContext.Bwas.FirstOrDefault(x => x.Id == bwa.Id);
            if (dbBwa != null)
            {
                dbContext.Bwas.Remove(dbBwa);
                await dbContext.SaveChangesAsync();
            }

            // Liste neu laden
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BwaViewModel.Delete failed");
        }
    }

    public override void OnSelected()
    {
        using var dbContext = new AppDbContext();
        // Include loads each BWA's segment in the same query, so the segment is available after
        // the context is disposed.
        Bwas =
            new System.Collections.ObjectModel.ObservableCollection<DbBwa>(dbContext.Bwas.Include(x => x.BusinessSegment)
                .ToList());
    }

    protected override Task OnFileDropped(string fileName, byte[] fileContent)
    {
        try
        {
            var entity = new DbBwa
            {
                Document = fileContent,
                DocumentName = fileName
            };

            // This context is disposed when the method returns, right after the dialog task is
            // created and before the dialog closes.
            using var db = new AppDbContext();
            var businessSegments = db.BusinessSegments.ToList();

            var detailVm = new BwaDetailViewModel(entity, businessSegments);

            // The continuation reloads the list however the dialog ended and does not rethrow its
            // failure, so the returned task completes once the reload has finished.
            return DialogHost.Show(detailVm, StaticProperties.RootDialogId)
                .ContinueWith(_ =>
                {
                    OnSelected();
                });
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BwaViewModel.OnFileDropped failed");
            return Task.CompletedTask;
        }
    }
}
