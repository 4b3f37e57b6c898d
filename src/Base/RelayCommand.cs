/*
 * ICommand implementations that hand CanExecute and Execute to supplied delegates. Asynchronous
 * delegates become fire-and-forget async lambdas that log their exceptions through AppLogger. The
 * non-generic command ignores its parameter, while the generic one acts only on parameters of type
 * T.
 */
using System;
using System.Threading.Tasks;
using PraxisApp.Utils;

namespace PraxisApp.Base;

public class RelayCommand : RelayCommandBase
{
    private readonly Func<bool>? _canExecute;
    private readonly Action _execute;

    public RelayCommand(Func<Task> execute, Func<bool>? canExecute = null)
        : this(Wrap(execute), canExecute)
    {
    }

    public RelayCommand(Action execute, Func<bool>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    private static Action Wrap(Func<Task> execute)
    {
        // This async lambda becomes an async void Action, so Execute returns at the first await
        // and this catch is the only place a fault is observed.
        return async () =>
        {
            try
            {
                await execute();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "Unhandled exception in RelayCommand (async)");
            }
        };
    }

    /// <summary>
    /// With no predicate the command is always executable.
    /// </summary>
    public override bool CanExecute(object? parameter) => _canExecute?.Invoke() ?? true;

    public override void Execute(object? parameter) => _execute();

    /// <summary>
    /// The object predicate is adapted to a parameterless check that always receives null.
    /// </summary>
    public static RelayCommand Create(Func<Task> action, Predicate<object?>? canExecute = null)
    {
        // The async lambda binds to the Func<Task> constructor, so Wrap adds a second catch layer,
        // although this inner catch logs first.
        return new RelayCommand(async () =>
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "Unhandled exception in RelayCommand.Create");
            }
        }, canExecute is null ? null : () => canExecute(null));
    }

    public static RelayCommand<T> Create<T>(Func<T, Task> action, Predicate<T>? canExecute = null)
    {
        return new RelayCommand<T>(async (obj) =>
        {
            try
            {
                await action(obj);
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "Unhandled exception in RelayCommand<T>.Create");
            }
        }, canExecute);
    }
}

public class RelayCommand<T> : RelayCommandBase
{
    private readonly Action<T> _execute;
    private readonly Predicate<T>? _canExecute;

    public RelayCommand(Action<T> execute, Predicate<T>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public override bool CanExecute(object? parameter)
    {
        // A parameter not of type T, including null, makes CanExecute false, and Execute then does
        // nothing.
        if (parameter is T t)
            return _canExecute?.Invoke(t) ?? true;
        return false;
    }

    public override void Execute(object? parameter)
    {
        // Only synchronous exceptions are caught here, because with Create<T> the delegate is
        // async void and logs its own faults.
        try
        {
            if (parameter is T t)
                _execute(t);
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, $"Exception executing RelayCommand<{typeof(T).Name}>");
        }
    }
}
