// Stand-in for Snackbar and SnackbarMessageQueue of the MaterialDesignThemes package, which is not
// served here, written from PraxisApp's calls, with only the members it uses.
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf;

/// <summary>
/// Holds the messages waiting to be shown by a <see cref="Snackbar" />; may be filled from any thread.
/// </summary>
public class SnackbarMessageQueue
{
    private readonly ConcurrentQueue<object> _messages = new();

    internal event Action Enqueued;

    public void Enqueue(object content)
    {
        _messages.Enqueue(content);
        Enqueued?.Invoke();
    }

    internal bool TryDequeue(out object content) => _messages.TryDequeue(out content);
}

/// <summary>
/// Shows the messages of its <see cref="MessageQueue" /> one after another, each for a few seconds.
/// </summary>
public class Snackbar : ContentControl
{
    public static readonly DependencyProperty MessageQueueProperty = DependencyProperty.Register(
        nameof(MessageQueue), typeof(SnackbarMessageQueue), typeof(Snackbar),
        new PropertyMetadata(null, OnMessageQueueChanged));

    private readonly DispatcherTimer _timer = new() { Interval = TimeSpan.FromSeconds(3) };

    public Snackbar()
    {
        Visibility = Visibility.Collapsed;
        Background = Brushes.DimGray;
        Foreground = Brushes.White;
        Padding = new Thickness(16, 8, 16, 8);

        var border = new FrameworkElementFactory(typeof(Border));
        border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
        border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
        border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
        Template = new ControlTemplate(typeof(Snackbar)) { VisualTree = border };
        _timer.Tick += (_, _) => ShowNext();
    }

    public SnackbarMessageQueue MessageQueue
    {
        get => (SnackbarMessageQueue)GetValue(MessageQueueProperty);
        set => SetValue(MessageQueueProperty, value);
    }

    private static void OnMessageQueueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var snackbar = (Snackbar)d;
        if (e.OldValue is SnackbarMessageQueue oldQueue)
            oldQueue.Enqueued -= snackbar.OnEnqueued;
        if (e.NewValue is SnackbarMessageQueue newQueue)
            newQueue.Enqueued += snackbar.OnEnqueued;
        snackbar.OnEnqueued();
    }

    private void OnEnqueued()
    {
        Dispatcher.BeginInvoke(() =>
        {
            if (!_timer.IsEnabled)
                ShowNext();
        });
    }

    private void ShowNext()
    {
        if (MessageQueue != null && MessageQueue.TryDequeue(out var content))
        {
            Content = content;
            Visibility = Visibility.Visible;
            _timer.Start();
            return;
        }

        _timer.Stop();
        Content = null;
        Visibility = Visibility.Collapsed;
    }
}
