/*
 * Drives the document, contract and password pages against the test database. Most pages go
 * through the shared helper ListsItsRowsAndDeletesOne: selecting the page loads its stored rows,
 * and the page's delete command, which is not awaited, removes one. The Optadata page
 * (SeverinsViewModel) creates one entry per segment marked HasOptadata, keeps the selected entry
 * across reloads and deletes its documents. The telematics page adds and saves items, and the
 * password page hides entries until one is made visible. Where a test saves a row that was deleted
 * meanwhile, the save must throw to the caller.
 */
using System.Security;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Views.AdditionalCosts;
using PraxisApp.Views.Bwa;
using PraxisApp.Views.Insurances;
using PraxisApp.Views.Leasings;
using PraxisApp.Views.Passwords;
using PraxisApp.Views.Safety;
using PraxisApp.Views.Severins;
using PraxisApp.Views.TelematikInfrastructure;
using PraxisApp.Views.Viactiv;
using PraxisApp.Views.Wellpass;

namespace PraxisApp.Tests;

[Collection("Database")]
public class DocumentPagesTests
{
    /// <summary>
    /// rows is a delegate, read afresh on every use, so it sees the page's current collection;
    /// deleteCommand is cast to ICommand, so any page's command type fits.
    /// </summary>
    private static async Task ListsItsRowsAndDeletesOne<T>(PageViewModel page, Func<IEnumerable<T>> rows, object deleteCommand, int stored)
        where T : DatabaseModel
    {
        page.OnSelected();
        // OnSelected must load every stored row of the page's kind.
        Assert.Equal(stored, rows().Count());

        // The first row is deleted and then checked for by Id, not only by count.
        var deleted = rows().First();
        ((ICommand)deleteCommand).Execute(deleted);

        // The delete runs unawaited, so this polls until exactly one row is gone.
        await DatabaseFixture.WaitUntil(() => rows().Count() == stored - 1);
        Assert.DoesNotContain(rows(), x => x.Id == deleted.Id);
    }

    [Fact]
    public async Task DocumentAndContractPagesListTheirStoredRowsAndDeleteOne()
    {
        await DatabaseFixture.ResetAsync();
        var segment = await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Praxis" });
        // Two rows of each kind, which is where the count of 2 for each page below comes from.
        foreach (var name in new[] { "Haftpflicht", "Inventar" })
        {
            // A one-byte document, so the row carries some file content.
            await DatabaseFixture.AddAsync(new DbInsurance { Name = name, DocumentName = name + ".pdf", Document = [1] });
            await DatabaseFixture.AddAsync(new DbLeasing { Name = name });
            await DatabaseFixture.AddAsync(new DbAdditionalCost { Name = name, CostType = CostType.AdditionalCost });
            // Bwa rows belong to a segment, which the page must load with them.
            await DatabaseFixture.AddAsync(new DbBwa { Name = name, BusinessSegmentId = segment.Id });
            await DatabaseFixture.AddAsync(new DbSafetyDoc { Name = name });
            // Viactiv contracts only; the single Wellpass contract below tests that each
            // cooperation page filters by partner.
            await DatabaseFixture.AddAsync(new DbCooperationContract { Customer = name, Partner = CooperationPartner.Viactiv });
        }
        await DatabaseFixture.AddAsync(new DbCooperationContract { Customer = "Wellpass-Kunde", Partner = CooperationPartner.Wellpass });

        var insurances = new InsurancesViewModel();
        await ListsItsRowsAndDeletesOne(insurances, () => insurances.Insurances, insurances.DeleteCommand, 2);
        var leasings = new LeasingsViewModel();
        await ListsItsRowsAndDeletesOne(leasings, () => leasings.Leasings, leasings.DeleteCommand, 2);
        var costs = new AdditionalCostViewModel();
        await ListsItsRowsAndDeletesOne(costs, () => costs.AdditionalCosts, costs.DeleteCommand, 2);
        var safety = new SafetyDocsViewModel();
        await ListsItsRowsAndDeletesOne(safety, () => safety.Items, safety.DeleteCommand, 2);

        var bwas = new BwaViewModel();
        await ListsItsRowsAndDeletesOne(bwas, () => bwas.Bwas, bwas.DeleteCommand, 2);
        // After the delete one Bwa remains, with its BusinessSegment loaded.
        Assert.Equal("Praxis", bwas.Bwas.Single().BusinessSegment.Name);

        var viactiv = new ViactivCooperationViewModel();
        await ListsItsRowsAndDeletesOne(viactiv, () => viactiv.Cooperations, viactiv.DeleteCommand, 2);
        // The Wellpass contract must never show on the Viactiv page.
        Assert.All(viactiv.Cooperations, x => Assert.Equal(CooperationPartner.Viactiv, x.Partner));
        var wellpass = new WellpassViewModel();
        // Only its one Wellpass contract, so the delete leaves the page empty.
        await ListsItsRowsAndDeletesOne(wellpass, () => wellpass.Cooperations, wellpass.DeleteCommand, 1);
    }

    [Fact]
    public async Task OptadataCreatesOneEntryPerMarkedSegmentKeepsTheChoiceAndDeletesADocument()
    {
        await DatabaseFixture.ResetAsync();
        // Two marked segments and one unmarked, so two entries are expected.
        await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Nord", HasOptadata = true });
        await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Süd", HasOptadata = true });
        await DatabaseFixture.AddAsync(new DbBusinessSegment { Name = "Ohne" });
        var page = new SeverinsViewModel();

        // The first selection creates the entries for the marked segments.
        page.OnSelected();
        // New entries take documents at once, before they are read back.
        Assert.All(page.Severins, x => Assert.Empty(x.Model.Documents));
        // A second selection must reuse the stored entries rather than create more, as the
        // database count of 2 shows.
        page.OnSelected();

        // Order() makes the check independent of the order in which the entries load.
        Assert.Equal(["Nord", "Süd"], page.Severins.Select(x => x.Model.BusinessSegment.Name).Order());
        await using (var db = new AppDbContext())
            Assert.Equal(2, db.Severins.Count());

        var chosen = page.Severins.Single(x => x.Model.BusinessSegment.Name == "Süd");
        // Stored directly in the database, behind the page, so only a reload can show it.
        var document = await DatabaseFixture.AddAsync(new DbSeverinsDocument { Name = "Vertrag", SeverinId = chosen.Model.Id });
        page.SelectedSeverin = chosen;
        // Leaving an entry saves it, as the view does.
        chosen.Model.CustomerNumber = "4711";
        await chosen.Save();

        // Reloads the entries; the selection must survive it.
        page.OnSelected();

        // Compared by Id, since the reloaded entry need not be the same object.
        Assert.Equal(chosen.Model.Id, page.SelectedSeverin.Model.Id);
        Assert.Equal("4711", page.SelectedSeverin.Model.CustomerNumber);
        // The document added directly in the database now appears under the selected entry.
        Assert.Equal(document.Id, page.SelectedSeverin.Documents.Single().Id);

        page.SelectedSeverin.DeleteCommand.Execute(page.SelectedSeverin.Documents.Single());

        // The document leaves the list at once, while the database delete is polled for below.
        Assert.Empty(page.SelectedSeverin.Documents);
        await DatabaseFixture.WaitUntil(() =>
        {
            using var db = new AppDbContext();
            return !db.SeverinDocuments.Any();
        });

        // A save that fails, here for an entry deleted meanwhile, reaches the caller.
        await using (var db = new AppDbContext())
            await db.Severins.Where(x => x.Id == chosen.Model.Id).ExecuteDeleteAsync();
        // The update finds no row, so EF Core throws DbUpdateConcurrencyException.
        await Assert.ThrowsAsync<DbUpdateConcurrencyException>(page.SelectedSeverin.Save);
    }

    [Fact]
    public async Task TelematicsAddStoresANewItemAndSaveStoresEdits()
    {
        await DatabaseFixture.ResetAsync();
        // One stored item; the added one becomes the second.
        await DatabaseFixture.AddAsync(new DbTelematikInfraItem { Name = "Empfang" });
        var page = new TelematikInfrastructureViewModel();
        page.OnSelected();

        page.AddCommand.Execute(null);

        // The add is not awaited, so this polls until the new item is listed.
        await DatabaseFixture.WaitUntil(() => page.Items.Count == 2);
        // Items[0] is the stored item and Items[1] the new one, so the page must append new items.
        page.Items[0].SmbcPIN = "1234";
        page.Items[1].Name = "Behandlung";
        await page.Save();

        await using var db = new AppDbContext();
        Assert.Equal("1234", db.TelematikInfraItems.Single(x => x.Name == "Empfang").SmbcPIN);
        // The new item's row carries the Id the page holds, so Save updated the row AddCommand
        // stored rather than inserting another.
        Assert.Equal(page.Items[1].Id, db.TelematikInfraItems.Single(x => x.Name == "Behandlung").Id);

        // A save that fails, here for an item deleted meanwhile, reaches the caller.
        await db.TelematikInfraItems.Where(x => x.Name == "Empfang").ExecuteDeleteAsync();
        // One item's row is gone, so Save must throw rather than skip it.
        await Assert.ThrowsAsync<DbUpdateConcurrencyException>(page.Save);
    }

    [Fact]
    public async Task PasswordsAreListedMaskedShownOnRequestAndDeleted()
    {
        await DatabaseFixture.ResetAsync();
        // The master password is the database password, built as a SecureString the way the login
        // hands it on.
        var login = new SecureString();
        foreach (var c in DatabaseFixture.Password)
            login.AppendChar(c);
        PasswordManager.MasterPassword = login;
        foreach (var (name, password) in new[] { ("Mail", "geheim1"), ("Bank", "geheim2") })
        {
            // SaveEncryptedPassword returns an entry that is not yet stored; it is named and then
            // added here.
            var entry = PasswordManager.SaveEncryptedPassword(password);
            entry.Name = name;
            await DatabaseFixture.AddAsync(entry);
        }
        var page = new PasswordsViewModel();

        page.OnSelected();

        Assert.Equal(2, page.PasswordEntries.Count);
        // While hidden, no entry shows its plain text.
        Assert.All(page.PasswordEntries, x => Assert.DoesNotContain("geheim", x.DecryptedPassword));
        var mail = page.PasswordEntries.Single(x => x.Entry.Name == "Mail");
        // Making an entry visible decrypts it under the master password.
        mail.IsVisible = true;
        Assert.Equal("geheim1", mail.DecryptedPassword);

        // The command takes the stored entry, not its row view model.
        page.DeleteCommand.Execute(mail.Entry);

        await DatabaseFixture.WaitUntil(() => page.PasswordEntries.Count == 1);
        Assert.Equal("Bank", page.PasswordEntries.Single().Entry.Name);
    }
}
