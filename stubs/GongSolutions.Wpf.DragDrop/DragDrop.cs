// Stand-in for the gong-wpf-dragdrop package, which is not served here: the drop-target side that
// PraxisApp uses, written from its calls, with only the members it and its XAML use.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]

namespace GongSolutions.Wpf.DragDrop;

/// <summary>
/// Receives the drags over and the drops on an element marked as a drop target.
/// </summary>
public interface IDropTarget
{
    void DragOver(IDropInfo dropInfo);

    void Drop(IDropInfo dropInfo);
}

/// <summary>
/// The dragged data and the handler's answer.
/// </summary>
public interface IDropInfo
{
    object Data { get; }

    DragDropEffects Effects { get; set; }

    bool AcceptChildItem { get; set; }
}

/// <summary>
/// Attached properties that make an element a drop target: its WPF DragOver and Drop events go to
/// the <see cref="IDropTarget" /> given as DropHandler.
/// </summary>
public static class DragDrop
{
    public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
        "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

    public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
        "DropHandler", typeof(IDropTarget), typeof(DragDrop));

    public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);

    public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

    public static IDropTarget GetDropHandler(UIElement element) => (IDropTarget)element.GetValue(DropHandlerProperty);

    public static void SetDropHandler(UIElement element, IDropTarget value) => element.SetValue(DropHandlerProperty, value);

    private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var element = (UIElement)d;
        element.DragOver -= OnDragOver;
        element.Drop -= OnDrop;
        element.AllowDrop = (bool)e.NewValue;
        if (!(bool)e.NewValue)
            return;

        element.DragOver += OnDragOver;
        element.Drop += OnDrop;
    }

    private static void OnDragOver(object sender, DragEventArgs e) => Handle(sender, e, (handler, info) => handler.DragOver(info));

    private static void OnDrop(object sender, DragEventArgs e) => Handle(sender, e, (handler, info) => handler.Drop(info));

    private static void Handle(object sender, DragEventArgs e, Action<IDropTarget, IDropInfo> action)
    {
        var handler = GetDropHandler((UIElement)sender);
        if (handler == null)
            return;

        var info = new DropInfo(e.Data) { Effects = DragDropEffects.None };
        action(handler, info);
        e.Effects = info.Effects;
        e.Handled = true;
    }

    private sealed class DropInfo(object data) : IDropInfo
    {
        public object Data { get; } = data;

        public DragDropEffects Effects { get; set; }

        public bool AcceptChildItem { get; set; }
    }
}
