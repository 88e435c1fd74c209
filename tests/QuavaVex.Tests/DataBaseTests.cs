/*
 * Exercises QuavaVex's DataBase helpers on in-memory DataTables: reading and writing single cells,
 * finding a row by key, and merging ORM objects into a table according to each object's ItemState.
 * It also checks TypeConverter's CLR-to-SqlDbType map. People builds tables whose changes are
 * already accepted, so any edit shows up in RowState. Person is a minimal IOrmConvertable whose
 * ToDataRow can be made to fail on demand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ItemState = QuavaVex.Digest.Enumerators.ItemState;
using QuavaVex.Helpers;
using QuavaVex.Interfaces;
using Xunit;

namespace QuavaVex.Tests
{
    public class DataBaseTests
    {
        /// <summary>
        /// Shortcut for the usual table, whose Id column is int.
        /// </summary>
        private static DataTable People(params object[][] rows) => People(typeof(int), rows);

        private static DataTable People(System.Type id_type, params object[][] rows)
        {
            var table = new DataTable();
            table.Columns.Add("Id", id_type);
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Rev", typeof(int));
            foreach (var row in rows)
                table.Rows.Add(row);
            // AcceptChanges marks every seeded row Unchanged, so later RowState asserts see only
            // what the helpers under test did.
            table.AcceptChanges();
            return table;
        }

        private sealed class Person : IOrmConvertable
        {
            public string Name;
            public int Rev;
            public bool Fails;
            public ItemState State { get; set; }
            public object ObjectID { get; set; }
            public object MergeCondition => null;
            /// <summary>
            /// Only Name is listed, and the merge test expects Rev to keep its table value although
            /// the object carries another.
            /// </summary>
            public List<string> UpdateableFields => new List<string> { "Name" };

            public bool FromDataRow(DataSet dataset, DataTable table, DataRow row, object sender,
                ProgressEventArgs e, out string error) => throw new NotSupportedException();

            /// <summary>
            /// Builds a new, unattached row from the fields and ignores dont_search and dont_add.
            /// With Fails set, it returns false with an error text and leaves row untouched.
            /// </summary>
            public bool ToDataRow(DataTable table, ref DataRow row, out string error, bool dont_search, bool dont_add)
            {
                error = Fails ? "no row" : "";
                if (Fails)
                    return false;
                row = table.NewRow();
                // For a composite key only the first part goes into Id, so { 1, 2 } writes 1 and {
                // -1, 0 } writes -1. Rev always comes from the Rev field.
                row["Id"] = ObjectID is IEnumerable<object> keys ? keys.First() : ObjectID;
                row["Name"] = Name;
                row["Rev"] = Rev;
                return true;
            }
        }

        [Fact]
        public void GetColumnValue_ReadsValueOnlyFromFilledExistingCell()
        {
            var table = People(new object[] { 5, "Ann", DBNull.Value });
            var row = table.Rows[0];

            var name = "unset";
            // A filled cell of a matching type is copied into the ref variable and gives true.
            Assert.True(DataBase.GetColumnValue(row, "Name", ref name));
            Assert.Equal("Ann", name);

            var rev = 7;
            // A DBNull cell and a missing column both give false and leave the variable at its
            // earlier value 7.
            Assert.False(DataBase.GetColumnValue(row, "Rev", ref rev));
            Assert.False(DataBase.GetColumnValue(row, "Missing", ref rev));
            Assert.Equal(7, rev);

            var wrongType = 0L;
            // Id holds an int, so reading it into a long throws InvalidCastException instead of
            // converting.
            Assert.Throws<InvalidCastException>(() => DataBase.GetColumnValue(row, "Id", ref wrongType));
        }

        [Fact]
        public void AddColumnValue_NullClearsCellAndEqualValueIsNotRewritten()
        {
            var table = People(new object[] { 5, "Ann", 1 });
            var row = table.Rows[0];

            // Writing the value already there, or writing to a column that does not exist, leaves
            // the row Unchanged.
            DataBase.AddColumnValue(ref row, "Name", "Ann");
            DataBase.AddColumnValue(ref row, "Missing", "y");
            Assert.Equal(DataRowState.Unchanged, row.RowState);

            // null is stored as DBNull, which clears the cell.
            DataBase.AddColumnValue(ref row, "Rev", null);
            Assert.True(row.IsNull("Rev"));
            DataBase.AddColumnValue(ref row, "Name", "Bob");
            Assert.Equal("Bob", row["Name"]);
        }

        [Fact]
        public void FindRow_FindsLiveRowOrMakesDetachedOne()
        {
            var table = People(new object[] { -1, "unassigned", null }, new object[] { 3, "Cid", null },
                new object[] { 4, "Dan", null });
            // Delete keeps the row in Rows with state Deleted, so FindRow has to skip it.
            table.Rows[2].Delete();

            var found = false;
            // A live row with a matching key is returned as the same object, and found becomes
            // true.
            Assert.Same(table.Rows[1], DataBase.FindRow(table, "Id", 3, ref found));
            Assert.True(found);

            found = false;
            // Id 4 exists only in a deleted row, so a new row carrying that key is made but not
            // added: it stays Detached and the table keeps three rows.
            var created = DataBase.FindRow(table, "Id", 4, ref found);
            Assert.False(found);
            Assert.Equal(DataRowState.Detached, created.RowState);
            Assert.Equal(4, created["Id"]);
            Assert.Equal(3, table.Rows.Count);

            found = false;
            // Key -1 is not matched even though a row with Id -1 exists, and a new detached row
            // comes back instead.
            Assert.Equal(DataRowState.Detached, DataBase.FindRow(table, "Id", -1, ref found).RowState);
            Assert.False(found);
            // With add_new false, a key that has no row gives null instead of a new row.
            Assert.Null(DataBase.FindRow(table, "Id", 9, ref found, add_new: false));
            Assert.False(found);
        }

        [Fact]
        public void MergeObjects_UpdatesDeletesAndAddsRows()
        {
            var table = People(new object[] { 1, "Ann", 1 }, new object[] { 2, "Bob", 1 });
            var objects = new List<Person>
            {
                new Person { ObjectID = 1, Name = "Anna", Rev = 9, State = ItemState.Updated },
                new Person { ObjectID = 2, State = ItemState.Deleted },
                new Person { ObjectID = -1, Name = "New", State = ItemState.New },
                new Person { ObjectID = 7, Name = "Seven", State = ItemState.Normal },
            };

            // True means every object converted, and rows are matched on the Id column.
            Assert.True(DataBase.MergeObjects(objects, ref table, new List<string> { "Id" }));

            Assert.Equal("Anna", table.Rows[0]["Name"]);
            // Rev stays 1 although the updated object carries 9.
            Assert.Equal(1, table.Rows[0]["Rev"]);
            // The Deleted object marks Bob's row Deleted instead of removing it from Rows.
            Assert.Equal(DataRowState.Deleted, table.Rows[1].RowState);
            // Both the New object with Id -1 and the Normal object whose Id 7 has no row end up as
            // Added rows.
            Assert.Equal(new[] { "New", "Seven" },
                table.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added).Select(r => (string) r["Name"]));
        }

        [Fact]
        public void MergeObjects_FindsRowsByGuidKey()
        {
            var id = Guid.NewGuid();
            // The same kind of update with a Guid Id column, so key matching has to compare Guid
            // values.
            var table = People(typeof(Guid), new object[] { id, "Ann", 1 });
            var objects = new List<Person> { new Person { ObjectID = id, Name = "Anna", State = ItemState.Updated } };

            Assert.True(DataBase.MergeObjects(objects, ref table, new List<string> { "Id" }));
            // The update changes the existing row in place, and no second row appears.
            Assert.Equal("Anna", Assert.Single(table.Rows.Cast<DataRow>())["Name"]);
        }

        [Fact]
        public void MergeObjects_CompositeKeysAndFailedRows()
        {
            // The two rows share Id 1 and differ only in Rev, so only the Id plus Rev key tells
            // them apart.
            var table = People(new object[] { 1, "Ann", 1 }, new object[] { 1, "Ann", 2 });
            var objects = new List<Person>
            {
                new Person { ObjectID = new object[] { 1, 2 }, Rev = 2, State = ItemState.Deleted },
                new Person { ObjectID = new List<object> { -1, 0 }, Name = "New" },
                new Person { ObjectID = 5, Fails = true },
            };

            // One object fails in ToDataRow, so the result is false, yet the other objects are
            // still merged.
            Assert.False(DataBase.MergeObjects(objects, ref table, new List<string> { "Id", "Rev" }));
            // Key { 1, 2 } matches only the second row, so the first row stays Unchanged.
            Assert.Equal(DataRowState.Unchanged, table.Rows[0].RowState);
            Assert.Equal(DataRowState.Deleted, table.Rows[1].RowState);
            // The List key { -1, 0 } yields a new row appended after the seeded ones.
            Assert.Equal("New", table.Rows[2]["Name"]);
            // The failing object with Id 5 adds no row, so the table has three rows.
            Assert.Equal(3, table.Rows.Count);
        }

        [Fact]
        public void TypeConverter_MapsClrTypesAndFallsBackToUdt()
        {
            // Unsigned types share their signed type's SqlDbType, while int? and Uri have no
            // direct entry and fall back to Udt.
            var expected = new Dictionary<System.Type, SqlDbType>
            {
                [typeof(long)] = SqlDbType.BigInt, [typeof(ulong)] = SqlDbType.BigInt,
                [typeof(byte[])] = SqlDbType.Binary, [typeof(List<byte>)] = SqlDbType.Binary,
                [typeof(bool)] = SqlDbType.Bit, [typeof(string)] = SqlDbType.VarChar,
                [typeof(char[])] = SqlDbType.VarChar, [typeof(DateTime)] = SqlDbType.DateTime,
                [typeof(decimal)] = SqlDbType.Decimal, [typeof(double)] = SqlDbType.Float,
                [typeof(int)] = SqlDbType.Int, [typeof(uint)] = SqlDbType.Int, [typeof(float)] = SqlDbType.Real,
                [typeof(byte)] = SqlDbType.TinyInt, [typeof(short)] = SqlDbType.SmallInt,
                [typeof(object)] = SqlDbType.Variant, [typeof(TimeSpan)] = SqlDbType.Time,
                [typeof(Guid)] = SqlDbType.UniqueIdentifier,
                [typeof(int?)] = SqlDbType.Udt, [typeof(Uri)] = SqlDbType.Udt,
            };
            // Passing the type's name as the message shows which entry failed.
            foreach (var pair in expected)
                Assert.True(pair.Value == TypeConverter.GetSqlDbTypeEnum(pair.Key), pair.Key.Name);
        }
    }
}
