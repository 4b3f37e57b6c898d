/*
 * Manages overtime and leave entries grouped by month. OnSelected rebuilds the month list and
 * selects the current month only when none is chosen yet. Setting SelectedMonth to a different
 * month is what loads that month's entries through LoadHours. OnSelected does not reload entries
 * once a month is chosen, so Add, Edit and Delete call LoadHours themselves or switch the month.
 * Each operation uses its own short-lived context, with dates compared as UTC and shown in local
 * time.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;
using System.Linq;

namespace PraxisApp.Views.ExtraHours;

public class ExtraHoursViewModel : PageViewModel
{
    public override string Title => "Überstunden + Urlaub";

    public ICommand DeleteCommand { get; set; }
    public RelayCommand AddCommand { get; }

    /// <summary>
    /// Null until LoadHours first succeeds.
    /// </summary>
    private IList<DbExtraHour> _extraHours;
    public IList<DbExtraHour> ExtraHours
    {
        get => _extraHours;
        set
        {
            if (Equals(value, _extraHours)) return;
            _extraHours = value;
            OnPropertyChanged();
        }
    }

    private Month[] _months;

    public Month[] Months
    {
        get => _months;
        set
        {
            if (Equals(value, _months)) return;
            _months = value;
            OnPropertyChanged();
        }
    }

    private Month _selectedMonth;

    public Month SelectedMonth
    {
        get => _selectedMonth;
        set
        {
            // Month is a record struct, so this compares Year and MonthNumber. Setting the current
            // month again skips the reload.
            if (value.Equals(_selectedMonth)) return;
            _selectedMonth = value;
            OnPropertyChanged();
            LoadHours();
        }
    }

    public override void OnSelected()
    {
        using AppDbContext dbContext = new AppDbContext();

        // Months are derived from local dates, so an entry stored near midnight UTC groups under
        // the month the user saw when entering it. The dates are converted here, not by the
        // server, whose time zone may differ.
        Months = dbContext.ExtraHours.AsEnumerable().Select(x => new Month
            {
                Year = x.Date.ToLocalTime().Year,
                MonthNumber = x.Date.ToLocalTime().Month,
            })
            .Distinct()
            .OrderByDescending(x => x.Year)
            .ThenByDescending(x => x.MonthNumber)
            .ToArray();

        // default(Month) has Year and MonthNumber 0, so this holds before any month was chosen.
        // The setter then triggers the first LoadHours.
        if (SelectedMonth == default)
        {
            SelectedMonth = new()
            {
                Year = DateTime.Now.Year,
                MonthNumber = DateTime.Now.Month,
            };
        }
    }

    private void LoadHours()
    {
        try
        {
            using AppDbContext dbContext = new AppDbContext();

            // Local midnight on the 1st. The range is half-open, so for month 12 of year Y,
            // AddMonths makes the end 1 January of Y+1.
            DateTime first = new DateTime(SelectedMonth.Year, SelectedMonth.MonthNumber, 1);
            DateTime last = first.AddMonths(1);

            // ToUniversalTime treats these unspecified-kind bounds as local, so they line up with
            // the UTC stored dates.
            List<DbExtraHour> hours = dbContext.ExtraHours
                .Where(x => x.Date >= first.ToUniversalTime() && x.Date < last.ToUniversalTime())
                .Include(x => x.Employee)
                .OrderBy(x => x.Employee.LastName)
                .ThenBy(x => x.Employee.FirstName)
                .ToList();

            foreach (DbExtraHour hour in hours)
            {
                // This context saves nothing, so the conversion only changes the loaded objects.
                hour.Date = hour.Date.ToLocalTime();
            }

            ExtraHours = new ObservableCollection<DbExtraHour>(hours);
        }
        catch (Exception ex)
        {
            // On failure ExtraHours keeps its previous list.
            AppLogger.LogException(ex, "ExtraHoursViewModel.LoadHours failed");
        }
    }

    private async Task Add()
    {
        try
        {
            DbExtraHour entity = new DbExtraHour
            {
                Date = SelectedMonth.AsDateTime()
            };

            await using AppDbContext dbContext = new AppDbContext();
            List<DbEmployee> employees = dbContext.Employees
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ToList();

            await DialogHost.Show(new ExtraHourDetailsViewModel(entity, employees), StaticProperties.RootDialogId);

            OnSelected();
            // The month to display is taken from the entry's date after conversion to local time.
            // ToLocalTime treats a date of unspecified kind as UTC.
            entity.Date = entity.Date.ToLocalTime();

            Month mon = new Month
            {
                Year = entity.Date.Year,
                MonthNumber = entity.Date.Month,
            };
            // Switching month reloads through the setter. For the same month the setter would
            // return early, so LoadHours is called directly.
            if (SelectedMonth != mon)
            {
                SelectedMonth = mon;
            }
            else
            {
                LoadHours();
            }
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "ExtraHoursViewModel.Add failed");
        }
    }

    private async Task Delete(DbExtraHour extraHour)
    {
        try
        {
            if (extraHour == null) return;

            await using AppDbContext dbContext = new AppDbContext();
            // The entry is looked up again by Id in this context. If it is already gone, nothing
            // is deleted but the page still refreshes.
            DbExtraHour? entity = await dbContext.ExtraHours.FindAsync(extraHour.Id);
            if (entity != null)
            {
                dbContext.ExtraHours.Remove(entity);
                await dbContext.SaveChangesAsync();
            }

            OnSelected();
            // OnSelected may drop a month that is now empty, but it does not reload the entries of
            // the selected month.
            LoadHours();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "ExtraHoursViewModel.Delete failed");
        }
    }

    public async Task Edit(DbExtraHour extraHour)
    {
        try
        {
            await using AppDbContext dbContext = new AppDbContext();
            List<DbEmployee> employees = dbContext.Employees
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ToList();

            // Points the entry at the matching instance from the list passed to the dialog, or at
            // null if no employee has that Id.
            extraHour.Employee = employees.Find(x => x.Id == extraHour.EmployeeId);

            await DialogHost.Show(new ExtraHourDetailsViewModel(extraHour, employees), StaticProperties.RootDialogId);
            OnSelected();
            LoadHours();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "ExtraHoursViewModel.Edit failed");
        }
    }

    public ExtraHoursViewModel()
    {
        AddCommand = RelayCommand.Create(Add);
        DeleteCommand = RelayCommand.Create<DbExtraHour>(Delete);
    }
}
