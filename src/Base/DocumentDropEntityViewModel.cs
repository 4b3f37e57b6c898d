using System;
using System.IO;
using System.Linq;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using PraxisApp.Data;

namespace PraxisApp.Base;

/// <summary>
/// Base class for entity view models that support drag-and-drop file assignments.
/// </summary>
/// <typeparam name="T">The entity type which contains a document.</typeparam>
public abstract class DocumentDropEntityViewModel<T> : EntityDetailViewModel<T>, IDropTarget
    where T : DatabaseModel, IDocumentEntity
{
    /// <summary>
    /// Creates a new instance of <see cref="DocumentDropEntityViewModel{T}" />.
    /// </summary>
    /// <param name="model">Entity model.</param>
    protected DocumentDropEntityViewModel(T model)
        : base(model)
    {
    }

    /// <summary>
    /// Handles the drag-over event.
    /// </summary>
    /// <param name="dropInfo">Drop info.</param>
    public void DragOver(IDropInfo dropInfo)
    {
        // Accepts any drag; an unsuitable payload is caught and logged in Drop.
        dropInfo.Effects = DragDropEffects.Copy;
        dropInfo.AcceptChildItem = true;
    }

    /// <summary>
    /// Handles the drop event and assigns the dropped file to the model.
    /// </summary>
    /// <param name="dropInfo">Drop info.</param>
    public void Drop(IDropInfo dropInfo)
    {
        try
        {
            // A non-DataObject payload or one without files throws on the following dereferences
            // and ends up in the catch below.
            var dataObj = dropInfo.Data as DataObject;

            var files = dataObj!.GetData(DataFormats.FileDrop) as string[];

            var fileName = files!.FirstOrDefault();
            if (fileName == null)
                return;

            // Read file
            Model.Document = File.ReadAllBytes(fileName);
            Model.DocumentName = fileName;
            OnPropertyChanged(nameof(Model));
        }
        catch (Exception ex)
        {
            Utils.AppLogger.LogException(ex, $"DocumentDropEntityViewModel.Drop failed in {GetType().Name}");
        }
    }
}
