/*
 * Lists the stored safety documents. Dropping a file adds a document, and the delete command
 * removes one. Each operation opens its own short-lived AppDbContext. After a drop or a delete,
 * OnSelected reloads the whole table, so Items is replaced by a new collection rather than edited
 * in place. Failures in adding and deleting are logged and not passed on.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Safety
{
    /// <summary>
    ///     Represents the occupational safety documents view model.
    /// </summary>
    public class SafetyDocsViewModel : DocumentDropPageViewModel
    {
        #region constructors

        public SafetyDocsViewModel()
        {
            // The command parameter is the DbSafetyDoc to delete.
            DeleteCommand = RelayCommand.Create<DbSafetyDoc>(Delete);
        }

        #endregion

        #region properties

        /// <summary>Gets the title of the view.</summary>
        /// <value>
        ///     <see cref="string" />.
        /// </value>
        public override string Title => "Arbeitsschutz";

        public ICommand DeleteCommand { get; }

        public ObservableCollection<DbSafetyDoc> Items
        {
            get;
            set
            {
                // This is a reference comparison, so every reload that assigns a new collection
                // raises a change notification.
                if (Equals(value, field))
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        #endregion

        #region methods

        private async Task Delete(DbSafetyDoc safetyDoc)
        {
            try
            {
                // A null command parameter does nothing.
                if (safetyDoc == null)
                {
                    return;
                }

                await using var dbContext = new AppDbContext();
                // The row is looked up by Id in the new context. If the row is already gone,
                // nothing is removed, but the list is still reloaded.
                var dbDocument = dbContext.SafetyDocs.FirstOrDefault(x => x.Id == safetyDoc.Id);
                if (dbDocument != null)
                {
                    dbContext.SafetyDocs.Remove(dbDocument);
                    await dbContext.SaveChangesAsync();
                }

                OnSelected();
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "SafetyDocsViewModel.Delete failed");
            }
        }

        /// <summary>
        ///     Called when the model was selected.
        /// </summary>
        public override void OnSelected()
        {
            using var dbContext = new AppDbContext();
            // The collection constructor copies every row before the context is disposed at the
            // end of the method.
            Items = new ObservableCollection<DbSafetyDoc>(dbContext.SafetyDocs);
        }

        protected override async Task OnFileDropped(string fileName, byte[] fileContent)
        {
            try
            {
                // Name drops the extension while DocumentName keeps fileName as given, so
                // "plan.pdf" gives the Name "plan".
                var doc = new DbSafetyDoc
                {
                    Name = Path.GetFileNameWithoutExtension(fileName),
                    DocumentName = fileName,
                    Document = fileContent
                };

                // The collection initializer adds doc to SafetyDocs, which marks it for insertion
                // when the changes are saved.
                await using var dbContext = new AppDbContext
                {
                    SafetyDocs =
                    {
                        doc
                    }
                };

                await dbContext.SaveChangesAsync();
                OnSelected();
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "SafetyDocsViewModel.OnFileDropped failed");
            }
        }

        #endregion
    }
}
