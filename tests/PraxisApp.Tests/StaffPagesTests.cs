/*
 * Tests the employee, overtime and vacation planning pages against the test database. Dates are
 * built as local midnight in the fixture's Berlin time zone and converted to UTC, as the program
 * stores them, and the pages must show them as the same local dates. Each test empties the tables
 * first and builds its rows through DatabaseFixture.AddAsync.
 */
using Microsoft.EntityFrameworkCore;
using PraxisApp.Data;
using PraxisApp.Views;
using PraxisApp.Views.Employees;
using PraxisApp.Views.ExtraHours;

namespace PraxisApp.Tests;

[Collection("Database")]
public class StaffPagesTests
{
    /// <summary>
    /// Example: 10 May 1990 at local midnight, in summer time, becomes 9 May 22:00 UTC, the day
    /// before.
    /// </summary>
    private static DateTime Local(int year, int month, int day) =>
        new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Local).ToUniversalTime();

    /// <summary>
    /// A null segment leaves BusinessSegmentId empty.
    /// </summary>
    private static Task<DbEmployee> AddEmployee(string lastName, DbBusinessSegment segment = null) =>
        DatabaseFixture.AddAsync(new DbEmployee
        {
            LastName = lastName,
            FirstName = "Test",
            BusinessSegmentId = segment?.Id,
            Birthdate = Local(1990, 5, 10)
        });

    [Fact]
    public async Task EmployeesLoadWithSegmentAndOvertimeShowSalaryReachesEveryRowAndDeleteRemovesOne()
    {
        await DatabaseFixture.ResetAsync();
        var segment = await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Praxis" });
        var adler = await AddEmployee("Adler", segment);
        await AddEmployee("Zander");
        // Two overtime rows for the same employee, 2.5 + 1.5 = 4.0 hours in all.
        await DatabaseFixture.AddAsync(new DbExtraHour { EmployeeId = adler.Id, Amount = 2.5, Date = Local(2026, 3, 5) });
        await DatabaseFixture.AddAsync(new DbExtraHour { EmployeeId = adler.Id, Amount = 1.5, Date = Local(2026, 3, 6) });
        var page = new EmployeesViewModel();

        page.OnSelected();

        Assert.Equal(2, page.Employees.Count);
        var adlerRow = page.Employees.Single(x => x.Employee.LastName == "Adler");
        Assert.Equal("Praxis", adlerRow.Employee.BusinessSegment.Name);
        // The birthdate comes back as the local date, not as the UTC day before.
        Assert.Equal(new DateTime(1990, 5, 10), adlerRow.Employee.Birthdate);
        Assert.Equal(4.0, adlerRow.Employee.ExtraHours.Sum(x => x.Amount));

        page.ShowSalary = true;
        // ShowSalary on the page is passed on to each row.
        Assert.All(page.Employees, x => Assert.True(x.ShowSalary));

        // The command takes the employee, not its row.
        page.DeleteCommand.Execute(adlerRow.Employee);

        await DatabaseFixture.WaitUntil(() => page.Employees.Count == 1);
        // The reload after the delete turns salaries off again.
        Assert.False(page.ShowSalary);
        await using var db = new AppDbContext();
        Assert.Equal("Zander", db.Employees.Single().LastName);
        // Deleting the employee also removed their overtime rows.
        Assert.Empty(db.ExtraHours);
    }

    [Fact]
    public async Task OvertimeOffersTheStoredMonthsListsTheSelectedOneByEmployeeAndDeleteRemovesOne()
    {
        await DatabaseFixture.ResetAsync();
        var zander = await AddEmployee("Zander");
        var adler = await AddEmployee("Adler");
        // March holds two entries and January one, so the page should offer two months.
        await DatabaseFixture.AddAsync(new DbExtraHour { EmployeeId = zander.Id, Amount = 2, Date = Local(2026, 3, 5) });
        await DatabaseFixture.AddAsync(new DbExtraHour { EmployeeId = adler.Id, Amount = 1, Date = Local(2026, 3, 31) });
        // Stored as 31 December in UTC, the database session's time zone.
        await DatabaseFixture.AddAsync(new DbExtraHour { EmployeeId = adler.Id, Amount = 3, Date = Local(2026, 1, 1) });
        var page = new ExtraHoursViewModel();

        page.OnSelected();

        // Distinct months, newest first; January appears, not December, so months are taken from
        // the local date.
        Assert.Equal([new Month { Year = 2026, MonthNumber = 3 }, new Month { Year = 2026, MonthNumber = 1 }], page.Months);
        page.SelectedMonth = page.Months[0];
        // Rows are ordered by last name, not by date.
        Assert.Equal(["Adler", "Zander"], page.ExtraHours.Select(x => x.Employee.LastName));
        // 31 March is shown as 31 March, not as its UTC day before.
        Assert.Equal(new DateTime(2026, 3, 31), page.ExtraHours[0].Date);

        // Deletes the 31 March entry, which sorts first.
        page.DeleteCommand.Execute(page.ExtraHours[0]);

        await DatabaseFixture.WaitUntil(() => page.ExtraHours.Count == 1);
        Assert.Equal("Zander", page.ExtraHours[0].Employee.LastName);
        await using var db = new AppDbContext();
        // Three rows were stored, so one delete leaves two.
        Assert.Equal(2, db.ExtraHours.Count());
    }

    [Fact]
    public async Task VacationPlanningShowsWholeWeeksWithTheVacationsOverlappingThemAndMovesTheMonth()
    {
        await DatabaseFixture.ResetAsync();
        var adler = await AddEmployee("Adler");
        // Crosses the month boundary and overlaps the first week shown, which starts 26 January.
        await DatabaseFixture.AddAsync(new DbVacation { EmployeeId = adler.Id, Start = Local(2026, 1, 20), End = Local(2026, 1, 27) });
        await DatabaseFixture.AddAsync(new DbVacation { EmployeeId = adler.Id, Start = Local(2026, 2, 10), End = Local(2026, 2, 12) });
        // Falls after the February grid, which ends 1 March, so it shows only in March.
        await DatabaseFixture.AddAsync(new DbVacation { EmployeeId = adler.Id, Start = Local(2026, 3, 5), End = Local(2026, 3, 10) });
        // Same days as the February one but a year earlier, so it must not show.
        await DatabaseFixture.AddAsync(new DbVacation { EmployeeId = adler.Id, Start = Local(2025, 2, 10), End = Local(2025, 2, 12) });
        var page = new VacationPlanningViewModel();

        // February 2026 runs from a Sunday to a Saturday.
        page.CurrentMonth = new DateTime(2026, 2, 1);

        // Five whole weeks, Monday 26 January to Sunday 1 March: 6 days of January + 28 of
        // February + 1 of March = 35.
        Assert.Equal(35, page.Days.Count);
        Assert.Equal(new DateTime(2026, 1, 26), page.Days[0]);
        Assert.Equal(new DateTime(2026, 3, 1), page.Days[^1]);
        Assert.Equal([new DateTime(2026, 1, 20), new DateTime(2026, 2, 10)], page.Vacations.Select(x => x.Start).Order());
        Assert.Equal([new DateTime(2026, 1, 27), new DateTime(2026, 2, 12)], page.Vacations.Select(x => x.End).Order());
        Assert.All(page.Vacations, x => Assert.Equal("Adler", x.Employee.LastName));

        page.NextMonthCommand.Execute(null);
        Assert.Equal(new DateTime(2026, 3, 1), page.CurrentMonth);
        // Only the March vacation overlaps the March grid; the 12 February end lies before its
        // first Monday, 23 February.
        Assert.Equal([new DateTime(2026, 3, 5)], page.Vacations.Select(x => x.Start));

        page.PreviousMonthCommand.Execute(null);
        // Two steps back from March lead to January.
        page.PreviousMonthCommand.Execute(null);
        Assert.Equal(new DateTime(2026, 1, 1), page.CurrentMonth);
    }
}
