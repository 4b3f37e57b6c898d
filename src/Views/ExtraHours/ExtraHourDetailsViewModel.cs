/*
 * Backs the dialog that creates or edits one extra hour. The caller passes the entity and the
 * employees to choose from. Save writes the entity through a fresh AppDbContext and closes the
 * root dialog. Cancel closes it after a confirmation. IsConfirmed tells the caller afterwards
 * whether a save went through.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.ExtraHours;

public class ExtraHourDetailsViewModel : NotifyObject
{
    public ExtraHourDetailsViewModel(DbExtraHour extraHour, IList<DbEmployee> employees)
    {
        this.ExtraHour = extraHour;
        this.Employees = employees;
        // Save is enabled only once an employee is chosen; Save checks again because the command
        // can still be invoked directly.
        this.SaveCommand = new RelayCommand(this.Save, () => this.ExtraHour.Employee != null);
        this.CancelCommand = new RelayCommand(this.Cancel);
    }

    public bool IsConfirmed { get; set; }

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    public DbExtraHour ExtraHour { get; }

    public IList<DbEmployee> Employees { get; }

    private void Save()
    {
        try
        {
            if (this.ExtraHour.Employee == null)
            {
                return;
            }

            using var dbContext = new AppDbContext();

            this.ExtraHour.Date = this.ExtraHour.Date.ToUniversalTime();

            // An empty Id marks a new entry, which gets a time-ordered version 7 Guid. Attach
            // makes the context treat the chosen employee as existing, since Add alone would also
            // track it as new and insert it again.
            if (this.ExtraHour.Id == Guid.Empty)
            {
                this.ExtraHour.Id = Guid.CreateVersion7();
                dbContext.Attach(this.ExtraHour.Employee);
                dbContext.Add(this.ExtraHour);
            }
            else
            {
                dbContext.Update(this.ExtraHour);
            }

            dbContext.SaveChanges();

            // Set only after SaveChanges succeeds; on an exception the dialog stays open and the
            // flag keeps its previous value.
            this.IsConfirmed = true;

            DialogHost.Close(StaticProperties.RootDialogId);
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "ExtraHourDetailsViewModel.Save failed");
        }
    }

    private void Cancel()
    {
        try
        {
            if (MessageBox.Show("Änderungen verwerfen?", "Verwerfen?", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            DialogHost.Close(StaticProperties.RootDialogId);
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "ExtraHourDetailsViewModel.Cancel failed");
        }
    }
}
