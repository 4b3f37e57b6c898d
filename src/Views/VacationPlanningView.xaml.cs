/*
 * Code-behind for the vacation planning view, plus GetMonthConverter, which lets XAML bindings
 * show a date's month as a German month name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PraxisApp.Base;

namespace PraxisApp.Views;

public partial class VacationPlanningView : UserControl
{
    public VacationPlanningView()
    {
        InitializeComponent();
    }
}


internal class GetMonthConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Anything that is not a DateTime, null included, displays as an empty string. For a
        // DateTime the switch covers every possible Month value from 1 to 12, so a date in month 3
        // gives "März".
        if (value is not DateTime date)
        {
            return "";
        }
        
        switch (date.Month)
        {
            case 1:
                return "Januar";
            case 2:
                return "Februar";
            case 3:
                return "März";
            case 4:
                return "April";
            case 5:
                return "Mai";
            case 6:
                return "Juni";
            case 7:
                return "Juli";
            case 8:
                return "August";
            case 9:
                return "September";
            case 10:
                return "Oktober";
            case 11:
                return "November";
            case 12:
                return "Dezember";
        }

        return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
 
    /// <summary>
    /// Returning itself lets XAML use the converter inline as a markup extension without declaring
    /// a resource; each such use creates its own instance.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
