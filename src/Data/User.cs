/*
 * Login account holding a username, a password hash and a link to its role through the int RoleId
 * foreign key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PraxisApp.Data;

public class User : DatabaseModel
{
    [Required]
    public string Username
    {
        get;
        set;
    } = null!;

    [Required]
    public string PasswordHash
    {
        get;
        set;
    } = null!;

    [ForeignKey(nameof(Role))]
    public int RoleId { get; set; }

    public Role Role { get; set; } = null!;
}
