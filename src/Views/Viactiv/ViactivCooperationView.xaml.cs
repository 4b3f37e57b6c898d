/*
 * Code-behind for the Viactiv cooperation list: double-clicking an element bound to a cooperation
 * contract asks the view model to edit that contract.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Viactiv;

public partial class ViactivCooperationView : UserControl
{
    public ViactivCooperationView()
    {
        InitializeComponent();
    }

    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // An async void handler has no caller to observe its exceptions, so failures are caught
        // here and passed to LogToWindowsEvent.
        try
        {
            // OriginalSource is the innermost element hit, and its DataContext is the item it
            // displays; clicks on anything not bound to a contract are ignored.
            if (!(e.OriginalSource is FrameworkElement fe) || !(fe.DataContext is DbCooperationContract entity))
            {
                return;
            }

            await ((ViactivCooperationViewModel)DataContext).Edit(entity);
        }
        catch (Exception ex)
        {
            ex.LogToWindowsEvent();
        }
    }
}
