using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Data;

namespace PraxisApp.Base;

/// <summary>
/// Base view model for detail dialogs that work with a single entity of type <typeparamref name="T" />.
/// Provides generic Save and Cancel commands and handles EF Core tracking of the model and its relationships.
/// </summary>
/// <typeparam name="T">The entity type edited in the dialog.</typeparam>
public abstract class EntityDetailViewModel<T> : NotifyObject, IEntityDetailViewModel where T : DatabaseModel
{
    /// <summary>
    /// Creates a new instance of <see cref="EntityDetailViewModel{T}" /> with the given model.
    /// </summary>
    /// <param name="model">The entity instance that is being edited.</param>
    public EntityDetailViewModel(T model)
    {
        // Commands are created before Model is set; they only use Model when executed.
        SaveCommand = new RelayCommand(Save);
        CancelCommand = new RelayCommand(Cancel);

        Model = model;
    }

    /// <summary>
    /// Gets the entity instance that is being edited by this detail view.
    /// </summary>
    public T Model
    {
        get;
    }
    
    // The View gets informed about the confirmation status by this property
    public bool IsConfirmed
    {
        get;
        set;
    }
    
    /// <summary>
    /// Gets the command executed when the dialog is confirmed and the entity should be saved.
    /// </summary>
    public ICommand SaveCommand
    {
        get;
    }

    /// <summary>
    /// Gets the command executed when the dialog is cancelled and changes should be discarded.
    /// </summary>
    public ICommand CancelCommand
    {
        get;
    }

    /// <summary>
    /// Gets a value indicating whether the dialog is shown inside a Material Design dialog host.
    /// When <c>true</c>, the dialog is closed via <c>DialogHost.Close</c> on successful save or cancel.
    /// </summary>
    public virtual bool IsShownAsDialog => true;
    
    /// <summary>
    /// Persists the current entity and its directly related entities to the database.
    /// New entities are added, while existing entities are attached and updated, with their related
    /// relationship entities set to unchanged for proper EF Core tracking.
    /// </summary>
    public virtual async Task Save()
    {
        try
        {
            // Ask derived class to adjust any dependent properties that should be
            // evaluated only at the moment the user confirms (e.g. dialog-specific logic).
            PrepareValues(Model);

            // A fresh, short-lived context per save, so no tracking state carries over between
            // dialogs.
            await using var dbContext = new AppDbContext();

            // Must run before Add or Attach so navigation properties already point at the tracked
            // database instances instead of copies.
            await AttachExistingReferences(dbContext, Model);

            if (Model.Id == Guid.Empty)
            {
                // A version-7 Guid is time-ordered, so new keys sort roughly by creation time.
                Model.Id = Guid.CreateVersion7();
                dbContext.Add(Model);
            }
            else
            {
                // Attach the entity passed from this dialog instance.
                dbContext.Attach(Model).State = EntityState.Modified;

                // Also attach any related entities referenced via navigation properties
                // so EF sees existing relationships instead of treating them as brand new.
                foreach (var prop in GetNavigationProperties(Model))
                {
                    var value = prop.GetValue(Model);
                    if (value is null)
                        continue;

                    var propType = prop.PropertyType;

                    // Stored related entities are set to Unchanged so saving the owner never updates
                    // them; new ones, which Attach marked Added, are inserted.
                    if (typeof(DatabaseModel).IsAssignableFrom(propType))
                    {
                        // Ensure a stored related entity (e.g. BusinessSegment) is tracked as unchanged.
                        if (dbContext.Entry(value).State != EntityState.Added)
                            dbContext.Entry(value).State = EntityState.Unchanged;
                    }
                    else if (IsGenericEnumerableOfDatabaseModel(propType))
                    {
                        // For collections of related entities (e.g. IList<DbExtraHour>).
                        var enumerable = (IEnumerable)value;
                        foreach (var item in enumerable)
                        {
                            // Stored collection items are also marked Unchanged, so edits inside them
                            // are not saved here; new items kept as-is earlier stay Added.
                            if (item is DatabaseModel && dbContext.Entry(item).State != EntityState.Added)
                                dbContext.Entry(item).State = EntityState.Unchanged;
                        }
                    }
                }
            }

            // IsConfirmed and closing the dialog happen only after a successful save; on failure
            // the dialog stays open.
            await dbContext.SaveChangesAsync();
            IsConfirmed = true;
            if (IsShownAsDialog)
                DialogHost.Close(StaticProperties.RootDialogId);
        }
        catch (Exception ex)
        {
            Utils.AppLogger.LogException(ex, $"EntityDetailViewModel.Save failed in {GetType().Name}");
        }
    }

    /// <summary>
    /// Prepares the entity before saving by allowing derived view models to
    /// adjust any dependent values (e.g. type selection when OK is clicked).
    /// </summary>
    protected virtual void PrepareValues(T model)
    {
        // no-op by default
    }


    /// <summary>
    /// Cancels the edit operation, optionally asking the user to discard unsaved changes,
    /// and then closes the dialog.
    /// </summary>
    private void Cancel()
    {
        try
        {
            // Any answer other than Yes keeps the dialog open with its edits.
            var res = MessageBox.Show("Änderungen verwerfen?", "Verwerfen?", MessageBoxButton.YesNo);
            if (res != MessageBoxResult.Yes)
                return;

            // Model is not reverted here; edits already bound to it stay in memory.
            DialogHost.Close(StaticProperties.RootDialogId);
        }
        catch (Exception ex)
        {
            Utils.AppLogger.LogException(ex, $"EntityDetailViewModel.Cancel failed in {GetType().Name}");
        }
    }

    /// <summary>
    /// Iterates over all navigation properties of the model and, for database models,
    /// attaches existing entities instead of inserting duplicates, and fixes collections
    /// so EF Core uses existing rows instead of inserting new ones.
    /// </summary>
    private async Task AttachExistingReferences(AppDbContext dbContext, T model)
    {
        if (model is null)
            return;

        var navProps = GetNavigationProperties(model);
        foreach (var prop in navProps)
        {
            var propType = prop.PropertyType;

            try
            {
                // Single related entity (e.g. BusinessSegment)
                if (typeof(DatabaseModel).IsAssignableFrom(propType))
                {
                    var related = prop.GetValue(model) as DatabaseModel;
                    // Empty ids mean the related entity is new and is left for EF to insert.
                    if (related is null || related.Id == Guid.Empty)
                        continue;

                    // FindAsync loads the tracked instance, so two objects with the same key are
                    // never tracked together.
                    var existing = await dbContext.FindAsync(propType, related.Id);
                    if (existing is not null)
                    {
                        // The model now points at the loaded instance, replacing the copy from the
                        // dialog.
                        prop.SetValue(model, existing);
                        dbContext.Entry(existing).State = EntityState.Unchanged;
                    }

                    continue;
                }

                // Collection navigation (e.g. IList<DbExtraHour>, ICollection<...>)
                if (!IsGenericEnumerableOfDatabaseModel(propType))
                    continue;

                var elementType = propType.GetGenericArguments()[0];

                if (prop.GetValue(model) is not IEnumerable enumerable)
                    continue;

                // A new List<T> is built so existing items can be swapped for tracked instances
                // without changing the original collection while iterating it.
                var listType = typeof(List<>).MakeGenericType(elementType);
                var newList = (IList)Activator.CreateInstance(listType)!;

                foreach (var item in enumerable)
                {
                    if (item is DatabaseModel dbItem && dbItem.Id != Guid.Empty)
                    {
                        var existingItem = await dbContext.FindAsync(elementType, dbItem.Id);
                        if (existingItem is not null)
                        {
                            newList.Add(existingItem);
                            dbContext.Entry(existingItem).State = EntityState.Unchanged;
                            continue;
                        }
                    }

                    // New or un-tracked item -> keep as-is (EF will insert as needed)
                    newList.Add(item);
                }

                // IList<T> and ICollection<T> accept a List<T>; other declared types, such as
                // ISet<T>, need the wrapping below.
                if (prop.PropertyType.IsAssignableFrom(newList.GetType()))
                {
                    // e.g. IList<DbExtraHour> or ICollection<DbExtraHour>
                    prop.SetValue(model, newList);
                }
                else
                {
                    // Fallback: wrap into the declared collection type if it supports (IEnumerable<T>) ctor.
                    var target = Activator.CreateInstance(prop.PropertyType, newList);
                    if (target is not null)
                        prop.SetValue(model, target);
                }
            }
            catch
            {
                // Skip navigation properties that cannot be resolved or reassigned
            }
        }
    }

    /// <summary>
    /// Returns all public instance properties on the model that might represent navigation properties
    /// (single related entities or collections of related entities).
    /// </summary>
    private static IEnumerable<PropertyInfo> GetNavigationProperties(T model)
    {
        // Any non-string, non-primitive property qualifies; callers still filter by DatabaseModel
        // type, so Guid, DateTime and byte[] are passed over.
        return model.GetType()
                    .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.CanRead && p.CanWrite && !p.PropertyType.IsPrimitive && p.PropertyType != typeof(string));
    }

    /// <summary>
    /// Determines whether the specified type is a generic enumerable (e.g. <see cref="List{T}" />)
    /// whose element type is derived from <see cref="DatabaseModel" />.
    /// </summary>
    private static bool IsGenericEnumerableOfDatabaseModel(Type type)
    {
        if (!type.IsGenericType)
            return false;

        // Only the first generic argument is checked, which fits single-argument collections.
        var elementType = type.GetGenericArguments()[0];
        return typeof(IEnumerable).IsAssignableFrom(type) && typeof(DatabaseModel).IsAssignableFrom(elementType);
    }
}
