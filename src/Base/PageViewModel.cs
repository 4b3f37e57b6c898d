/*
 * Abstract page with a title and a selection hook, where SafeOnSelected calls OnSelected and logs
 * any exception instead of rethrowing it.
 */
using PraxisApp.Utils;

namespace PraxisApp.Base;

public abstract class PageViewModel : NotifyObject
{
    public abstract string Title { get; }
    public abstract void OnSelected();

    public virtual bool ShowPageTitle => true;

    public void SafeOnSelected()
    {
        try
        {
            OnSelected();
        }
        catch (System.Exception ex)
        {
            AppLogger.LogException(ex, $"OnSelected failed in {GetType().Name}");
        }
    }
}
