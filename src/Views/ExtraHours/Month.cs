/*
 * Value-equal year and month pair used for grouping. AsDateTime and ToString throw for
 * default(Month), because month 0 is not a valid month.
 */
using System.Globalization;

namespace PraxisApp.Views.ExtraHours;

public record struct Month
{
    public int Year { get; init; }

    public int MonthNumber { get; init; }

    public DateTime AsDateTime() => new(Year, MonthNumber, 1);

    public override string ToString() => new DateTime(Year, MonthNumber, 1).ToString("Y", CultureInfo.CurrentCulture);
}
