/*
 * Shows business segments as child pages of a group page and lets each segment be added, saved,
 * deleted and summed. BusinessSegmentsViewModel wraps each DbBusinessSegment in a
 * BusinessSegmentViewModel and keeps them in an observable collection. Each child holds a
 * reference back to that parent, so its Delete can take the child out of the parent's collection.
 * Selecting a child recomputes its salary and social-cost totals from the employees assigned to
 * it. SumConverter adds up bound double values for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Views.AdditionalCosts;
using PraxisApp.Utils;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore.Metadata;

namespace PraxisApp.Views.BusinessSegment;

/// <summary>
/// Interaktionslogik für BusinessSegmentView.xaml
/// Interaction logic for BusinessSegmentView.xaml
/// </summary>
public partial class BusinessSegmentView : EntityDetailView
{
    public BusinessSegmentView()
    {
        InitializeComponent();
    }
}

/// <summary>
/// Values that are not double, including unset bindings, are skipped, so with no doubles the result
/// is "0".
/// </summary>
internal class SumConverter: MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        double r = 0;
        foreach (var value in values)
        {
            if (value is double d)
            {
                r += d;
            }
           
        }
        // The total is formatted with the current thread culture, not the culture argument, so a
        // total of 1.5 may show as "1,5".
        return r.ToString();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Returning itself lets XAML use the converter inline as a markup extension without declaring
    /// it as a resource.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}

public class BusinessSegmentsViewModel : PageGroupViewModel
{
    private System.Collections.ObjectModel.ObservableCollection<BusinessSegmentViewModel> _children;

    public BusinessSegmentsViewModel(IList<DbBusinessSegment> businessSegments)
    {
        Load(businessSegments);
        AddCommand = RelayCommand.Create(Add);
    }

    public override string Title => "Geschäftsbereiche";

    /// <summary>
    /// The observable collection is exposed as a read-only list. Adds and removes still reach
    /// bindings through the collection's own change events.
    /// </summary>
    public override IReadOnlyList<PageViewModel> Children => _children;

    private async Task Add()
    {
        try
        {
            var businessSegment = new DbBusinessSegment
            {
                Name = "Neu",
                Id = Guid.CreateVersion7()
            };

            // The new segment is added to the list only after the save succeeds, so a failed
            // insert leaves the list unchanged.
            await using var dbContext = new AppDbContext();
            dbContext.Add(businessSegment);
            await dbContext.SaveChangesAsync();
            // The page is added only after SaveChangesAsync succeeds, so a failed insert leaves
            // the list unchanged.
            _children.Add(new BusinessSegmentViewModel(businessSegment, this));
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BusinessSegmentsViewModel.Add failed");
        }
    }

    /// <summary>
    /// This only removes the page from the list. The database delete is done by the caller before
    /// this is called.
    /// </summary>
    internal void Remove(BusinessSegmentViewModel page) => _children.Remove(page);

    private void Load(IList<DbBusinessSegment> businessSegments)
    {
        // Each child receives this parent instance so it can later call Remove on it.
        _children = new System.Collections.ObjectModel.ObservableCollection<BusinessSegmentViewModel>(businessSegments.Select(x => new BusinessSegmentViewModel(x, this)).ToList());
        OnPropertyChanged(nameof(Children));
    }
}

public class BusinessSegmentViewModel : PageViewModel, IEntityDetailViewModel
{
    private readonly BusinessSegmentsViewModel _businessSegmentsViewModel;
    private bool _showMoney ;

    public BusinessSegmentViewModel(DbBusinessSegment businessSegment,
        BusinessSegmentsViewModel businessSegmentsViewModel)
    {
        _businessSegmentsViewModel = businessSegmentsViewModel;
        BusinessSegment = businessSegment;
        SaveCommand = RelayCommand.Create(Save);
        DeleteCommand = RelayCommand.Create(Delete);
    }

    /// <summary>
    /// Title follows Name. Save raises a change for Title, so a rename shows in the page list once
    /// it is saved.
    /// </summary>
    public override string Title => BusinessSegment.Name;

    public RelayCommand SaveCommand { get; set; }
    public RelayCommand DeleteCommand { get; set; }

    public DbBusinessSegment BusinessSegment { get; set; }

    public bool ShowMoney
    {
        get => _showMoney;
        set
        {
            if (value == _showMoney) return;
            _showMoney = value;
            OnPropertyChanged(nameof(ShowMoney));
        }
    }

    public  async Task Save()
    {
        try
        {
            await using var db = new AppDbContext();
            // An empty Id marks an entity that was never stored, so an Id is assigned and the
            // entity is inserted. Otherwise Update attaches the entity as modified, and all of its
            // columns are written back.
            if (BusinessSegment.Id == Guid.Empty)
            {
                BusinessSegment.Id = Guid.CreateVersion7();
                db.Add(BusinessSegment);
            }
            else
            {
                db.Update(BusinessSegment);
            }
            await db.SaveChangesAsync();
            OnPropertyChanged(nameof(Title));
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BusinessSegmentViewModel.Save failed");
            // After logging, the exception is rethrown so the command's caller sees the failure,
            // unlike Add and Delete, which only log.
            throw;
        }
    }

    public override void OnSelected()
    {
        // Money figures are hidden again each time the page is selected.
        ShowMoney = false;
        using var dbContext = new AppDbContext();
        var employees = dbContext.Employees.Where(e => e.BusinessSegmentId == BusinessSegment.Id);

        // The query runs at FirstOrDefault. All rows share one segment Id, so there is at most one
        // group. With no employees the result is null and both totals become 0. For example, two
        // employees with Brutto 3000 and 2500 give Salaries 5500.
        var sum = employees
            .GroupBy(e => e.BusinessSegmentId)
            .Select(g => new
            {
                TotalSocialCosts = g.Sum(x => x.SocialCosts),
                TotalBrutto = g.Sum(x => x.Brutto)
            }).FirstOrDefault();

        BusinessSegment.SocialCosts = sum?.TotalSocialCosts ?? 0;
        BusinessSegment.Salaries = sum?.TotalBrutto ?? 0;
        // The totals are written onto the entity, so a change is raised for the whole
        // BusinessSegment property to refresh bindings to its members.
        OnPropertyChanged(nameof(BusinessSegment));
    }

    private async Task Delete()
    {
        try
        {
            // Any answer other than Yes cancels the delete.
            if (MessageBox.Show("Löschen?", "Löschen?", MessageBoxButton.YesNo) !=
                MessageBoxResult.Yes)
                return;

            await using var db = new AppDbContext();
            // The segment is removed from the database, then its page from the parent's child
            // list.
            db.Remove(BusinessSegment);
            await db.SaveChangesAsync();
            _businessSegmentsViewModel.Remove(this);
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "BusinessSegmentViewModel.Delete failed");
        }
    }
}
