using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.TelematikInfrastructure
{
    /// <summary>
    ///     View model for the telematics infrastructure list view.
    /// </summary>
    public class TelematikInfrastructureViewModel : PageViewModel, IEntityDetailViewModel
    {
        #region constructors

        public TelematikInfrastructureViewModel()
        {
            AddCommand = RelayCommand.Create(Add);
        }

        #endregion

        #region properties

        /// <summary>
        ///     See base class.
        /// </summary>
        public override string Title => "Telematikinfrastuktur";

        /// <summary>
        ///     Gets or sets the telematics infrastructure items to display.
        /// </summary>
        public ObservableCollection<DbTelematikInfraItem> Items
        {
            get;
            set
            {
                // Assigning the same collection instance raises no change notification.
                if (Equals(value, field))
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public ICommand AddCommand { get; }

        /// <summary>
        /// Marks every displayed item as modified in a fresh context and writes them all in one
        /// call. Failures are logged and then passed on to the caller.
        /// </summary>
        public async Task Save()
        {
            try
            {
                await using var dbContext = new AppDbContext();
                dbContext.UpdateRange(Items);
                await dbContext.SaveChangesAsync();
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "TelematikInfrastructureViewModel.Save failed");
                throw;
            }
        }

        #endregion

        #region methods

        private async Task Add()
        {
            try
            {
                await using var dbContext = new AppDbContext();
                // The new item is saved first so it has its database key before it appears in the
                // list. If saving throws, it is never added to Items.
                var entry = new DbTelematikInfraItem();
                dbContext.TelematikInfraItems.Add(entry);
                await dbContext.SaveChangesAsync();

                Items.Add(entry);
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "TelematikInfrastructureViewModel.Add failed");
            }
        }

        /// <summary>
        ///     See base class.
        /// </summary>
        public override void OnSelected()
        {
            using var dbContext = new AppDbContext();
            // Reloads the whole table each time the page is selected. The collection is replaced
            // rather than cleared, so bindings get one notification.
            Items = new ObservableCollection<DbTelematikInfraItem>(dbContext.TelematikInfraItems);
        }

        #endregion
    }
}
