/*
 * Wraps a single page in a page group that has no title, so a standalone page can be used as a
 * group.
 */
using System.Collections.Generic;
using PraxisApp.Base;

namespace PraxisApp.Views
{
    public class SinglePageGroupViewModel : PageGroupViewModel
    {
        public SinglePageGroupViewModel(PageViewModel pageViewModel)
        {
            Children = [pageViewModel];
        }

        public override string Title => null;
        public override IReadOnlyList<PageViewModel> Children { get; }
    }
}
