/*
 * Tests a property bag that keeps values under string keys and exposes them through an indexer,
 * dynamic member access and component-model property descriptors. Consume flattens an object's
 * properties into "TypeName.Property" keys, and Extract and ExtractAll rebuild objects from those
 * keys. Dynamic sets and Remove raise PropertyChanged with an empty name, while SetValue raises
 * nothing. GetProperties builds one descriptor per key and carries over attributes read from
 * consumed properties. A last check covers the text that ErrorList prints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.CSharp.RuntimeBinder;
using Xunit;

namespace QuavaVex.Tests
{
    public class DynamicObjectTests
    {
        /// <summary>
        /// The Description on X lets the descriptor test check that attributes of a consumed
        /// property travel with its stored value.
        /// </summary>
        public class Spot
        {
            [Description("abscissa")] public int X { get; set; }
            public int Y { get; set; }
        }

        public class Tag
        {
            public string Text { get; set; }
        }

        [Fact]
        public void Consume_KeysByTypeAndExtractRebuildsObjects()
        {
            var bag = new DynamicObject();
            bag.Consume(new Spot { X = 1, Y = 2 });
            bag.Consume(new Tag { Text = "t" });

            // Consumed values are read back by "type name, dot, property name", so Spot.Y comes
            // back as the boxed int 2.
            Assert.Equal(2, bag["Spot.Y"]);
            Assert.True(bag.HasProperty("Tag.Text"));
            var spot = bag.Extract<Spot>();
            Assert.Equal((1, 2), (spot.X, spot.Y));
            Assert.Equal("t", ((Tag) bag.Extract(typeof(Tag))).Text);
            // A type that was never consumed has no keys, so Extract(Type) gives null rather than
            // an empty object.
            Assert.Null(bag.Extract(typeof(Uri)));

            // ExtractAll gives one rebuilt object per consumed type, in the order consumed: Spot
            // at index 0, Tag at index 1.
            var all = bag.ExtractAll();
            Assert.Equal(2, all.Count);
            Assert.Equal(1, ((Spot) all[0]).X);
            Assert.Equal("t", ((Tag) all[1]).Text);
        }

        [Fact]
        public void Consume_SameTypeTwice_LaterValuesWinAndExtractByTypeGivesNull()
        {
            var bag = new DynamicObject();
            bag.Consume(new Spot { X = 1 });
            bag.Consume(new Spot { X = 3 });

            // After two consumptions of one type, the type-based Extract gives null, the generic
            // Extract gives the later X = 3, and ExtractAll counts two entries.
            Assert.Null(bag.Extract(typeof(Spot)));
            Assert.Equal(3, bag.Extract<Spot>().X);
            Assert.Equal(2, bag.ExtractAll().Count);
        }

        [Fact]
        public void Members_SetGetRemove_NotifyExceptSetValue()
        {
            var bag = new DynamicObject();
            var changed = new List<string>();
            bag.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            dynamic members = bag;

            // Assigning an unknown dynamic member adds it and raises PropertyChanged once.
            members.Size = 10;
            Assert.Equal(10, (int) members.Size);
            // SetValue only overwrites an existing key: it returns true for Size, and for Absent
            // it returns false without creating the key.
            Assert.True(bag.SetValue("Size", 11));
            Assert.Equal(11, bag["Size"]);
            Assert.False(bag.SetValue("Absent", 1));
            Assert.False(bag.HasProperty("Absent"));
            // A missing key reads as null through the indexer, where the dynamic read below
            // throws.
            Assert.Null(bag["Absent"]);

            bag.Remove("Size");
            Assert.False(bag.HasProperty("Size"));
            Assert.Throws<RuntimeBinderException>(() => (object) members.Size);
            // Only two notifications arrive, one from the dynamic set and one from Remove, each
            // with an empty property name.
            Assert.Equal(new[] { "", "" }, changed);
        }

        [Fact]
        public void GetProperties_DescribeValuesWithStoredAttributes()
        {
            var bag = new DynamicObject();
            bag.Consume(new Spot { X = 5 });
            bag["Extra"] = "e";
            // A plain key equal to a consumed type's name is a separate entry, so there are four
            // descriptors (Spot.X, Spot.Y, Extra, Spot) and Extract<Spot> still reads X = 5.
            bag["Spot"] = "a name like the consumed type's";

            var plain = bag.GetProperties();
            Assert.Equal(4, plain.Count);
            Assert.Equal(5, bag.Extract<Spot>().X);
            // The descriptor's type comes from the stored value, and GetValue reads from the bag
            // passed to it.
            Assert.Equal(typeof(int), plain["Spot.X"].PropertyType);
            Assert.Equal(5, plain["Spot.X"].GetValue(bag));
            Assert.Equal("abscissa", plain["Spot.X"].Description);
            // Keys set through the indexer carry no attributes of their own.
            Assert.Empty(plain["Extra"].Attributes);

            // The first property without an attribute list gets the ones passed in.
            var described = bag.GetProperties(new Attribute[] { new CategoryAttribute("Other") });
            Assert.Equal(4, described.Count);
            Assert.Equal("Other", described["Extra"].Category);
        }

        [Fact]
        public void IndexerNamesAndNullValuesStillGetDescriptors()
        {
            var bag = new DynamicObject();
            bag["First"] = 1;
            // GetDefaultProperty gives the first stored key, so once First is removed, Tag.Text
            // takes its place.
            Assert.Equal("First", bag.GetDefaultProperty().Name);

            bag.Consume(new Tag());
            bag.Remove("First");
            Assert.Equal("Tag.Text", bag.GetDefaultProperty().Name);
            // Tag.Text holds null because Text was never set, yet it still gets a descriptor, both
            // with no filter and with an empty attribute array.
            Assert.Null(bag.GetProperties()["Tag.Text"].GetValue(bag));
            Assert.NotNull(bag.GetProperties(new Attribute[0])["Tag.Text"]);
        }

        [Fact]
        public void ErrorList_ListsEachErrorThenTotal()
        {
            var errors = new ErrorList();
            // ToString prints one "TypeName: message" line per error in the order added, then a
            // total line, each ended by CRLF; an empty list still prints the total of 0.
            Assert.Equal("Всего: 0\r\n", errors.ToString());
            errors.AddError(typeof(ArgumentException), "bad value");
            errors.AddError(typeof(IOException), "no file");
            Assert.Equal("ArgumentException: bad value\r\nIOException: no file\r\nВсего: 2\r\n", errors.ToString());
        }
    }
}
