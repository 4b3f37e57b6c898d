/*
 * Holds one password entry as Base64 ciphertext with its salt and IV, plus name and login.
 */
namespace PraxisApp.Data;

public class EncryptedPasswordEntry : DatabaseModel
{
    public string? Name { get; set; }

    public string? Login { get; set; }

    public string? EncryptedDataBase64 { get; set; } 
    
    public string? SaltBase64 { get; set; }
    
    public string? IVBase64 { get; set; }
}
