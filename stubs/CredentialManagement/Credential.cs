// Stand-in for the CredentialManagement package, which is not served here: a credential in the
// Windows credential store, handing on to Meziantou.Framework.Win32.CredentialManager, with only the
// members that PraxisApp uses.
using Meziantou.Framework.Win32;

namespace CredentialManagement;

public class Credential
{
    public Credential()
    {
    }

    public Credential(string username, string password, string target)
    {
        Username = username;
        Password = password;
        Target = target;
    }

    public string Target { get; set; }

    public string Username { get; set; }

    public string Password { get; set; }

    /// <summary>
    /// Stores the credential under <see cref="Target" />.
    /// </summary>
    public bool Save()
    {
        CredentialManager.WriteCredential(Target, Username, Password, CredentialPersistence.LocalMachine);
        return true;
    }

    /// <summary>
    /// Reads the credential stored under <see cref="Target" />; false when there is none.
    /// </summary>
    public bool Load()
    {
        var stored = CredentialManager.ReadCredential(Target);
        if (stored == null)
            return false;

        Username = stored.UserName;
        Password = stored.Password;
        return true;
    }
}
