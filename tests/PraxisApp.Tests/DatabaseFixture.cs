using System.IO;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Data;

namespace PraxisApp.Tests;

/// <summary>
/// Points the program at the test database on localhost, logged in as the tests' PostgreSQL user
/// (README.md), the way the program's login does.
/// </summary>
public sealed class DatabaseFixture
{
    public const string UserName = "praxis_test";
    public const string Password = "praxis_test";

    public DatabaseFixture()
    {
        // The practice works in German time, where dates stored in UTC fall on the day before.
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        TimeZoneInfo.ClearCachedData();
        File.WriteAllText("appsettings.json",
            """{ "DatabaseConnectionString": "Host=localhost;Database=praxisapp_test;Username={UserName};Password={Password};Timezone=UTC" }""");
        AppSettings.Load();
        AppDbContext.UserName = UserName;
        AppDbContext.Password = Password;
    }

    /// <summary>
    /// Brings the schema up to date and empties every table.
    /// </summary>
    public static async Task ResetAsync()
    {
        await using var db = new AppDbContext();
        await db.Database.MigrateAsync();
        var tables = db.Model.GetEntityTypes().Select(x => "\"" + x.GetTableName() + "\"");
        var truncate = "TRUNCATE " + string.Join(", ", tables) + " CASCADE";
        await db.Database.ExecuteSqlRawAsync(truncate);
    }

    public static async Task<T> AddAsync<T>(T entity) where T : DatabaseModel
    {
        await using var db = new AppDbContext();
        if (entity.Id == Guid.Empty)
            entity.Id = Guid.CreateVersion7();
        db.Add(entity);
        await db.SaveChangesAsync();
        return entity;
    }

    /// <summary>
    /// Waits, within a bound, for what a command started without awaiting it.
    /// </summary>
    public static async Task WaitUntil(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition());
    }
}

[CollectionDefinition("Database")]
public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
{
}
