/*
 * Base class for detail views whose data context is an IEntityDetailViewModel; its lost-focus
 * handler saves that view model at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using PraxisApp.Base;

namespace PraxisApp.Views
{
    public class EntityDetailView : UserControl
    {
        protected void SaveOnLostFocus(object sender, RoutedEventArgs e)
        {
            ((IEntityDetailViewModel)DataContext).Save();
        }
    }
}
