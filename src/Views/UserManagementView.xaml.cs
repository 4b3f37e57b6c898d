/*
 * Code-behind for the user management view; it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace PraxisApp.Views;

public partial class UserManagementView : UserControl
{
    public UserManagementView()
    {
        InitializeComponent();
    }
}
