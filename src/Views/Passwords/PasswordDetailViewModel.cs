/*
 * Edits one encrypted password entry as plain text. The constructor decrypts the stored entry into
 * Password, and the bound view edits that text. When values are prepared for saving, the current
 * text is encrypted again, and the resulting data, IV and salt are written back onto the model.
 */
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Passwords
{
    /// <summary>
    ///     Represents the password detail view model.
    /// </summary>
    public class PasswordDetailViewModel : EntityDetailViewModel<EncryptedPasswordEntry>
    {
        #region constructors

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="model">The encrypted password entry.</param>
        public PasswordDetailViewModel(EncryptedPasswordEntry model)
            : base(model)
        {
            Password = PasswordManager.Decrypt(model);
        }

        #endregion

        #region properties

        /// <summary>
        ///     Gets or sets the password.
        /// </summary>
        public string Password
        {
            get;
            set
            {
                // An unchanged value returns early, so no change notification is raised for it.
                if (value == field)
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        #endregion

        #region methods

        /// <inheritdoc />
        protected override void PrepareValues(EncryptedPasswordEntry model)
        {
            // The base class prepares its values first, and only then are the password fields
            // overwritten.
            base.PrepareValues(model);
            // All three values come from one encryption result and are copied together, so the
            // stored data, IV and salt stay a matching set.
            var encryptedPasswordEntry = PasswordManager.SaveEncryptedPassword(Password);
            model.EncryptedDataBase64 = encryptedPasswordEntry.EncryptedDataBase64;
            model.IVBase64 = encryptedPasswordEntry.IVBase64;
            model.SaltBase64 = encryptedPasswordEntry.SaltBase64;
        }

        #endregion
    }
}
