using System.Windows.Input;

namespace PraxisApp.Base;

/// <summary>
/// Base of the program's commands; WPF asks them again whether they can execute whenever the
/// CommandManager suggests it, e.g. after a selection in a dialog.
/// </summary>
public abstract class RelayCommandBase : ICommand
{
    public event EventHandler? CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public abstract bool CanExecute(object? parameter);

    public abstract void Execute(object? parameter);
}
