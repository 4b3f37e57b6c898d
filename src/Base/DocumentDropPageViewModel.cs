using System;
using System.Threading.Tasks;
using GongSolutions.Wpf.DragDrop;

namespace PraxisApp.Base;

/// <summary>
/// Base view model for pages that handle file drag-and-drop operations.
/// </summary>
public abstract class DocumentDropPageViewModel : PageViewModel, IDropTarget
{
    /// <summary>
    /// Called when a file is dropped on the page.
    /// </summary>
    /// <param name="fileName">The full path of the dropped file.</param>
    /// <param name="fileContent">The content of the dropped file.</param>
    protected abstract Task OnFileDropped(string fileName, byte[] fileContent);

    /// <summary>
    /// Handles the drag-over event to determine if the drop operation is allowed.
    /// </summary>
    /// <param name="dropInfo">Information about the drop operation.</param>
    public void DragOver(IDropInfo dropInfo)
    {
        // Every drag is shown as a copy and allowed onto child items; file checks happen only in
        // Drop.
        dropInfo.Effects = System.Windows.DragDropEffects.Copy;
        dropInfo.AcceptChildItem = true;
    }

    /// <summary>
    /// Handles the drop event and invokes OnFileDropped.
    /// </summary>
    /// <param name="dropInfo">Information about the drop operation.</param>
    public void Drop(IDropInfo dropInfo)
    {
        // Only the first dropped file is read; a drop without files returns (null, null) and is
        // ignored.
        var (fileName, fileContent) = dropInfo.ReadFile();
        
        if(fileName is not null && fileContent is not null)
        {
            try
            {
                // The task is not awaited, so Drop returns at once; failures surface only through
                // the continuation's log.
                _ = OnFileDropped(fileName, fileContent)
                    .ContinueWith(t =>
                    {
                        if (t.IsFaulted && t.Exception is not null)
                            Utils.AppLogger.LogException(t.Exception,
                                $"Error handling dropped file '{fileName}' in {GetType().Name}");
                    });
            }
            catch (Exception ex)
            {
                // Catches only exceptions thrown synchronously before OnFileDropped returns its
                // task.
                Utils.AppLogger.LogException(ex,
                    $"Drop handling failed in {GetType().Name}");
            }
        }
    }
}
