/*
 * Checks that an entry encrypted under one MasterPassword decrypts back to its plain text under
 * that password and not under another.
 */
using System.Security;
using System.Security.Cryptography;

namespace PraxisApp.Tests;

[Collection("Database")]
public class PasswordManagerTests
{
    // As the login hands the PostgreSQL password on.
    private static SecureString FromLogin(string password)
    {
        // Built one character at a time, since a SecureString takes no string.
        var secure = new SecureString();
        foreach (var c in password)
            secure.AppendChar(c);
        return secure;
    }

    [Fact]
    public void AnEntryDecryptsUnderItsLoginPasswordOnly()
    {
        PasswordManager.MasterPassword = FromLogin("richtig");
        var entry = PasswordManager.SaveEncryptedPassword("geheim");

        // The stored text must not be the plain text.
        Assert.NotEqual("geheim", entry.EncryptedDataBase64);
        Assert.Equal("geheim", PasswordManager.Decrypt(entry));

        // Six characters: fewer than the key's insertions reach, which once threw.
        PasswordManager.MasterPassword = FromLogin("falsch");
        string decrypted = null;
        // A wrong password may throw CryptographicException or return other text; either passes,
        // as long as the plain text does not come back.
        try
        {
            decrypted = PasswordManager.Decrypt(entry);
        }
        catch (CryptographicException)
        {
        }

        Assert.NotEqual("geheim", decrypted);
    }
}
