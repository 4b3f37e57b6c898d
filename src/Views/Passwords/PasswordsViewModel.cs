/*
 * Shows the stored password entries as a page and lets the user add, edit, delete and copy them.
 * Each change goes through a short-lived AppDbContext or a dialog on the root dialog host, and
 * afterwards OnSelected reloads the whole list. Every entry is wrapped in an
 * EncryptedPasswordEntryViewModel, which keeps the password masked and decrypts it only while
 * IsVisible is true. The command handlers log failures rather than rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using MaterialDesignThemes.Wpf;

using Microsoft.EntityFrameworkCore;

using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Passwords
{
    public class PasswordsViewModel : PageViewModel
    {
        #region Fields

        private IList<EncryptedPasswordEntryViewModel> _passwordEntries;

        #endregion Fields

        #region Constructors and Destructors

        public PasswordsViewModel()
        {
            this.AddCommand = new RelayCommand(this.AddPassword);
            this.CopyPasswordCommand = new RelayCommand<EncryptedPasswordEntry>(CopyPassword);
            this.DeleteCommand = RelayCommand.Create<EncryptedPasswordEntry>(this.DeletePassword);
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public ICommand AddCommand { get; }

        public override string Title => "Passwörter";

        public ICommand CopyPasswordCommand { get; }

        public IList<EncryptedPasswordEntryViewModel> PasswordEntries
        {
            get => this._passwordEntries;
            set
            {
                // Lists compare by reference, so each reload, which builds a new list, raises a
                // change.
                if (Equals(value, this._passwordEntries)) return;
                this._passwordEntries = value;
                this.OnPropertyChanged();
            }
        }

        #endregion Public Properties

        public ICommand DeleteCommand { get; }

        #region Methods

        private async Task DeletePassword(EncryptedPasswordEntry entry)
        {
            try
            {
                // A fresh context per call; Remove attaches the passed entity, loaded by an
                // earlier, already disposed context, and marks it deleted so SaveChangesAsync
                // removes it.
                await using var db = new AppDbContext();
                db.PasswordData.Remove(entry);
                await db.SaveChangesAsync();
                // Reload so the deleted entry disappears from the list.
                this.OnSelected();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "PasswordsViewModel.DeletePassword failed");
            }
        }

        private async Task AddPassword()
        {
            try
            {
                // new() creates an empty entry for the dialog to fill; because Show is awaited,
                // the list is reloaded only after the dialog closes.
                await DialogHost.Show(new PasswordDetailViewModel(new()), StaticProperties.RootDialogId);
                this.OnSelected();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "PasswordsViewModel.AddPassword failed");
            }
        }

        private static void CopyPassword(EncryptedPasswordEntry entry)
        {
            try
            {
                // Decrypts on demand, so the plain text reaches the clipboard even while the row
                // is masked.
                Clipboard.SetText(PasswordManager.Decrypt(entry));
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "PasswordsViewModel.CopyPassword failed");
            }
        }

        /// <summary>
        /// Runs when the page is shown and after every change; loads all entries and wraps each
        /// one, and each wrapper starts masked.
        /// </summary>
        public override void OnSelected()
        {
            using var db = new AppDbContext();
            this.PasswordEntries = db.PasswordData.Select(x => new EncryptedPasswordEntryViewModel(x)).ToList();
        }

        public async Task Edit(EncryptedPasswordEntry encryptedPasswordEntry)
        {
            try
            {
                // Same flow as AddPassword, but the dialog works on the existing entry.
                await DialogHost.Show(new PasswordDetailViewModel(encryptedPasswordEntry), StaticProperties.RootDialogId);
                this.OnSelected();
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "PasswordsViewModel.Edit failed");
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Per-row wrapper holding the stored entry and the text shown for its password.
    /// </summary>
    public class EncryptedPasswordEntryViewModel : NotifyObject
    {
        #region Fields

        private string decryptedPassword;
        private bool isVisible;

        #endregion Fields

        #region Constructors and Destructors

        public EncryptedPasswordEntryViewModel(EncryptedPasswordEntry entry)
        {
            this.Entry = entry;
            // IsVisible is still false here, so this only sets the mask.
            this.UpdateDecryptedPassword();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public EncryptedPasswordEntry Entry { get; }

        public string DecryptedPassword
        {
            get => this.decryptedPassword;
            set
            {
                if (value == this.decryptedPassword) return;
                this.decryptedPassword = value;
                this.OnPropertyChanged();
            }
        }

        public bool IsVisible
        {
            get => this.isVisible;
            set
            {
                if (value == this.isVisible) return;
                this.isVisible = value;
                this.OnPropertyChanged();
                // Runs after the change notification, so the shown text follows the new
                // visibility: true decrypts, false restores the mask.
                this.UpdateDecryptedPassword();
            }
        }

        #endregion Public Properties

        #region Methods

        private void UpdateDecryptedPassword() =>
            this.DecryptedPassword = this.IsVisible ? PasswordManager.Decrypt(this.Entry) : "••••••••";

        #endregion Methods
    }
}
