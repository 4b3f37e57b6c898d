/*
 * Sums the Amount of each DbExtraHour in a bound collection for display, as a one-way WPF value
 * converter that XAML can also use directly as a markup extension.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using PraxisApp.Data;

namespace PraxisApp.Views.ExtraHours;

public class AmountSumConverter : MarkupExtension, IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null or non-enumerable value yields 0.0, and items that are not DbExtraHour are
        // skipped, so items with amounts 1.5, null and 2 sum to 3.5.
        if (value is IEnumerable enumerable)
        {
            var sum = 0.0;
            foreach (var item in enumerable)
            {
                if (item is DbExtraHour extrahour)
                {
                    sum += extrahour.Amount;
                }
            }

            return sum;
        }

        return 0.0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
