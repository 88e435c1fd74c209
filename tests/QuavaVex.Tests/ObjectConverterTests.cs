/*
 * Tests ObjectConverter's conversion between typed objects and DataTables, and its parsing of text
 * into a value of the same runtime type as an existing object. ToTable makes one column per
 * property and one row per item; ToCollectionOf reads such a table back into objects. ToSimpleType
 * chooses a parser from the type of the value passed by ref, and the two ToSimpleType tests show
 * that the value is replaced only when the parse succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using QuavaVex.Convert;
using Xunit;

namespace QuavaVex.Tests
{
    public class ObjectConverterTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        /// <summary>
        /// CollectionBase is non-generic and Add takes object, which lets the test put a non-Person
        /// inside.
        /// </summary>
        public class People : CollectionBase
        {
            public void Add(object item) => List.Add(item);
        }

        [Fact]
        public void ToTable_OneColumnPerPropertyAndOneRowPerItem()
        {
            var table = ObjectConverter.ToTable(new List<Person>
            {
                new Person { Name = "Ann", Age = 30 },
                new Person { Name = "Bob", Age = 41 },
            });

            // The table takes its name from the item type, and its columns follow Name then Age.
            Assert.Equal("Person", table.TableName);
            Assert.Equal(new[] { "Name", "Age" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Bob", table.Rows[1]["Name"]);
            Assert.Equal("41", table.Rows[1]["Age"].ToString());
        }

        [Fact]
        public void ToTable_FromCollectionBaseAndFromEmptyList()
        {
            var people = new People { new Person { Name = "Cid", Age = 5 } };
            var table = ObjectConverter.ToTable<Person>(people);
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("Cid", table.Rows[0]["Name"]);

            // An empty list still yields the two columns, because they come from the type and not
            // from any item.
            var empty = ObjectConverter.ToTable(new List<Person>());
            Assert.Equal(2, empty.Columns.Count);
            Assert.Equal(0, empty.Rows.Count);

            people.Add("not a person");
            // Each item is cast to Person, so the string in the collection throws
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => ObjectConverter.ToTable<Person>(people));
        }

        [Fact]
        public void ToCollectionOf_ReadsBackATableMadeByToTable()
        {
            var table = ObjectConverter.ToTable(new List<Person> { new Person { Name = "Ann", Age = 30 }, new Person { Age = 41 } });
            var persons = ObjectConverter.ToCollectionOf<Person>(table);
            // A Name that was never set comes back as null after the round trip.
            Assert.Equal(new[] { "Ann", null }, persons.Select(p => p.Name));
            Assert.Equal(new[] { 30, 41 }, persons.Select(p => p.Age));
        }

        [Fact]
        public void ToSimpleType_ParsesByTheTypeOfValue()
        {
            // The type of the value in value picks the parser, so an int in value makes "42" parse
            // as an int.
            object value = 0;
            Assert.True(ObjectConverter.ToSimpleType("42", ref value));
            Assert.Equal(42, value);

            value = false;
            // Boolean parsing goes beyond "true" and "false": "Yes, please" gives true and "OFF"
            // gives false.
            Assert.True(ObjectConverter.ToSimpleType("Yes, please", ref value));
            Assert.Equal(true, value);
            Assert.True(ObjectConverter.ToSimpleType("OFF", ref value));
            Assert.Equal(false, value);

            value = DateTime.MinValue;
            // The optional format string is used to parse the DateTime, so "05.03.2020" is read as
            // 5 March 2020.
            Assert.True(ObjectConverter.ToSimpleType("05.03.2020", ref value, "dd.MM.yyyy"));
            Assert.Equal(new DateTime(2020, 3, 5), value);

            value = (byte) 0;
            Assert.True(ObjectConverter.ToSimpleType("12", ref value));
            Assert.Equal((byte) 12, value);
            value = (sbyte) 0;
            Assert.True(ObjectConverter.ToSimpleType("-5", ref value));
            Assert.Equal((sbyte) -5, value);
        }

        [Fact]
        public void ToSimpleType_LeavesValueWhenTextDoesNotParse()
        {
            // On failure the method returns false and leaves value as it was.
            object value = 7;
            Assert.False(ObjectConverter.ToSimpleType("seven", ref value));
            Assert.Equal(7, value);

            value = true;
            Assert.False(ObjectConverter.ToSimpleType("maybe", ref value));
            Assert.Equal(true, value);

            value = DateTime.MinValue;
            Assert.False(ObjectConverter.ToSimpleType("2020-03-05", ref value, "dd.MM.yyyy"));
            Assert.Equal(DateTime.MinValue, value);

            value = (byte) 7;
            // 300 is out of byte range, so the parse counts as a failure and 7 is kept.
            Assert.False(ObjectConverter.ToSimpleType("300", ref value));
            Assert.Equal((byte) 7, value);

            value = Guid.Empty;
            Assert.False(ObjectConverter.ToSimpleType("x", ref value));
            Assert.Equal(Guid.Empty, value);
        }
    }
}
