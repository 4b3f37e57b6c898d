// Stand-in for DialogHost of the MaterialDesignThemes package, which is not served here: a host that
// shows a dialog over its own content, written from PraxisApp's calls, with only the members it uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf;

/// <summary>
/// Shows the host's content and, while a dialog is open, the dialog content centred over it; the
/// host's content can't be used meanwhile.
/// </summary>
public class DialogHost : ContentControl
{
    private static readonly List<DialogHost> LoadedHosts = [];

    private readonly ContentControl _dialogContent = new();
    private readonly Border _overlay;
    private ContentPresenter _hostContent;
    private TaskCompletionSource<object> _closed;

    public DialogHost()
    {
        _overlay = new Border
        {
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
            Visibility = Visibility.Collapsed,
            Child = new Border
            {
                Background = Brushes.White,
                Padding = new Thickness(16),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Child = _dialogContent
            }
        };

        var root = new FrameworkElementFactory(typeof(Grid));
        root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
        Template = new ControlTemplate(typeof(DialogHost)) { VisualTree = root };

        Loaded += (_, _) => LoadedHosts.Add(this);
        Unloaded += (_, _) => LoadedHosts.Remove(this);
    }

    /// <summary>
    /// Names the host for <see cref="Show" /> and <see cref="Close" />.
    /// </summary>
    public object Identifier { get; set; }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        var root = (Grid)VisualTreeHelper.GetChild(this, 0);
        _hostContent = (ContentPresenter)root.Children[0];
        root.Children.Add(_overlay);
    }

    /// <summary>
    /// Shows the content (through the application's DataTemplates) on the host with the given
    /// identifier; the task completes when <see cref="Close" /> closes the dialog.
    /// </summary>
    public static Task<object> Show(object content, object identifier)
    {
        var host = LoadedHosts.First(x => Equals(x.Identifier, identifier));
        host._closed ??= new TaskCompletionSource<object>();
        host._dialogContent.Content = content;
        host._overlay.Visibility = Visibility.Visible;
        if (host._hostContent != null)
            host._hostContent.IsEnabled = false;
        return host._closed.Task;
    }

    /// <summary>
    /// Closes the open dialog of the host with the given identifier; does nothing when none is open.
    /// </summary>
    public static void Close(object identifier)
    {
        var host = LoadedHosts.FirstOrDefault(x => Equals(x.Identifier, identifier));
        if (host?._closed == null)
            return;

        var closed = host._closed;
        host._closed = null;
        host._dialogContent.Content = null;
        host._overlay.Visibility = Visibility.Collapsed;
        if (host._hostContent != null)
            host._hostContent.IsEnabled = true;
        closed.SetResult(null);
    }
}
