/*
 * Keeps a point-of-sale database in one SQLite file: it creates the schema and seed rows, edits
 * users, tables, groups, products and taxes, and moves each order through three stages. An orders
 * row is pending until order() copies its id into ordered, and it stays unpaid until pay() copies
 * the id into paid. The order views, open-table sums and sales reports differ mainly in which of
 * those id sets they test. All methods share one connection, one command and one reader, so each
 * call overwrites CommandText and closes the reader before the next statement runs. Every total
 * joins orders to products and uses the product's current price.
 */
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Data.SQLite;

using GALLEDEX.Kasse.Models;

namespace GALLEDEX.Kasse
{
    /// <summary>
    /// Provides all database functions.
    /// </summary>
    class DB
    {
        /// <summary>
        /// A relative file name, so it is resolved against the process's working directory when the
        /// connection opens.
        /// </summary>
        private const string db = "GALLEDEX-Kasse.sqlite"; //database filename

        private SQLiteConnection dbConnection; //database connection
        /// <summary>
        /// The single command reused by every method. CommandText is replaced for each statement,
        /// but Parameters keeps growing until a method calls Parameters.Clear(), so values added by
        /// one call can still be attached during the next.
        /// </summary>
        private SQLiteCommand dbCommand; //database command
        /// <summary>
        /// Holds whichever reader was opened last. Each method closes it before issuing another
        /// statement on the shared command, and CloseConnection disposes it if one was ever
        /// assigned.
        /// </summary>
        private SQLiteDataReader dbReader; //database reader

        /// <summary>
        /// Standard constructor to open database connection
        /// </summary>
        public DB()
            : this(false)
        {
        }

        /// <summary>
        /// Constructor to open database connection and optionally initialize database if does not exist
        /// </summary>
        /// <param name="initialize"></param>
        public DB(bool initialize)
        {
            //open database connection
            this.OpenConnection();

            //initialize database
            if (initialize)
                this.Initialize();
        }

        /// <summary>
        /// Exposes the shared command, so outside code that changes CommandText or Parameters
        /// affects the next call made through this class.
        /// </summary>
        public SQLiteCommand DbCommand
        {
            get { return this.dbCommand; }
        }

        /// <summary>
        /// Gives outside access to the shared reader. Several methods here also assign through this
        /// setter, which writes the same field that the other methods use directly.
        /// </summary>
        public SQLiteDataReader DbReader
        {
            get { return this.dbReader; }
            set { this.dbReader = value; }
        }

        /// <summary>
        /// Connect to database and create command
        /// </summary>
        private void OpenConnection()
        {
            this.dbConnection = new SQLiteConnection();
            this.dbConnection.ConnectionString = "Data Source=" + db;
            // Opened eagerly from the constructor, so a failure to open the file surfaces as an
            // exception from new DB() rather than on a later query.
            this.dbConnection.Open();
            // The only command created for this object. It stays bound to this connection for the
            // object's lifetime.
            this.dbCommand = new SQLiteCommand(dbConnection);
        }

        /// <summary>
        /// Close database connection
        /// </summary>
        public void CloseConnection()
        {
            // Guards only on the connection, because OpenConnection creates the connection and the
            // command together. After this call the object cannot run further queries.
            if (this.dbConnection != null)
            {
                // Disposal runs innermost first: the reader, then the command that produced it,
                // then the connection both depend on.
                if (this.dbReader != null)
                    this.dbReader.Dispose();
                this.dbCommand.Dispose();
                this.dbConnection.Close();
                this.dbConnection.Dispose();
            }
        }

        /// <summary>
        /// Initialize database if does not exist
        /// </summary>
        private void Initialize()
        {
            //table users
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS users (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                name TEXT NOT NULL, password TEXT,
	                role INTEGER NOT NULL
                );";

            // Every CREATE uses IF NOT EXISTS, so running Initialize against an existing file
            // leaves its tables and data untouched. The statements run one by one with no
            // transaction, so a failure midway keeps the tables already created.
            dbCommand.ExecuteNonQuery();

            //table tables
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS tables (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                name TEXT NOT NULL,
	                number INTEGER NOT NULL,
	                note TEXT NOT NULL,
	                active BOOLEAN DEFAULT 1
                );";

            // The active columns default to 1. No query in this class filters on them or passes
            // them into a model.
            dbCommand.ExecuteNonQuery();

            //table groups
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS groups (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                name TEXT NOT NULL,
	                number INTEGER NOT NULL,
	                active BOOLEAN DEFAULT 1
                );";

            dbCommand.ExecuteNonQuery();

            //table products
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS products (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                name TEXT NOT NULL,
	                number INTEGER NOT NULL,
	                price REAL NOT NULL,
	                groupId INTEGER NOT NULL,
	                taxId INTEGER NOT NULL,
	                active BOOLEAN DEFAULT 1
                );";

            // price is the only place an amount is stored. Orders keep only a productId, so every
            // total computed later uses whatever price the product has when the query runs.
            dbCommand.ExecuteNonQuery();

            //table orders
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS orders (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                tableId INTEGER NOT NULL,
	                productId INTEGER NOT NULL,
                    userId INTEGER NOT NULL,
	                timestamp DATETIME NOT NULL
                );";

            // This is the pending stage: an order with no ordered row can still be removed through
            // removeOrder. Timestamps come from SQLite's datetime('now'), which is UTC text in
            // YYYY-MM-DD HH:MM:SS form, so comparing the strings orders them by time.
            dbCommand.ExecuteNonQuery();

            //table ordered
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS ordered (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                orderId INTEGER NOT NULL,
	                timestamp DATETIME NOT NULL
                );";

            // ordered and paid hold only an order id and a time. An id's presence in these tables
            // is what marks an order as sent or as settled.
            dbCommand.ExecuteNonQuery();

            //table paid
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS paid (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                orderID INTEGER NOT NULL,
	                timestamp DATETIME NOT NULL
                );";

            // Declared as orderID while other queries write orderId. SQLite matches column names
            // case-insensitively, so both spellings name the same column.
            dbCommand.ExecuteNonQuery();

            //table taxes
            dbCommand.CommandText = @"CREATE TABLE IF NOT EXISTS taxes (
	                id INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
	                note TEXT NOT NULL,
	                tax INTEGER NOT NULL
                );";

            // The rate is a whole number and is read back with GetInt32.
            dbCommand.ExecuteNonQuery();

            //tax 19 %
            dbCommand.CommandText = @"SELECT id FROM taxes WHERE id = 1";
            // Seeds a tax row only when id 1 is missing. On an empty taxes table, AUTOINCREMENT
            // gives the inserted row id 1, with the same rate that getTax falls back to.
            this.DbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                // Closed before the INSERT so that the shared command is free to run another
                // statement.
                this.dbReader.Close();
                dbCommand.CommandText = @"INSERT INTO taxes (note, tax) VALUES ('19 %', 19)";
                dbCommand.ExecuteNonQuery();
            }
            this.dbReader.Close();

            //adding default admin if no user exists
            dbCommand.CommandText = @"SELECT * FROM users";
            this.DbReader = dbCommand.ExecuteReader();
            // Counts rows by reading them all. The indexer returns DBNull rather than null for a
            // NULL column, so every row read is counted. Any row in users therefore prevents the
            // default account from being created.
            int rows = 0;
            while (this.dbReader.Read())
            {
                if(this.dbReader[0] != null)
                {
                    rows++;
                }
            }
            this.dbReader.Close();
            if (rows == 0)
            {
                // Seeds one account with role value 2 only when the table is empty. The table name
                // is written in upper case, which SQLite treats the same as users.
                dbCommand.CommandText = @"INSERT INTO USERS (id, name, password, role) VALUES (NULL, 'admin', 'admin', 2)";
                dbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns false without writing when a user with exactly the same name exists. SQLite's =
        /// on text is case-sensitive, so "Ab" and "ab" can both exist. Otherwise it inserts and
        /// returns true; the new id comes from AUTOINCREMENT and is not copied back into newUser.
        /// </summary>
        public bool addUser(User newUser)
        {
            // Cleared first because the shared command may still carry parameters from an earlier
            // call.
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT name FROM users WHERE name = @name";
            dbCommand.Parameters.AddWithValue("@name", newUser.UserName);
            this.dbReader = dbCommand.ExecuteReader();
            if (this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();
            // Cleared again and @name re-added, so the INSERT binds one fresh set of three
            // parameters.
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "INSERT INTO users (name, password, role) VALUES (@name, @password, @role)";
            dbCommand.Parameters.AddWithValue("@name", newUser.UserName);
            dbCommand.Parameters.AddWithValue("@password", newUser.Password);
            dbCommand.Parameters.AddWithValue("@role", newUser.Role);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public List<User> getUsers()
        {
            List<User> users = new List<User>();
            dbCommand.CommandText = "SELECT id, name, password, role FROM users";
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                // Column 0 is id, 3 is role, 1 is name and 2 is password, matching the User
                // constructor's argument order. A row whose password is NULL makes GetString
                // throw, since that column allows NULL.
                users.Add(new User(this.dbReader.GetInt32(0), this.dbReader.GetInt32(3), this.dbReader.GetString(1), this.dbReader.GetString(2)));
            }
            this.dbReader.Close();
            return users;
        }

        /// <summary>
        /// Works in three steps: reject when another id already uses the new name, reject when the
        /// id itself does not exist, then write name, password and role. Both rejections return
        /// false before anything is written.
        /// </summary>
        public bool updateUser(User editUser)
        {
            dbCommand.Parameters.Clear();
            // The id <> @id clause lets a user keep their own name. For example, saving user 3
            // with its current name finds no other row and passes.
            dbCommand.CommandText = "SELECT name FROM users WHERE name = @name AND id <> @id";
            dbCommand.Parameters.AddWithValue("@name", editUser.UserName);
            dbCommand.Parameters.AddWithValue("@id", editUser.UserId);
            this.dbReader = dbCommand.ExecuteReader();
            if (this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            // The @name and @id parameters from the name check are still attached here. This
            // statement takes the id from the concatenated text instead.
            dbCommand.CommandText = "SELECT id FROM users WHERE id = " + editUser.UserId;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            dbCommand.Parameters.Clear();
            // Role and id are written into the SQL text as integers, while name and password go
            // through parameters.
            dbCommand.CommandText = "UPDATE users SET name=@name, password=@password, role=" + editUser.Role + " WHERE id =" + editUser.UserId;
            dbCommand.Parameters.AddWithValue("@name", editUser.UserName);
            dbCommand.Parameters.AddWithValue("@password", editUser.Password);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Returns false when no row has the id; otherwise it deletes the row and returns true.
        /// Orders that carry this user id are not touched. Deleting every user lets the next
        /// Initialize call seed the default account again.
        /// </summary>
        public bool removeUser(User removeUser)
        {
            //check if a user with the given ID exists
            dbCommand.CommandText = "SELECT id FROM users WHERE id = " + removeUser.UserId;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            dbCommand.CommandText = "DELETE FROM users WHERE id=" + removeUser.UserId;
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Always returns true, because a failing INSERT throws instead. The number is concatenated
        /// into the SQL, while name and Description go through parameters; Description fills the
        /// note column.
        /// </summary>
        public bool addTable(Table newTable)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "INSERT INTO tables (name, number, note) VALUES (@name, " + newTable.Number + ", @note)";
            dbCommand.Parameters.AddWithValue("@name", newTable.Name);
            dbCommand.Parameters.AddWithValue("@note", newTable.Description);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Matches the search text anywhere in name, note or the number read as text. An empty
        /// string matches every row, and "1" matches numbers 1, 10 and 21. Percent and underscore
        /// characters in the search act as LIKE wildcards, and SQLite's LIKE ignores case only for
        /// ASCII letters. Columns come back as id, number, name, note to fit the Table constructor.
        /// </summary>
        public List<Table> getTables(string search)
        {
            List<Table> tables = new List<Table>();
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "SELECT id, number, name, note FROM tables WHERE name LIKE '%' || @search || '%' OR note LIKE '%' || @search || '%' OR CAST(number AS TEXT) LIKE '%' || @search || '%'";
            dbCommand.Parameters.AddWithValue("@search", search);
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                tables.Add(new Table(this.dbReader.GetInt32(0), this.dbReader.GetInt32(1), this.dbReader.GetString(2), this.dbReader.GetString(3)));
            }
            this.dbReader.Close();
            return tables;
        }

        public List<Table> getTables()
        {
            // An empty search turns each pattern into '%%', which matches every non-NULL value.
            // Since name, note and number are NOT NULL, all tables are returned.
            return getTables("");
        }

        /// <summary>
        /// Returns false when the id does not exist. Otherwise it overwrites name, number and note
        /// and returns true.
        /// </summary>
        public bool updateTable(Table editTable)
        {
            dbCommand.CommandText = "SELECT id FROM tables WHERE id = " + editTable.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "UPDATE tables SET name=@name, number=" + editTable.Number + ", note=@note WHERE id =" + editTable.Id;
            dbCommand.Parameters.AddWithValue("@name", editTable.Name);
            dbCommand.Parameters.AddWithValue("@note", editTable.Description);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Deletes without looking at orders. Orders for the removed id then drop out of
        /// getOpenTables, whose join to tables finds no row, while getOrders, getOrdered and pay
        /// still find them by tableId.
        /// </summary>
        public bool removeTable(Table removeTable)
        {
            //check if a table with the given ID exists
            dbCommand.CommandText = "SELECT id FROM tables WHERE id = " + removeTable.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            dbCommand.CommandText = "DELETE FROM tables WHERE id=" + removeTable.Id;
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public List<OpenTable> getOpenTables()
        {
            List<OpenTable> openTables = new List<OpenTable>();
            // Sums the current price of every order that is not yet in paid, grouped by table.
            // Pending and sent orders both count, and a table leaves the list once all its orders
            // are paid. Orders whose product row is gone add nothing, because the inner join drops
            // them.
            dbCommand.CommandText = @"SELECT
                    tables.*,
                    tableSumWithNames.sum
                FROM (
                    SELECT
                        tableId,
                        SUM(price) AS sum
                    FROM (
                        SELECT
                            orders.tableId,
                            orders.id AS orderId,
                            orders.productId
                        FROM orders
                    )
                    AS tableSum
                    JOIN products
                    ON tableSum.productId = products.id
                    WHERE tableSum.orderId NOT IN (SELECT orderId FROM paid)
                    GROUP BY tableId
                )
                AS tableSumWithNames
                JOIN tables
                ON tableSumWithNames.tableId = tables.id;";
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                // tables.* yields id, name, number, note and active, with the sum at index 5. The
                // Table constructor takes id, number, name, note, hence the order 0, 2, 1, 3. For
                // example, the row (4, 'T', 7, 'x', 1, 12.5) becomes table id 4, number 7, with an
                // open sum of 12.5 read as a float.
                openTables.Add(new OpenTable(new Table(this.dbReader.GetInt32(0), this.dbReader.GetInt32(2),  this.dbReader.GetString(1), this.dbReader.GetString(3)), this.dbReader.GetFloat(5)));
            }
            this.dbReader.Close();
            return openTables;
        }

        public List<float> getSalesReportToday()
        {
            List<float> sales = new List<float>();
            // Sums the price of every paid order whose paid timestamp is at or after today's start
            // in UTC. SUM without GROUP BY always yields exactly one row, which is NULL when
            // nothing matched, and the outer WHERE sum NOT NULL drops that row. The list therefore
            // holds one total or is empty when there were no sales.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp >= DATETIME('now', 'start of day')) JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                sales.Add(this.DbReader.GetFloat(0));
            }
            this.dbReader.Close();
            return sales;
        }

        public List<float> getSalesReportYesterday()
        {
            List<float> sales = new List<float>();
            // BETWEEN includes both bounds, so the range runs from yesterday 00:00:00 through
            // today 00:00:00 UTC. A payment stamped exactly at midnight counts in both yesterday's
            // and today's report.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp BETWEEN DATETIME('now', '-1 days', 'start of day') AND DATETIME('now', 'start of day')) JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                sales.Add(this.DbReader.GetFloat(0));
            }
            this.dbReader.Close();
            return sales;
        }

        public List<float> getSalesReportThisWeek()
        {
            List<float> sales = new List<float>();
            // 'weekday 0' moves forward to the coming Sunday, or stays put when today is Sunday.
            // Minus 6 days then lands on that week's Monday, and plus 1 day on the following
            // Monday. On a Wednesday, for example, the range runs from the Monday two days earlier
            // at 00:00 through the next Monday at 00:00, both inclusive.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp BETWEEN DATETIME('now', 'weekday 0', '-6 days', 'start of day') AND DATETIME('now', 'weekday 0', '+1 days', 'start of day')) JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                sales.Add(this.DbReader.GetFloat(0));
            }
            this.dbReader.Close();
            return sales;
        }

        public List<float> getSalesReportThisMonth()
        {
            List<float> sales = new List<float>();
            // The range runs from day 1 of this month at 00:00 through day 1 of next month at
            // 00:00, inclusive. 'start of month' is applied before '+1 months', so the step always
            // starts from day 1; day 31 plus one month could otherwise normalize past the end of
            // the next month.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp BETWEEN DATETIME('now', 'start of month') AND DATETIME('now', 'start of month', '+1 months'))JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                sales.Add(this.DbReader.GetFloat(0));
            }
            this.dbReader.Close();
            return sales;
        }

        public List<float> getSalesReportLastMonth()
        {
            List<float> sales = new List<float>();
            // The range runs from the start of the previous month up to the start of this one. The
            // shared boundary instant is inclusive here and in getSalesReportThisMonth.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp BETWEEN DATETIME('now', 'start of month', '-1 months') AND DATETIME('now', 'start of month'))JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                sales.Add(this.DbReader.GetFloat(0));
            }
            this.dbReader.Close();
            return sales;
        }

        public List<float> getSalesReportThisYear()
        {
            List<float> sales = new List<float>();
            // The range runs from 1 January 00:00 of this year through 1 January 00:00 of next
            // year, inclusive, using the same single-row SUM and NULL filter as the other reports.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp BETWEEN DATETIME('now', 'start of year') AND DATETIME('now', 'start of year', '+1 year')) JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                if (this.DbReader != null)
                {
                    sales.Add(this.DbReader.GetFloat(0));
                }
            }
            this.dbReader.Close();
            return sales;
        }

        public List<float> getSalesReportLastYear()
        {
            List<float> sales = new List<float>();
            // Covers the previous calendar year up to and including this year's first instant.
            dbCommand.CommandText = "SELECT sum FROM (SELECT SUM(products.price) AS sum FROM (SELECT orderId, productId FROM paid JOIN orders ON orders.id = orderId WHERE paid.timestamp BETWEEN DATETIME('now', 'start of year', '-1 year') AND DATETIME('now', 'start of year'))JOIN products ON products.id = productId) WHERE sum NOT NULL;";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                sales.Add(this.DbReader.GetFloat(0));
            }
            this.dbReader.Close();
            return sales;
        }

        /// <summary>
        /// The number is concatenated and the name is a parameter. It always returns true, because
        /// a failing INSERT throws instead.
        /// </summary>
        public bool addGroup(Group newGroup)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "INSERT INTO groups (name, number) VALUES (@name, " + newGroup.Number + ")";
            dbCommand.Parameters.AddWithValue("@name", newGroup.Name);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public Group getGroup(int groupId)
        {
            // When no row has the id, this placeholder with id 0 and number 0 is returned, so
            // callers can detect "not found" by id 0. Because id is the primary key, at most one
            // row replaces it.
            Group group = new Group(0, 0, "nicht gefunden");
            dbCommand.CommandText = "SELECT id, number, name FROM groups WHERE id = " + groupId;
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                group = new Group(this.dbReader.GetInt32(0), this.dbReader.GetInt32(1), this.dbReader.GetString(2));
            }
            this.dbReader.Close();
            return group;
        }

        public List<Group> getGroups(string search)
        {
            List<Group> groups = new List<Group>();
            dbCommand.Parameters.Clear();
            // Uses the same substring rule as getTables, over name and number only. For example,
            // "2" matches numbers 2, 12 and 20.
            dbCommand.CommandText = "SELECT id, number, name FROM groups WHERE name LIKE '%' || @search || '%' OR CAST(number AS TEXT) LIKE '%' || @search || '%'";
            dbCommand.Parameters.AddWithValue("@search", search);
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                groups.Add(new Group(this.dbReader.GetInt32(0), this.dbReader.GetInt32(1), this.dbReader.GetString(2)));
            }
            this.dbReader.Close();
            return groups;
        }

        public List<Group> getGroups()
        {
            return getGroups("");
        }

        /// <summary>
        /// Returns false when the id does not exist. Otherwise it overwrites name and number and
        /// returns true.
        /// </summary>
        public bool updateGroup(Group editGroup)
        {
            dbCommand.CommandText = "SELECT id FROM groups WHERE id = " + editGroup.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "UPDATE groups SET name=@name, number=" + editGroup.Number + " WHERE id =" + editGroup.Id;
            dbCommand.Parameters.AddWithValue("@name", editGroup.Name);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public bool removeGroup(Group removeGroup)
        {
            //check if a group with the given ID exists
            dbCommand.CommandText = "SELECT id FROM groups WHERE id=" + removeGroup.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            // Refuses to delete a group that still has products. getProducts with an empty search
            // lists every product of the group, and any result returns false before the DELETE.
            if(getProducts(removeGroup.Id).Count != 0)
            {
                return false;
            }

            dbCommand.CommandText = "DELETE FROM groups WHERE id=" + removeGroup.Id;
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public bool addProduct(Product newProduct)
        {
            dbCommand.Parameters.Clear();
            // The price is written with the invariant culture, so the decimal separator is always
            // a dot: 2.5 becomes "2.5", whereas a comma culture would give "2,5" and add an extra
            // value to the VALUES list. groupId and taxId are not checked for existence.
            dbCommand.CommandText = "INSERT INTO products (name, number, price, groupId, taxId) VALUES (@name, " + newProduct.Number + ", " + newProduct.Price.ToString(CultureInfo.InvariantCulture.NumberFormat) + ", " + newProduct.GroupId + ", " + newProduct.TaxId + ")";
            dbCommand.Parameters.AddWithValue("@name", newProduct.Name);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public List<Product> getProducts(int groupId, string search)
        {
            List<Product> products = new List<Product>();
            dbCommand.Parameters.Clear();
            // groupId is an exact filter and the search is a substring match on name or number.
            // The parentheses keep the OR inside the group filter. Columns map in order to
            // Product(id, number, name, price, groupId, taxId).
            dbCommand.CommandText = "SELECT id, number, name, price, groupId, taxId FROM products WHERE groupId = " + groupId + " AND (name LIKE '%' || @search || '%' OR CAST(number AS TEXT) LIKE '%' || @search || '%')";
            dbCommand.Parameters.AddWithValue("@search", search);
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                products.Add(new Product(this.dbReader.GetInt32(0), this.dbReader.GetInt32(1), this.dbReader.GetString(2),
                    this.dbReader.GetFloat(3), this.dbReader.GetInt32(4), this.dbReader.GetInt32(5)));
            }
            this.dbReader.Close();
            return products;
        }

        public List<Product> getProducts(int groupId)
        {
            // An empty search lists every product of the group, which removeGroup relies on.
            return getProducts(groupId, "");
        }

        /// <summary>
        /// Lists every product, with no group filter and no parameters.
        /// </summary>
        public List<Product> getAllProducts()
        {
            List<Product> products = new List<Product>();
            dbCommand.CommandText = "SELECT id, number, name, price, groupId, taxId FROM products";
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                products.Add(new Product(this.dbReader.GetInt32(0), this.dbReader.GetInt32(1), this.dbReader.GetString(2),
                    this.dbReader.GetFloat(3), this.dbReader.GetInt32(4), this.dbReader.GetInt32(5)));
            }
            this.dbReader.Close();
            return products;
        }

        /// <summary>
        /// Returns false when the id does not exist. Otherwise it rewrites all columns, with the
        /// price formatted the same way as in addProduct.
        /// </summary>
        public bool updateProduct(Product editProduct)
        {
            dbCommand.CommandText = "SELECT id FROM products WHERE id = " + editProduct.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "UPDATE products SET name=@name, number=" + editProduct.Number + ", price=" + editProduct.Price.ToString(CultureInfo.InvariantCulture.NumberFormat) + ", groupId=" + editProduct.GroupId + ", taxId=" + editProduct.TaxId + " WHERE id =" + editProduct.Id;
            dbCommand.Parameters.AddWithValue("@name", editProduct.Name);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Deletes without looking at orders. Orders for the removed product then drop out of every
        /// total and order list here, because those queries inner-join products.
        /// </summary>
        public bool removeProduct(Product removeProduct)
        {
            //check if a product with the given ID exists
            dbCommand.CommandText = "SELECT id FROM products WHERE id = " + removeProduct.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            dbCommand.CommandText = "DELETE FROM products WHERE id=" + removeProduct.Id;
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// The rate is concatenated and the note is a parameter. It always returns true.
        /// </summary>
        public bool addTax(Tax newTax)
        {
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "INSERT INTO taxes (note, tax) VALUES (@note, " + newTax.Taxset + ")";
            dbCommand.Parameters.AddWithValue("@note", newTax.Name);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public Tax getTax(int taxId)
        {
            // Falls back to id 0 with rate 19 when the id is missing, for example for a product
            // whose tax was removed, so a caller still receives a rate.
            Tax tax = new Tax(0, "", 19);
            dbCommand.CommandText = "SELECT id, note, tax FROM taxes WHERE id = " + taxId;
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                tax = new Tax(this.dbReader.GetInt32(0), this.dbReader.GetString(1), this.dbReader.GetInt32(2));
            }
            this.dbReader.Close();
            return tax;
        }

        /// <summary>
        /// Returns every tax row in table order, mapped as id, note, rate.
        /// </summary>
        public List<Tax> getTaxes()
        {
            List<Tax> taxes = new List<Tax>();
            dbCommand.CommandText = "SELECT id, note, tax FROM taxes";
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                taxes.Add(new Tax(this.dbReader.GetInt32(0), this.dbReader.GetString(1), this.dbReader.GetInt32(2)));
            }
            this.dbReader.Close();
            return taxes;
        }

        /// <summary>
        /// Returns false when the id does not exist. Otherwise it overwrites note and rate.
        /// </summary>
        public bool updateTax(Tax editTax)
        {
            dbCommand.CommandText = "SELECT id FROM taxes WHERE id = " + editTax.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = "UPDATE taxes SET note=@note, tax=" + editTax.Taxset + " WHERE id =" + editTax.Id;
            dbCommand.Parameters.AddWithValue("@note", editTax.Name);
            dbCommand.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Does not check whether products still use this id. getTax returns its fallback for them
        /// afterwards.
        /// </summary>
        public bool removeTax(Tax removeTax)
        {
            //check if a tax with the given ID exists
            dbCommand.CommandText = "SELECT id FROM taxes WHERE id=" + removeTax.Id;
            this.dbReader = dbCommand.ExecuteReader();
            if (!this.dbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();
            dbCommand.CommandText = "DELETE FROM taxes WHERE id=" + removeTax.Id;
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public void addOrder(int productId, int tableId, int userId)
        {
            // Each call creates one pending row, so ordering three of one product takes three
            // calls and leaves three rows. It does not check that the product, table or user
            // exists.
            dbCommand.CommandText = "INSERT INTO orders (tableId, productId, userId, timestamp) VALUES (" + tableId + ", " + productId + ", " + userId + ", datetime('now'))";
            dbCommand.ExecuteNonQuery();
        }

        public List<OrderItem> getOrders(int tableId)
        {
            List<OrderItem> ordered = new List<OrderItem>();
            // Lists the pending items for a table: orders with no ordered row, joined to products
            // and grouped by product id. SELECT * yields the seven product columns at indices 0 to
            // 6, then quantity at 7 and sum at 8. For example, two pending orders for a product
            // priced 3.5 give quantity 2 and sum 7.
            dbCommand.CommandText = @"SELECT
                    *,
                    COUNT(id) AS quantity,
                    SUM(price) AS sum
                FROM (
                    SELECT
                        products.id,
                        products.name,
                        products.number,
                        products.price,
                        products.groupId,
                        products.taxId,
                        products.active
                    FROM orders
                    JOIN products
                    ON products.id = orders.productID
                    WHERE
                        orders.tableID = " + tableId + @"
                    AND orders.id NOT IN (SELECT orderID FROM ordered)
                )
                GROUP BY id;";

            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                // The Product is built from id (0), number (2), name (1) and price (3). The
                // groupId, taxId and active columns are selected but not passed.
                Product p = new Product(this.dbReader.GetInt32(0), this.dbReader.GetInt32(2), this.dbReader.GetString(1), this.dbReader.GetFloat(3));
                ordered.Add(new OrderItem(p, this.dbReader.GetInt32(7), this.dbReader.GetFloat(8)));
            }
            this.dbReader.Close();

            return ordered;
        }

        public bool removeOrder(int productId, int tableId, int userId)
        {
            // Looks for the newest pending order that matches product, table and user. A pending
            // order placed by a different user is not found, and the method returns false. When
            // two rows share the same second, SQLite may pick either.
            dbCommand.CommandText = "SELECT id FROM (SELECT * FROM orders WHERE productId = " + productId + " AND tableId = " + tableId + " AND userId = " + userId + " AND id NOT IN (SELECT orderId FROM ordered)) ORDER BY timestamp DESC LIMIT 1";
            this.DbReader = dbCommand.ExecuteReader();

            if (!this.DbReader.HasRows)
            {
                this.dbReader.Close();
                return false;
            }
            this.dbReader.Close();

            // The DELETE repeats the same subquery rather than using the id read above, and LIMIT
            // 1 removes only one row. Undoing one of three identical orders therefore leaves two.
            dbCommand.CommandText = "DELETE FROM orders WHERE id = (SELECT id FROM (SELECT * FROM orders WHERE productId = " + productId + " AND tableId = " + tableId + " AND userId = " + userId + " AND id NOT IN (SELECT orderId FROM ordered)) ORDER BY timestamp DESC LIMIT 1)";
            dbCommand.ExecuteNonQuery();
            return true;
        }

        public void order(int tableId)
        {
            List<int> orders = new List<int>();
            // Collects the ids of all pending orders for the table, and closes the reader, before
            // any INSERT, because the loop below reuses the same command. Orders whose product no
            // longer exists are left pending, since the join to products drops them.
            dbCommand.CommandText = @"SELECT
                    orders.id
                FROM orders
                JOIN products
                ON products.id = orders.productID
                WHERE orders.tableID = " + tableId + @"
                    AND orders.id NOT IN (SELECT orderID FROM ordered);";
            this.DbReader = dbCommand.ExecuteReader();
            while (this.DbReader.Read())
            {
                orders.Add(this.DbReader.GetInt32(0));
            }
            this.DbReader.Close();

            foreach (int id in orders)
            {
                // Runs one INSERT per id with no transaction. Each row's time is taken when its
                // own statement executes.
                dbCommand.CommandText = "INSERT INTO ordered (orderId, timestamp) VALUES (" + id + ", DATETIME('now'))";
                dbCommand.ExecuteNonQuery();
            }
        }

        public List<OrderItem> getOrdered(int tableId)
        {
            List<OrderItem> ordered = new List<OrderItem>();
            // Lists the items that were sent but not yet paid for the table, grouped per product.
            // The columns match getOrders, so quantity is at index 7 and the sum at index 8.
            dbCommand.CommandText = @"SELECT
                    products.id,
                    products.name,
                    products.number,
                    products.price,
                    products.groupId,
                    products.taxId,
                    products.active,
                    COUNT(*) as quantity,
                    SUM(products.price)
                FROM (
                    SELECT
                        orders.id,
                        orders.productId
                    FROM orders
                    JOIN ordered
                    ON ordered.orderId = orders.id
                    WHERE orders.tableID = " + tableId + @"
                ) AS tableOrdered
                JOIN products
                ON products.id = tableOrdered.productID
                WHERE tableOrdered.id NOT IN (SELECT orderID FROM paid)
                GROUP BY products.id;";

            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                Product p = new Product(this.dbReader.GetInt32(0), this.dbReader.GetInt32(2), this.dbReader.GetString(1), this.dbReader.GetFloat(3));
                ordered.Add(new OrderItem(p, this.dbReader.GetInt32(7), this.dbReader.GetFloat(8)));
            }
            this.dbReader.Close();

            return ordered;
        }

        public void removeOrdered(int tableId)
        {
            // Deletes the ordered rows of this table's unpaid orders, which returns those orders
            // to the pending stage, where getOrders shows them and removeOrder can delete them.
            // Orders already paid keep their ordered rows.
            dbCommand.CommandText = @"DELETE FROM ordered WHERE orderId IN (SELECT orderId FROM ordered JOIN orders ON orderId = orders.id WHERE orders.tableID = " + tableId + " AND orders.id NOT IN (SELECT orderID FROM paid));";
            dbCommand.ExecuteNonQuery();
        }

        public List<OrderItem> pay(int tableId)
        {
            List<OrderItem> orders = new List<OrderItem>();
            // Reads the bill with the same query as getOrdered before anything is marked, so the
            // returned lines are the ones being settled. A second call finds nothing and returns
            // an empty list.
            dbCommand.CommandText = @"SELECT
                    products.id,
                    products.name,
                    products.number,
                    products.price,
                    products.groupId,
                    products.taxId,
                    products.active,
                    COUNT(*) as quantity,
                    SUM(products.price)
                FROM (
                    SELECT
                        orders.id,
                        orders.productId
                    FROM orders
                    JOIN ordered
                    ON ordered.orderId = orders.id
                    WHERE orders.tableID = " + tableId + @"
                ) AS tableOrdered
                JOIN products
                ON products.id = tableOrdered.productID
                WHERE tableOrdered.id NOT IN (SELECT orderID FROM paid)
                GROUP BY products.id;";
            this.dbReader = dbCommand.ExecuteReader();
            while (this.dbReader.Read())
            {
                Product p = new Product(this.dbReader.GetInt32(0), this.dbReader.GetInt32(2), this.dbReader.GetString(1), this.dbReader.GetFloat(3));
                orders.Add(new OrderItem(p, this.dbReader.GetInt32(7), this.dbReader.GetFloat(8)));
            }
            this.dbReader.Close();

            // Marks every sent, unpaid order of the table as paid in one INSERT…SELECT, using the
            // same condition as the query above. Orders that are still pending are left out and
            // keep the table listed by getOpenTables.
            this.dbCommand.CommandText = @"INSERT INTO paid (
                    orderId,
                    timestamp
                )
                SELECT
                    orders.id AS orderId,
                    DATETIME('now') AS timestamp
                FROM orders
                JOIN ordered
                ON ordered.orderId = orders.id
                WHERE orders.tableID = " + tableId + @"
                AND ordered.orderId NOT IN (SELECT orderID FROM paid);";
            dbCommand.ExecuteNonQuery();

            return orders;
        }
    }
}
