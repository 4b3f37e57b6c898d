/*
 * Drives a month calendar of vacations: changing CurrentMonth rebuilds a Monday-first grid of days
 * and reloads from the database every vacation that overlaps that grid. The constructor sets
 * CurrentMonth to the first of the current month, which triggers the first load, and the next and
 * previous commands move it by one month. Days is assigned before the query runs, so the grid
 * still updates when loading fails and the error is only logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views
{
    public class VacationPlanningViewModel : PageViewModel
    {
        /// <summary>
        /// Starts as DateTime.MinValue, so the constructor's first assignment always differs from
        /// it and triggers a load.
        /// </summary>
        private DateTime currentMonth;
        private ObservableCollection<DbVacation> vacations;
        private IList<DateTime> days;

        public VacationPlanningViewModel()
        {
            CurrentMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            
            NextMonthCommand = new RelayCommand(() => CurrentMonth = CurrentMonth.AddMonths(1));
            PreviousMonthCommand = new RelayCommand(() => CurrentMonth = CurrentMonth.AddMonths(-1));
        }


        public override string Title => "Urlaubsplanung";

        public System.Windows.Input.ICommand NextMonthCommand { get; }
        public System.Windows.Input.ICommand PreviousMonthCommand { get; }


        public DateTime CurrentMonth
        {
            get { return currentMonth; }
            set
            {
                // An unchanged month skips both the notification and the database reload.
                if (value.Equals(currentMonth))
                {
                    return;
                }

                currentMonth = value;
                OnPropertyChanged(nameof(CurrentMonth));

                UpdateDays();
            }
        }

        public ObservableCollection<DbVacation> Vacations
        {
            get { return vacations; }
            set
            {
                // ObservableCollection and List do not override Equals, so this skips only a
                // reassignment of the same instance; each reload publishes its new collection.
                if (object.Equals(value, vacations))
                {
                    return;
                }

                vacations = value;
                OnPropertyChanged(nameof(Vacations));
            }
        }

        public IList<DateTime> Days
        {
            get { return days; }
            set
            {
                if (object.Equals(value, days))
                {
                    return;
                }

                days = value;
                OnPropertyChanged(nameof(Days));
            }
        }

        /// <summary>
        /// Weeks run Monday to Sunday, and days from the neighbouring months pad the list to whole
        /// weeks. Example: a 31-day month that begins on a Sunday gets 6 leading days; its last day
        /// is a Tuesday, which adds 5 trailing days, for 42 entries in all.
        /// </summary>
        private void UpdateDays()
        {
            try
            {
                var list = new List<DateTime>();

                var start = new DateTime(CurrentMonth.Year, CurrentMonth.Month, 1);

                var dow = (int)start.DayOfWeek;
                // DayOfWeek counts Sunday as 0, so this remaps to Monday-first: a Wednesday start
                // (3) gives 2 leading days, and a Sunday start gives 6.
                var pre = dow == 0 ? 6 : dow - 1;

                // Counting down adds the leading days in date order, earliest first.
                for (int i = pre; i > 0; i--)
                {
                    list.Add(start.AddDays(-i));
                }

                var daysInMonth = DateTime.DaysInMonth(CurrentMonth.Year, CurrentMonth.Month);

                for (int i = 0; i < daysInMonth; i++)
                {
                    list.Add(new DateTime(CurrentMonth.Year, CurrentMonth.Month, i + 1));
                }

                var lastDow = (int)(new DateTime(CurrentMonth.Year, CurrentMonth.Month, daysInMonth)).DayOfWeek;

                // Counts the days needed to reach Sunday: a month ending on a Friday (5) adds
                // Saturday and Sunday, and one ending on a Sunday adds none.
                var post = lastDow == 0 ? 0 : 7 - lastDow;

                for (int i = 1; i <= post; i++)
                {
                    list.Add(new DateTime(CurrentMonth.Year, CurrentMonth.Month, daysInMonth).AddDays(i));
                }

                Days = list;

                using var db = new AppDbContext();
                // The query range covers the whole visible grid, padding days included. Stored
                // values are treated as UTC here and converted to local time after loading.
                var last = list.Last().ToUniversalTime();
                var first = list.First().ToUniversalTime();

                // A vacation is included when it overlaps the range, meaning it starts no later
                // than the last bound and ends no earlier than the first. Include loads each
                // vacation's Employee in the same query.
                var loaded = db.Vacations.Include(x => x.Employee).Where(x =>
                    x.Start <= last && x.End >= first).ToList();
                // Start and End are shown in local time; nothing here writes them back.
                loaded.ForEach(x => (x.Start, x.End) = (x.Start.ToLocalTime(), x.End.ToLocalTime()));
                Vacations = new ObservableCollection<DbVacation>(loaded);
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "VacationPlanningViewModel.UpdateDays failed");
            }
        }

        /// <summary>
        /// Selecting the page does not reload; the data refreshes only when the month changes.
        /// </summary>
        public override void OnSelected()
        {
            return;
        }

    }
}
