/*
 * Abstract group of pages exposing a title, its child page view models and an optional add
 * command.
 */
using System.Collections.Generic;
using System.Windows.Input;
using PraxisApp.Utils;

namespace PraxisApp.Base;

public abstract class PageGroupViewModel : NotifyObject
{
    public abstract string Title { get; }
    public abstract IReadOnlyList<PageViewModel> Children { get; }

    public ICommand? AddCommand { get; set; }
}
