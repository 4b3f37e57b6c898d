/*
 * Drops the test database, migrates it from nothing and checks that no migration remains pending.
 * Segments inserted out of order and then loaded by Id become pages in Id order.
 */
using Microsoft.EntityFrameworkCore;
using PraxisApp.Data;
using PraxisApp.Views.BusinessSegment;

namespace PraxisApp.Tests;

[Collection("Database")]
public class LoginDatabaseTests
{
    [Fact]
    public async Task MigrateBuildsTheSchemaOnAnEmptyDatabaseAndSegmentsLoadInIdOrder()
    {
        await using (var db = new AppDbContext())
        {
            // Dropping the whole database makes MigrateAsync build every table from scratch.
            await db.Database.EnsureDeletedAsync();
            await db.Database.MigrateAsync();
            Assert.Empty(await db.Database.GetPendingMigrationsAsync());
        }

        var first = Guid.Parse("10000000-0000-0000-0000-000000000000");
        var second = Guid.Parse("20000000-0000-0000-0000-000000000000");
        var third = Guid.Parse("30000000-0000-0000-0000-000000000000");
        // Inserted in the order third, first, second, so the expected order can come only from
        // OrderBy.
        await DatabaseFixture.AddAsync(new DbBusinessSegment { Id = third, Name = "Drei" });
        await DatabaseFixture.AddAsync(new DbBusinessSegment { Id = first, Name = "Eins" });
        await DatabaseFixture.AddAsync(new DbBusinessSegment { Id = second, Name = "Zwei" });

        await using var dbContext = new AppDbContext();
        // A second migration on an up-to-date schema applies nothing and must not fail.
        await dbContext.Database.MigrateAsync();
        var segments = dbContext.BusinessSegments.OrderBy(x => x.Id).ToList();
        var group = new BusinessSegmentsViewModel(segments);

        // Page titles follow the Id order of the list passed in.
        Assert.Equal(["Eins", "Zwei", "Drei"], group.Children.Select(x => x.Title));
    }
}
