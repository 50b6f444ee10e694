/*
 * Drives DB the way the pages do and checks what each job leaves in the database. The constructor
 * gives every test its own startup state. The helpers addProduct and addTable insert a row and
 * then find its id again by name search. The tests then cover startup, the register's path from
 * open orders to booked and paid ones, the sales reports, and the organisation pages' add and
 * remove rules.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GALLEDEX.Kasse;
using GALLEDEX.Kasse.Models;
using Xunit;

/// <summary>
/// The jobs through DB as the pages call it, each test in a fresh, started database. The current
/// directory is global to the process, so these tests stay in one class and never run in parallel.
/// </summary>
public class DBTests
{
    /// <summary>
    /// A new random folder under the temp path is made current before DB(true), so each test sees
    /// only what startup creates: the admin user and the 19 % tax.
    /// </summary>
    public DBTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        new DB(true);
    }

    // start

    [Fact]
    public void StartTwiceLeavesOneAdminAndOneTax()
    {
        // A second start over an existing database must not add a second admin or tax;
        // Assert.Single fails on any duplicate.
        new DB(true);
        User admin = Assert.Single(new DB().getUsers());
        Assert.Equal(("admin", "admin", 2), (admin.UserName, admin.Password, admin.Role));
        Assert.Equal(19, Assert.Single(new DB().getTaxes()).Taxset);
    }

    // register: table, group, product, Bill

    private int addProduct(string name, float price, int groupId)
    {
        // Number 1 and tax id 1 are fixed. The id is found again by searching the name within the
        // group, so Single needs names to be unique per group within a test.
        new DB().addProduct(new Product(0, 1, name, price, groupId, 1));
        return new DB().getProducts(groupId, name).Single().Id;
    }

    private int addTable(string name, string note)
    {
        // Single throws if another table's name, note or number also contains this name.
        new DB().addTable(new Table(0, 1, name, note));
        return new DB().getTables(name).Single().Id;
    }

    [Fact]
    public void RegisterAddsRemovesBooksCancelsAndPays()
    {
        new DB().addGroup(new Group(0, 1, "Getränke"));
        int group = new DB().getGroups().Single().Id;
        int cola = addProduct("Cola", 2.5f, group);
        int wine = addProduct("Wein", 4f, group);
        int t1 = addTable("Fenster", "vorne"), t2 = addTable("Garten", "hinten");
        DB db = new DB();

        // t1 gets two Cola and two wine, and t2 one Cola, all under user 1.
        db.addOrder(cola, t1, 1);
        db.addOrder(cola, t1, 1);
        db.addOrder(wine, t1, 1);
        db.addOrder(wine, t1, 1);
        db.addOrder(cola, t2, 1);
        // removeOrder takes back one open wine at t1 and returns true. t2 has no wine, so it
        // returns false.
        Assert.True(db.removeOrder(wine, t1, 1));
        Assert.False(db.removeOrder(wine, t2, 1));
        // Open orders come back one line per product: 2 × 2.5 = 5 and 1 × 4 = 4. Only the first
        // eight characters are compared, so the price format does not matter.
        Assert.Equal(new[] { "2 x Cola", "1 x Wein" }, db.getOrders(t1).Select(i => i.ToString().Substring(0, 8)));
        Assert.Equal(new[] { 5f, 4f }, db.getOrders(t1).Select(i => i.Sum));
        // Sums per open table: t1 5 + 4 = 9, t2 2.5.
        Assert.Equal(new[] { 9f, 2.5f }, db.getOpenTables().Select(o => o.Summe));

        // order books t1's open items. They can no longer be removed, they leave getOrders and
        // they show in getOrdered with the same sums; t2 stays unchanged.
        db.order(t1);
        Assert.False(db.removeOrder(cola, t1, 1));
        Assert.Empty(db.getOrders(t1));
        Assert.Equal(new[] { 5f, 4f }, db.getOrdered(t1).Select(i => i.Sum));
        Assert.Equal(new[] { 2.5f }, db.getOrders(t2).Select(i => i.Sum));

        // removeOrdered turns booked items back into open ones rather than deleting them, as the
        // unchanged sums 5 and 4 show.
        db.removeOrdered(t1);
        Assert.Empty(db.getOrdered(t1));
        Assert.Equal(new[] { 5f, 4f }, db.getOrders(t1).Select(i => i.Sum));

        // pay returns the paid lines, Cola then wine, and clears t1's booked items, so only Garten
        // is still open.
        db.order(t1);
        Assert.Equal(new[] { cola, wine }, db.pay(t1).Select(i => i.ProductId));
        Assert.Empty(db.getOrdered(t1));
        Assert.Equal("Garten (1)", Assert.Single(db.getOpenTables()).Name);
    }

    [Fact]
    public void TableSearchFindsTheNote()
    {
        // Only Fenster's note contains "rass", so the search also matches notes.
        addTable("Fenster", "Terrasse");
        addTable("Garten", "hinten");
        Assert.Equal("Fenster", Assert.Single(new DB().getTables("rass")).Name);
    }

    // Dashboard: sales reports

    [Fact]
    public void NothingPaidGivesEmptyReports()
    {
        Assert.Empty(new DB().getSalesReportToday());
    }

    /// <summary>
    /// One soup for 6 ordered at a new table; returns the table's id.
    /// </summary>
    private int orderSoup(DB db)
    {
        db.addGroup(new Group(0, 1, "Speisen"));
        int table = addTable("Fenster", "vorne");
        // The group is the only one in the database, so Single finds it; the order stays open,
        // neither booked nor paid.
        db.addOrder(addProduct("Suppe", 6f, db.getGroups().Single().Id), table, 1);
        return table;
    }

    [Fact]
    public void PaidTodayCountsForTodayWeekMonthAndYear()
    {
        DB db = new DB();
        int table = orderSoup(db);
        // Booking and then paying dates the order now, so it counts for today, the week, the month
        // and the year, but not for yesterday.
        db.order(table);
        db.pay(table);

        Assert.Equal(new[] { 6f }, db.getSalesReportToday());
        Assert.Equal(new[] { 6f }, db.getSalesReportThisWeek());
        Assert.Equal(new[] { 6f }, db.getSalesReportThisMonth());
        Assert.Equal(new[] { 6f }, db.getSalesReportThisYear());
        Assert.Empty(db.getSalesReportYesterday());
    }

    [Fact]
    public void PaidYesterdayCountsForYesterdayOnly()
    {
        DB db = new DB();
        int table = orderSoup(db);
        // Paid rows dated one day back are written straight through DbCommand. Parameters is
        // cleared first so no parameter left from earlier calls on this DB is sent along.
        db.DbCommand.Parameters.Clear();
        db.DbCommand.CommandText = "INSERT INTO paid (orderId, timestamp) SELECT id, DATETIME('now', '-1 days') FROM orders WHERE tableId = @tableId";
        db.DbCommand.Parameters.AddWithValue("@tableId", table);
        db.DbCommand.ExecuteNonQuery();

        Assert.Equal(new[] { 6f }, db.getSalesReportYesterday());
        Assert.Empty(db.getSalesReportToday());
    }

    // Organisation: groups, products, tables, staff

    [Fact]
    public void GroupWithProductsIsNotRemoved()
    {
        new DB().addGroup(new Group(0, 1, "Getränke"));
        new DB().addGroup(new Group(0, 2, "Leer"));
        Group full = new DB().getGroups("Getränke").Single(), empty = new DB().getGroups("Leer").Single();
        addProduct("Cola", 2.5f, full.Id);

        // removeGroup returns false for a group that still has products and removes the empty one.
        Assert.False(new DB().removeGroup(full));
        Assert.True(new DB().removeGroup(empty));
        Assert.Equal("Getränke", Assert.Single(new DB().getGroups()).Name);
    }

    [Fact]
    public void TakenUserNameIsRefusedAndRemovedUserIsGone()
    {
        // admin exists from startup, so that name is refused. A rename to admin is refused the
        // same way.
        Assert.False(new DB().addUser(new User(0, 1, "admin", "geheim")));
        Assert.True(new DB().addUser(new User(0, 1, "anna", "geheim")));
        User anna = new DB().getUsers().Single(u => u.UserName == "anna");
        Assert.Equal(("geheim", 1), (anna.Password, anna.Role));
        Assert.True(new DB().updateUser(new User(anna.UserId, 1, "anne", "geheim")));
        Assert.False(new DB().updateUser(new User(anna.UserId, 1, "admin", "geheim")));

        Assert.True(new DB().removeUser(anna));
        Assert.DoesNotContain(new DB().getUsers(), u => u.UserId == anna.UserId);
    }

    [Fact]
    public void PriceSurvivesGermanCultureAndProductsStayInTheirGroup()
    {
        new DB().addGroup(new Group(0, 1, "Getränke"));
        new DB().addGroup(new Group(0, 2, "Speisen"));
        int drinks = new DB().getGroups("Getränke").Single().Id, food = new DB().getGroups("Speisen").Single().Id;
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // Under de-DE, 2.5 is written as 2,5, yet the price must be read back as 2.5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            addProduct("Cola", 2.5f, drinks);
        }
        finally
        {
            // The culture is restored in finally so the products added after it use the old
            // culture again.
            CultureInfo.CurrentCulture = culture;
        }
        addProduct("Suppe", 6f, food);

        Assert.Equal(2.5f, new DB().getAllProducts().Single(p => p.Name == "Cola").Price);
        // Given only a group id, getProducts lists just that group's products, so the soup is left
        // out.
        Assert.Equal("Cola", Assert.Single(new DB().getProducts(drinks)).Name);
    }

    [Fact]
    public void RemovedTableIsGone()
    {
        addTable("Fenster", "vorne");
        // removeTable returns true for the only table, and afterwards no table is listed.
        Assert.True(new DB().removeTable(new DB().getTables().Single()));
        Assert.Empty(new DB().getTables());
    }
}
