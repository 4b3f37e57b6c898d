/*
 * Encrypts and decrypts stored passwords with AES under a key derived from the master password.
 * The master password is set at login and altered on assignment. DeriveKey combines it with a
 * constant suffix and a per-entry salt through PBKDF2-SHA256. Each encryption draws a new salt and
 * IV, which are kept Base64-encoded in the EncryptedPasswordEntry beside the ciphertext, and
 * decrypting an entry rebuilds the same key from its stored salt.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using PraxisApp.Data;

namespace PraxisApp;

public static class PasswordManager
{
    private const int SaltSize = 16;
    private const int KeySize = 32; // 256 Bit
    private const int Iterations = 100_000;
        
    private const string Add = "bShfd&FEs%f?$G";
    
    private static SecureString _masterPassword = null!;
    
    /// <summary>
    /// The setter inserts each character of a constant into the given SecureString at index i*2,
    /// wrapped by the constant's length and clamped to the current length; for i = 1 that is index
    /// 2, or the end if the string is shorter. Keys derive from the altered value, so it must be
    /// assigned the same way for stored entries to decrypt.
    /// </summary>
    public static SecureString MasterPassword
    {
        get => _masterPassword;
        set
        {
            const string insert = "bSh_fd&FEs%f?$G";
            for (var i = 0; i < insert.Length; i++)
            {
                value.InsertAt(Math.Min(i * 2 % insert.Length, value.Length), insert[i]);
            }

            _masterPassword = value;
        }
    }    
    
    public static byte[] GenerateSalt()
    {
        using var rng = RandomNumberGenerator.Create();
        var salt = new byte[SaltSize];
        rng.GetBytes(salt);
        return salt;
    }

    /// <summary>
    /// Precondition: MasterPassword must have been set, otherwise AsString throws
    /// ArgumentNullException. Returns a 32-byte key, and the same salt and master password always
    /// give the same key.
    /// </summary>
    private static byte[] DeriveKey(byte[] salt)
    {
        using var pbkdf2 = new Rfc2898DeriveBytes((MasterPassword.AsString() + Add), salt, Iterations, HashAlgorithmName.SHA256);
        return pbkdf2.GetBytes(KeySize);
    }

    private static (byte[] encryptedData, byte[] iv) Encrypt(string plainText, byte[] key)
    {
        using var aes = Aes.Create();
        aes.Key = key;
        aes.GenerateIV();

        using var encryptor = aes.CreateEncryptor();
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        var encryptedBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

        return (encryptedBytes, aes.IV);
    }

    public static string Decrypt(byte[] encryptedData, byte[] key, byte[] iv)
    {
        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = iv;

        using var decryptor = aes.CreateDecryptor();
        var decryptedBytes = decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
        return Encoding.UTF8.GetString(decryptedBytes);
    }

    /// <summary>
    /// Returns null when the entry has no ciphertext; a null salt or IV then makes the Base64
    /// conversion throw.
    /// </summary>
    public static string? Decrypt(EncryptedPasswordEntry password)
    {
        if (String.IsNullOrEmpty(password.EncryptedDataBase64))
            return null;

        var salt = Convert.FromBase64String(password.SaltBase64!);
        var iv = Convert.FromBase64String(password.IVBase64!);

        var key = DeriveKey(salt);
        return Decrypt(Convert.FromBase64String(password.EncryptedDataBase64), key, iv);
    }
    /// <summary>
    /// Only builds the entry from a fresh salt, key and IV; Name and Login stay unset and nothing
    /// is written to storage here.
    /// </summary>
    public static EncryptedPasswordEntry SaveEncryptedPassword(string plainPassword)
    {
        var salt = GenerateSalt();
        var key = DeriveKey(salt);
        var (encryptedData, iv) = Encrypt(plainPassword, key);
        
        return new EncryptedPasswordEntry
        {
            EncryptedDataBase64 = Convert.ToBase64String(encryptedData),
            SaltBase64 = Convert.ToBase64String(salt),
            IVBase64 = Convert.ToBase64String(iv)
        };
    }
    
    public static string AsString(this SecureString secureString)
    {
        if (secureString == null)
            throw new ArgumentNullException(nameof(secureString));

        var unmanagedString = IntPtr.Zero;
        try
        {
            unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(secureString); // Convert SecureString to unmanaged UTF-16 string
            return Marshal.PtrToStringUni(unmanagedString)!; // Convert to .NET string
        }
        finally
        {
            if (unmanagedString != IntPtr.Zero)
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString); // Free unmanaged memory
        }
    }
}
