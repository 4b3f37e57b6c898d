/*
 * Builds the application's PostgreSQL schema through EF Core: Up creates sixteen tables with their
 * primary keys, foreign keys and foreign-key indexes, and Down drops the same sixteen. Up creates
 * the tables that reference nothing first, then those pointing at BusinessSegments, Roles or
 * Employees, and finally SeverinDocuments, which points at Severins, so each foreign key's
 * principal table already exists when the key is declared. Down reverses that dependency order and
 * drops every referencing table before the table it references. Every key is a uuid except
 * Roles.Id, an integer the database generates; the uuid keys get no database default, so each
 * inserted row carries its own.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace PraxisApp.Data.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // AdditionalCosts has no foreign keys; its attached file is kept inline as
            // DocumentName plus the raw bytes in a nullable bytea column, so a row can exist
            // without a document, while YearlyCost and CostType are non-null and must be supplied
            // on every insert.
            migrationBuilder.CreateTable(
                name: "AdditionalCosts",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    YearlyCost = table.Column<double>(type: "double precision", nullable: false),
                    CostType = table.Column<int>(type: "integer", nullable: false),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    // The primary key makes Id unique and non-null; since the column has no
                    // default, a duplicate or missing Id is rejected by the database rather than
                    // replaced.
                    table.PrimaryKey("PK_AdditionalCosts", x => x.Id);
                });

            // BusinessSegments is the principal table for Bwas, Employees and Severins, so it is
            // created before them here and dropped after them in Down. Its text columns are all
            // nullable, while Sales and the four Has flags are non-null, so every insert supplies
            // a number and four booleans.
            migrationBuilder.CreateTable(
                name: "BusinessSegments",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    Email = table.Column<string>(type: "text", nullable: true),
                    Address = table.Column<string>(type: "text", nullable: true),
                    PhoneNumber = table.Column<string>(type: "text", nullable: true),
                    Sales = table.Column<double>(type: "double precision", nullable: false),
                    ProfessionalAssociationNumber = table.Column<string>(type: "text", nullable: true),
                    IK = table.Column<string>(type: "text", nullable: true),
                    SeverinsNumbers = table.Column<string>(type: "text", nullable: true),
                    DVE = table.Column<string>(type: "text", nullable: true),
                    VPT = table.Column<string>(type: "text", nullable: true),
                    HasIK = table.Column<bool>(type: "boolean", nullable: false),
                    HasOptadata = table.Column<bool>(type: "boolean", nullable: false),
                    HasDVE = table.Column<bool>(type: "boolean", nullable: false),
                    HasVPT = table.Column<bool>(type: "boolean", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BusinessSegments", x => x.Id);
                });

            // The table name is used exactly as written, Coopertations, and Down drops it under
            // the same spelling, so both places must agree. Partner is a non-null integer, so each
            // row needs a value even when only a document is stored.
            migrationBuilder.CreateTable(
                name: "Coopertations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Customer = table.Column<string>(type: "text", nullable: true),
                    Partner = table.Column<int>(type: "integer", nullable: false),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Coopertations", x => x.Id);
                });

            // Insurances and Leasings share one column layout: Name, a non-null YearlyCost in
            // double precision, and an optional inline document.
            migrationBuilder.CreateTable(
                name: "Insurances",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    YearlyCost = table.Column<double>(type: "double precision", nullable: false),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Insurances", x => x.Id);
                });

            // Same layout as Insurances; a column change in one table does not carry over to the
            // other.
            migrationBuilder.CreateTable(
                name: "Leasings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    YearlyCost = table.Column<double>(type: "double precision", nullable: false),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Leasings", x => x.Id);
                });

            // PasswordData holds EncryptedDataBase64, SaltBase64 and IVBase64 as three separate
            // nullable text columns; the schema does not tie them together, so nothing at database
            // level keeps the three consistent within a row.
            migrationBuilder.CreateTable(
                name: "PasswordData",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    Login = table.Column<string>(type: "text", nullable: true),
                    EncryptedDataBase64 = table.Column<string>(type: "text", nullable: true),
                    SaltBase64 = table.Column<string>(type: "text", nullable: true),
                    IVBase64 = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PasswordData", x => x.Id);
                });

            // Roles is the only table with an integer key. IdentityByDefaultColumn lets PostgreSQL
            // number new rows itself but still accepts an explicit Id; explicit ids do not advance
            // the identity sequence, so a later generated id can collide with one inserted by
            // hand. Name is non-null, unlike most text columns here.
            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Roles", x => x.Id);
                });

            // SafetyDocs stores only a name and an optional inline document, with no link to any
            // other table.
            migrationBuilder.CreateTable(
                name: "SafetyDocs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SafetyDocs", x => x.Id);
                });

            // TelematikInfraItems keeps the Smbc and Ehba card numbers, PINs and PUKs as nullable
            // text columns, one row per item, with no foreign keys.
            migrationBuilder.CreateTable(
                name: "TelematikInfraItems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    SmbcCardNumber = table.Column<string>(type: "text", nullable: true),
                    SmbcPIN = table.Column<string>(type: "text", nullable: true),
                    SmbcPUK = table.Column<string>(type: "text", nullable: true),
                    EhbaCardNumber = table.Column<string>(type: "text", nullable: true),
                    EhbaChPIN = table.Column<string>(type: "text", nullable: true),
                    EhbaChPUK = table.Column<string>(type: "text", nullable: true),
                    EhbaQesPIN = table.Column<string>(type: "text", nullable: true),
                    EhbaQesPUK = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TelematikInfraItems", x => x.Id);
                });

            // Bwas is the first table with a foreign key, so it comes after BusinessSegments.
            // BusinessSegmentId is non-null, so every row must point at an existing segment.
            migrationBuilder.CreateTable(
                name: "Bwas",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    Year = table.Column<string>(type: "text", nullable: true),
                    BusinessSegmentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Bwas", x => x.Id);
                    // Cascade: deleting a business segment also deletes all of its Bwas rows; a
                    // segment with three Bwas leaves none behind.
                    table.ForeignKey(
                        name: "FK_Bwas_BusinessSegments_BusinessSegmentId",
                        column: x => x.BusinessSegmentId,
                        principalTable: "BusinessSegments",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Employees links to a segment optionally, since BusinessSegmentId is nullable.
            // Contract and PayrollAccountings are whole bytea blobs in the row, without the
            // file-name columns the document tables use. The five salary and vacation figures are
            // non-null doubles and Birthdate is a non-null timestamp with time zone.
            migrationBuilder.CreateTable(
                name: "Employees",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    FirstName = table.Column<string>(type: "text", nullable: true),
                    LastName = table.Column<string>(type: "text", nullable: true),
                    BetriebsNumber = table.Column<string>(type: "text", nullable: true),
                    BusinessSegmentId = table.Column<Guid>(type: "uuid", nullable: true),
                    Brutto = table.Column<double>(type: "double precision", nullable: false),
                    Netto = table.Column<double>(type: "double precision", nullable: false),
                    SocialCosts = table.Column<double>(type: "double precision", nullable: false),
                    SalaryPerHour = table.Column<double>(type: "double precision", nullable: false),
                    YearlyVacationDays = table.Column<double>(type: "double precision", nullable: false),
                    Contract = table.Column<byte[]>(type: "bytea", nullable: true),
                    PayrollAccountings = table.Column<byte[]>(type: "bytea", nullable: true),
                    SocialSecurityNumber = table.Column<string>(type: "text", nullable: true),
                    Birthdate = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Employees", x => x.Id);
                    // No onDelete is given, so the builder's default NoAction applies: PostgreSQL
                    // rejects deleting a business segment while any employee still references it,
                    // unless those references are first set to null or the rows removed.
                    table.ForeignKey(
                        name: "FK_Employees_BusinessSegments_BusinessSegmentId",
                        column: x => x.BusinessSegmentId,
                        principalTable: "BusinessSegments",
                        principalColumn: "Id");
                });

            // Severins has the same optional link to BusinessSegments as Employees. Its
            // Cooperations column is plain text and is not connected to the Coopertations table by
            // any key.
            migrationBuilder.CreateTable(
                name: "Severins",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    CustomerNumber = table.Column<string>(type: "text", nullable: true),
                    Phone = table.Column<string>(type: "text", nullable: true),
                    NetworkKey = table.Column<string>(type: "text", nullable: true),
                    Cooperations = table.Column<string>(type: "text", nullable: true),
                    BusinessSegmentId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Severins", x => x.Id);
                    // Also NoAction: a segment referenced by a Severins row can't be deleted until
                    // that reference is cleared.
                    table.ForeignKey(
                        name: "FK_Severins_BusinessSegments_BusinessSegmentId",
                        column: x => x.BusinessSegmentId,
                        principalTable: "BusinessSegments",
                        principalColumn: "Id");
                });

            // Users is created after Roles, which its RoleId references. Username and PasswordHash
            // are non-null, but no unique index is declared on Username, so the database itself
            // accepts two users with the same name.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Username = table.Column<string>(type: "text", nullable: false),
                    PasswordHash = table.Column<string>(type: "text", nullable: false),
                    RoleId = table.Column<int>(type: "integer", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Users", x => x.Id);
                    // Cascade: deleting a role deletes every user who holds it.
                    table.ForeignKey(
                        name: "FK_Users_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each ExtraHours row belongs to exactly one employee, since EmployeeId is non-null;
            // Amount is a double and Date a timestamp with time zone.
            migrationBuilder.CreateTable(
                name: "ExtraHours",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Date = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    Amount = table.Column<double>(type: "double precision", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ExtraHours", x => x.Id);
                    // Cascade: deleting an employee removes all of that employee's ExtraHours
                    // rows.
                    table.ForeignKey(
                        name: "FK_ExtraHours_Employees_EmployeeId",
                        column: x => x.EmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Vacations points at Employees like ExtraHours does, but EmployeeId is nullable, so a
            // vacation may have no employee. Start and End are both required, and the schema does
            // not check that End falls after Start.
            migrationBuilder.CreateTable(
                name: "Vacations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Start = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    End = table.Column<DateTime>(type: "timestamp with time zone", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Vacations", x => x.Id);
                    // NoAction here, unlike ExtraHours. Deleting an employee who has two
                    // extra-hour entries and one vacation therefore fails as a whole: the cascade
                    // is rolled back with it and the two extra-hour rows remain.
                    table.ForeignKey(
                        name: "FK_Vacations_Employees_EmployeeId",
                        column: x => x.EmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id");
                });

            // SeverinDocuments is created last because it references Severins, which in turn
            // references BusinessSegments.
            migrationBuilder.CreateTable(
                name: "SeverinDocuments",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    SeverinId = table.Column<Guid>(type: "uuid", nullable: true),
                    DocumentName = table.Column<string>(type: "text", nullable: true),
                    Document = table.Column<byte[]>(type: "bytea", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SeverinDocuments", x => x.Id);
                    // NoAction: a Severins row with documents attached can't be deleted until
                    // those documents are removed or their SeverinId is set to null.
                    table.ForeignKey(
                        name: "FK_SeverinDocuments_Severins_SeverinId",
                        column: x => x.SeverinId,
                        principalTable: "Severins",
                        principalColumn: "Id");
                });

            // PostgreSQL does not index foreign-key columns on its own, so each of the seven
            // foreign keys gets one here; the indexes serve joins and the lookups the database
            // makes when a referenced row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Bwas_BusinessSegmentId",
                table: "Bwas",
                column: "BusinessSegmentId");

            migrationBuilder.CreateIndex(
                name: "IX_Employees_BusinessSegmentId",
                table: "Employees",
                column: "BusinessSegmentId");

            // Lets the cascade from Employees find an employee's ExtraHours rows without scanning
            // the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_ExtraHours_EmployeeId",
                table: "ExtraHours",
                column: "EmployeeId");

            // Like all seven indexes this one is non-unique: many documents may share one
            // SeverinId, and rows with a null SeverinId are indexed as well.
            migrationBuilder.CreateIndex(
                name: "IX_SeverinDocuments_SeverinId",
                table: "SeverinDocuments",
                column: "SeverinId");

            migrationBuilder.CreateIndex(
                name: "IX_Severins_BusinessSegmentId",
                table: "Severins",
                column: "BusinessSegmentId");

            // Serves the cascade from Roles to Users in the same way.
            migrationBuilder.CreateIndex(
                name: "IX_Users_RoleId",
                table: "Users",
                column: "RoleId");

            migrationBuilder.CreateIndex(
                name: "IX_Vacations_EmployeeId",
                table: "Vacations",
                column: "EmployeeId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up, and the order matters wherever a foreign key exists: each
            // referencing table is dropped before the table it references, otherwise PostgreSQL
            // refuses the drop. Dropping a table discards its rows, including any stored document
            // bytes.
            migrationBuilder.DropTable(
                name: "AdditionalCosts");

            migrationBuilder.DropTable(
                name: "Bwas");

            migrationBuilder.DropTable(
                name: "Coopertations");

            migrationBuilder.DropTable(
                name: "ExtraHours");

            migrationBuilder.DropTable(
                name: "Insurances");

            migrationBuilder.DropTable(
                name: "Leasings");

            migrationBuilder.DropTable(
                name: "PasswordData");

            migrationBuilder.DropTable(
                name: "SafetyDocs");

            // SeverinDocuments goes before Severins, which goes before BusinessSegments.
            migrationBuilder.DropTable(
                name: "SeverinDocuments");

            migrationBuilder.DropTable(
                name: "TelematikInfraItems");

            migrationBuilder.DropTable(
                name: "Users");

            migrationBuilder.DropTable(
                name: "Vacations");

            // Severins is dropped only after SeverinDocuments, the one table that references it.
            migrationBuilder.DropTable(
                name: "Severins");

            // Roles comes after Users, whose RoleId references it.
            migrationBuilder.DropTable(
                name: "Roles");

            // Employees comes after ExtraHours and Vacations, which both reference it.
            migrationBuilder.DropTable(
                name: "Employees");

            // BusinessSegments goes last, once Bwas, Employees and Severins, its three referencing
            // tables, are gone.
            migrationBuilder.DropTable(
                name: "BusinessSegments");
        }
    }
}
