using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Bwa;

/// <summary>
/// View model for the BWA detail dialog. Wraps a <see cref="DbBwa" /> entity instance
/// and its list of available <see cref="DbBusinessSegment" /> values for selection.
/// </summary>
public class BwaDetailViewModel : DocumentDropEntityViewModel<DbBwa>
{
    /// <summary>
    /// Creates a new instance of <see cref="BwaDetailViewModel" />.
    /// </summary>
    /// <param name="bwa">The BWA entity to be edited in the dialog.</param>
    /// <param name="businessSegments">List of available business segments.</param>
    public BwaDetailViewModel(DbBwa bwa, List<DbBusinessSegment> businessSegments) : base(bwa)
    {
        // The list is held as given, for the dialog's segment selection.
        BusinessSegments = businessSegments;
    }

    /// <summary>
    /// Gets the list of available business segments for selection.
    /// </summary>
    public List<DbBusinessSegment> BusinessSegments { get; }

    /// <summary>
    /// Persists the current BWA entity and its directly related entities to the database.
    /// New entities are added, while existing entities are attached and updated,
    /// including their navigation properties.
    /// </summary>
    public override async Task Save()
    {
        try
        {
            await using var dbContext = new AppDbContext();

            // Attach existing BusinessSegment if selected
            if (Model.BusinessSegment != null)
            {
                // Attaching marks the segment Unchanged so the save does not insert it again; if
                // another instance with the same key is already tracked, this throws and is
                // logged.
                dbContext.Attach(Model.BusinessSegment);
            }

            // Attach BWA entity
            if (Model.Id == Guid.Empty)
            {
                Model.Id = Guid.CreateVersion7();
                dbContext.Add(Model);
            }
            else
            {
                // Update marks the BWA and any reachable untracked entities as modified, so all
                // their columns are written.
                dbContext.Update(Model);
            }

            await dbContext.SaveChangesAsync();

            // The View gets informed about the confirmation status
            IsConfirmed = true;
            // Closes the dialog without checking IsShownAsDialog, unlike the base Save.
            DialogHost.Close(StaticProperties.RootDialogId);
        }
        catch (Exception ex)
        {
            Utils.AppLogger.LogException(ex, "BwaDetailViewModel.Save failed");
        }
    }
}
