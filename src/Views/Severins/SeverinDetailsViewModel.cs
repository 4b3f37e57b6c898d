using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Severins
{
    /// <summary>
    ///     Represents the detail view model of a single entry with its documents.
    /// </summary>
    public class SeverinDetailsViewModel : EntityDetailViewModel<DbSeverin>, IDropTarget
    {
        /// <summary>Initializes a new instance of the <see cref="SeverinDetailsViewModel" /> class.</summary>
        /// <param name="model">The model.</param>
        public SeverinDetailsViewModel(DbSeverin model)
            : base(model)
        {
            // A null Model.Documents becomes an empty set, and the list starts empty. The collection
            // is a separate copy, so every change must be applied to both it and Model.Documents.
            Documents = new ObservableCollection<DbSeverinsDocument>(Model.Documents ??= new HashSet<DbSeverinsDocument>());
            DeleteCommand = RelayCommand.Create<DbSeverinsDocument>(Delete);
        }

        public override bool IsShownAsDialog => false;

        public RelayCommand<DbSeverinsDocument> DeleteCommand { get; }

        public ObservableCollection<DbSeverinsDocument> Documents { get; }

        /// <summary>Handles the dragover event of the panel.</summary>
        /// <param name="dropInfo">The <see cref="IDropInfo"/> instance containing the event data.</param>
        public void DragOver(IDropInfo dropInfo)
        {
            try
            {
                // Every drag over the panel is offered as a copy, whatever is being dragged.
                dropInfo.Effects = DragDropEffects.Copy;
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "SeverinDetailsViewModel.DragOver failed");
            }
        }

        /// <summary>Handles the drop event of the panel.</summary>
        /// <param name="dropInfo">The <see cref="IDropInfo"/> instance containing the event data.</param>
        public void Drop(IDropInfo dropInfo)
        {
            try
            {
                // Name drops the extension and DocumentName keeps it. For example,
                // "C:\in\scan.pdf" gives "scan" and "scan.pdf".
                var (filename, fileContent) = dropInfo.ReadFile();
                var document = new DbSeverinsDocument
                {
                    Name = Path.GetFileNameWithoutExtension(filename),
                    DocumentName = Path.GetFileName(filename),
                    Document = fileContent,
                    SeverinId = Model.Id
                };

                // Adding to the DbSet in the initializer marks the document as added in this new
                // context.
                using var dbContext = new AppDbContext
                {
                    SeverinDocuments =
                    {
                        document
                    }
                };

                // The in-memory lists are updated only after the insert succeeds, so a failed save
                // leaves them unchanged.
                dbContext.SaveChanges();
                Model.Documents.Add(document);
                Documents.Add(document);
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "SeverinDetailsViewModel.Drop failed");
            }
        }

        /// <summary>
        ///     Saves the changes. Failures are logged and then passed on to the caller.
        /// </summary>
        public override async Task Save()
        {
            try
            {
                await using var dbContext = new AppDbContext();
                dbContext.Update(Model);
                await dbContext.SaveChangesAsync();
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "SeverinDetailsViewModel.Save failed");
                throw;
            }
        }

        private async Task Delete(DbSeverinsDocument document)
        {
            try
            {
                // The command can fire with no document, and then nothing happens.
                if (document == null)
                {
                    return;
                }

                // The document leaves the UI and the model first. If the database delete then
                // fails, the error is only logged and the row stays stored.
                Documents.Remove(document);
                Model.Documents.Remove(document);

                await using var dbContext = new AppDbContext();
                var dbDocument = dbContext.SeverinDocuments
                    .Include(x => x.Severin)
                    .FirstOrDefault(x => x.Id == document.Id);
                if (dbDocument != null)
                {
                    // Detaching it from the loaded parent's collection keeps the tracked graph
                    // consistent before the row itself is removed.
                    dbDocument.Severin.Documents.Remove(dbDocument);
                    dbContext.SeverinDocuments.Remove(dbDocument);
                    await dbContext.SaveChangesAsync();
                }
            }
            catch (Exception e)
            {
                AppLogger.LogException(e, "SeverinDetailsViewModel.Delete failed");
            }
        }
    }
}
