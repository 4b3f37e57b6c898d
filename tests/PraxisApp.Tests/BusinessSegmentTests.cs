/*
 * Tests BusinessSegmentsViewModel and its segment pages against the test database, each test
 * starting from an emptied schema. The group's AddCommand stores a new segment named "Neu" and
 * adds its page. Selecting a page totals the pay of that segment's employees only and hides the
 * money figures. Save writes an edited name back, updates the page title and lets a failed update
 * reach the caller.
 */
using Microsoft.EntityFrameworkCore;
using PraxisApp.Data;
using PraxisApp.Views.BusinessSegment;

namespace PraxisApp.Tests;

[Collection("Database")]
public class BusinessSegmentTests
{
    [Fact]
    public async Task AddCommandStoresANewSegmentAndAddsItsPage()
    {
        await DatabaseFixture.ResetAsync();
        // An empty segment list, so the new page is the only child.
        var group = new BusinessSegmentsViewModel([]);

        // The command is not awaited, so the next step polls for its result.
        group.AddCommand!.Execute(null);

        await DatabaseFixture.WaitUntil(() => group.Children.Count == 1);
        Assert.Equal("Neu", group.Children[0].Title);
        await using var db = new AppDbContext();
        Assert.Equal("Neu", db.BusinessSegments.Single().Name);
    }

    [Fact]
    public async Task SelectingASegmentSumsItsEmployeesAndSaveStoresAnEditedName()
    {
        await DatabaseFixture.ResetAsync();
        var segment = await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Praxis" });
        var other = await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Andere" });
        // Expected totals for this segment: Brutto 3000 + 1500.5 = 4500.5 and SocialCosts 600 +
        // 300 = 900.
        await DatabaseFixture.AddAsync(new DbEmployee { BusinessSegmentId = segment.Id, Brutto = 3000, SocialCosts = 600, Birthdate = DateTime.UtcNow });
        await DatabaseFixture.AddAsync(new DbEmployee { BusinessSegmentId = segment.Id, Brutto = 1500.5, SocialCosts = 300, Birthdate = DateTime.UtcNow });
        // Belongs to the other segment and must stay out of both totals.
        await DatabaseFixture.AddAsync(new DbEmployee { BusinessSegmentId = other.Id, Brutto = 9999, SocialCosts = 999, Birthdate = DateTime.UtcNow });
        var page = new BusinessSegmentsViewModel([segment]).Children.OfType<BusinessSegmentViewModel>().Single();
        // Set first, so the assertion shows that OnSelected resets it.
        page.ShowMoney = true;

        page.OnSelected();

        Assert.False(page.ShowMoney);
        Assert.Equal(4500.5, page.BusinessSegment.Salaries);
        Assert.Equal(900, page.BusinessSegment.SocialCosts);

        page.BusinessSegment.Name = "Praxis Nord";
        await page.Save();

        // The page title follows the saved name.
        Assert.Equal("Praxis Nord", page.Title);
        await using var db = new AppDbContext();
        Assert.Equal("Praxis Nord", db.BusinessSegments.Single(x => x.Id == segment.Id).Name);

        // A save that fails, here for a segment deleted meanwhile, reaches the caller.
        await db.Employees.ExecuteDeleteAsync();
        // The segment is removed after the employees that point to it by BusinessSegmentId.
        await db.BusinessSegments.Where(x => x.Id == segment.Id).ExecuteDeleteAsync();
        // Saving updates a row that no longer exists; EF Core reports the zero affected rows as a
        // DbUpdateConcurrencyException.
        await Assert.ThrowsAsync<DbUpdateConcurrencyException>(page.Save);
    }
}
