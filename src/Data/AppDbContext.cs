using Microsoft.EntityFrameworkCore;
using Npgsql.EntityFrameworkCore.PostgreSQL;
using PraxisApp.Views.Bwa;

namespace PraxisApp.Data;

/// <summary>
/// Represents the database context for the application, providing access to database entities and configuration.
/// </summary>
public class AppDbContext : DbContext
{
    /// <summary>
    /// Gets or sets the database set for additional costs associated with business segments.
    /// </summary>
    public DbSet<DbAdditionalCost> AdditionalCosts { get; set; } = null!;

    /// <summary>
    /// Gets or sets the database set for business segments.
    /// </summary>
    public DbSet<DbBusinessSegment> BusinessSegments { get; set; } = null!;

    /// <summary>
    /// Gets or sets the database set for employees.
    /// </summary>
    public DbSet<DbEmployee> Employees { get; set; } = null!;

    /// <summary>
    /// Gets or sets the database set for extra hours.
    /// </summary>
    public DbSet<DbExtraHour> ExtraHours { get; set; } = null!;

    /// <summary>
    /// Gets or sets the database set for insurances.
    /// </summary>
    public DbSet<DbInsurance> Insurances { get; set; } = null!;
    
    /// <summary>
    /// Gets or sets the database set for leasings.
    /// </summary>
    public DbSet<DbLeasing> Leasings { get; set; } = null!;

    /// <summary>
    /// Gets or sets the database set for Severins.
    /// </summary>
    public DbSet<DbSeverin> Severins { get; set; } = null!;
    
    
    /// <summary>
    /// Gets or sets the database set for users.
    /// </summary>
    public DbSet<User> Users { get; set; } = null!;

    /// <summary>
    /// Gets or sets the database set for roles.
    /// </summary>
    public DbSet<Role> Roles { get; set; } = null!;


    /// <summary>
    /// Gets or sets the database set for cooperation contracts.
    /// </summary>
    public DbSet<DbCooperationContract> Coopertations { get; set; } = null!;

    public DbSet<DbVacation> Vacations { get; set; } = null!;

    public DbSet<DbBwa> Bwas { get; set; } = null!;

    public DbSet<DbSeverinsDocument> SeverinDocuments { get; set; } = null!;

    public DbSet<DbTelematikInfraItem> TelematikInfraItems { get; set; } = null!;

    /// <summary>
    /// EncryptedPasswordEntry rows live in this set.
    /// </summary>
    public DbSet<EncryptedPasswordEntry> PasswordData { get; set; } = null!;

    public DbSet<DbSafetyDoc> SafetyDocs { get; set; } = null!;

    /// <summary>
    /// Static and shared by every context, so these must be set before the first AppDbContext is
    /// created.
    /// </summary>
    public static string UserName
    {
        get;
        set;
    }

    public static string Password
    {
        get;
        set;
    }



    /// <summary>
    /// Configures the database provider and connection string for the application.
    /// </summary>
    /// <param name="optionsBuilder">
    /// The <see cref="DbContextOptionsBuilder"/> used to configure the database context.
    /// </param>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // Substitutes the placeholders in the configured string on every context creation; if the
        // configured string lacks the placeholders, the credentials are not inserted.
        var connectionString = AppSettings.Settings.DatabaseConnectionString
                                          .Replace("{UserName}", UserName)
                                          .Replace("{Password}", Password);
        
        // Configured here rather than through constructor options, so every "new AppDbContext()"
        // reads the current settings and credentials.
        optionsBuilder.UseNpgsql(connectionString);
    }
}
