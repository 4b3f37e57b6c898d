/*
 * Builds one detail view model per business segment flagged HasOptadata. Each time the page is
 * selected, it loads the flagged segments and every Severin row with its documents and segment. It
 * then creates and saves an empty Severin for each flagged segment that has none. Finally it wraps
 * every Severin and restores the earlier selection by Id.
 */
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Severins
{
    /// <summary>
    ///     Represents the list view model with one entry per business segment.
    /// </summary>
    public class SeverinsViewModel : PageViewModel
    {
        /// <summary>Gets the title of the view.</summary>
        /// <value>
        ///     <see cref="string" />.
        /// </value>
        public override string Title => "Optadata";

        /// <summary>
        ///     Called when the model was selected.
        /// </summary>
        public override void OnSelected()
        {
            using var dbContext = new AppDbContext();
            var businessSegments = dbContext.BusinessSegments.Where(x => x.HasOptadata).ToList();
            var severins = dbContext.Severins.Include(x => x.Documents)
                .Include(x => x.BusinessSegment).ToList();
            // If segments 1 and 2 are flagged and Severins exist for segments 1 and 3, only
            // segment 2 gets a new row. The Severin for segment 3 stays in the list.
            foreach (var businessSegment in businessSegments.Where(x =>
                         severins.All(s => s.BusinessSegmentId != x.Id)))
            {
                var severin = new DbSeverin
                {
                    BusinessSegment = businessSegment, BusinessSegmentId = businessSegment.Id,
                    Documents = new HashSet<DbSeverinsDocument>()
                };
                severins.Add(severin);
                dbContext.Add(severin);
            }

            // The new rows are written before the list is rebuilt.
            dbContext.SaveChanges();

            // The Id is read before Severins is replaced. It is null when nothing was selected.
            var selectedId = SelectedSeverin?.Model.Id;
            Severins = severins.Select(x => new SeverinDetailsViewModel(x)).ToList();
            // If the earlier Id is not found, the first entry is selected instead. An empty list
            // leaves the selection null.
            SelectedSeverin = Severins.Find(x => x.Model.Id == selectedId) ?? Severins.FirstOrDefault();
        }

        public List<SeverinDetailsViewModel> Severins
        {
            get;
            private set
            {
                // There is no equality check, so every assignment raises a change notification.
                field = value;
                OnPropertyChanged(nameof(Severins));
            }
        }

        public SeverinDetailsViewModel SelectedSeverin
        {
            get;
            set
            {
                if (Equals(value, field))
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(SelectedSeverin));
            }
        }
    }
}
