/*
 * Base for bindable objects that raises PropertyChanged under the caller's member name. It also
 * runs actions so that any exception is logged through AppLogger instead of propagating. SetField
 * is the setter path that notifies only on a real change.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PraxisApp.Utils;

namespace PraxisApp.Base;

public class NotifyObject : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Sets the field and raises PropertyChanged, only when the value changes.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        // Default equality decides what counts as a change, so for reference types without an
        // Equals override an equal reference returns false and raises no event.
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    protected void RunSafe(System.Action action, string? contextMessage)
    {
        try
        {
            action();
        }
        catch (System.Exception ex)
        {
            // A null context falls back to a message naming the runtime type, so a subclass Foo
            // logs "Exception in Foo".
            AppLogger.LogException(ex, contextMessage ?? $"Exception in {GetType().Name}");
        }
    }

    protected async Task RunSafeAsync(Func<Task> action, string? contextMessage)
    {
        try
        {
            // Awaiting inside the try also catches faults of the returned task, not only
            // synchronous throws.
            await action();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, contextMessage ?? $"Async exception in {GetType().Name}");
        }
    }
}
