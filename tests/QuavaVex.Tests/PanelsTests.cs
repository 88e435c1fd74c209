/*
 * Tests that Panels saves its panel list (name, hidden flag, size and location) and that a new
 * instance reads the same list back in the same order. The finally block calls Reset, which
 * restores the stored settings even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QuavaVex.CustomConfiguration;
using Xunit;

namespace QuavaVex.Tests
{
    public class PanelsTests
    {
        [Fact]
        public void Panels_SavedListIsReadBackByNewInstance()
        {
            // Unique names: a value left in user.config by an earlier run cannot pass for this one.
            string tools = "tools-" + Guid.NewGuid(), log = "log-" + Guid.NewGuid();
            var saved = new Panels
            {
                PanelsList = new List<Panels.Panel>
                {
                    new Panels.Panel { Name = tools, Hidden = true, Size = new Size(120, 340), Location = new Point(5, 6) },
                    new Panels.Panel { Name = log, Hidden = false, Size = new Size(640, 90), Location = new Point(0, 400) },
                },
            };
            saved.Save();
            try
            {
                // A fresh instance makes the values come from the stored settings rather than from
                // the saved object's memory.
                var read = new Panels().PanelsList;
                Assert.Equal(2, read.Count);
                Assert.Equal(new object[] { tools, true, new Size(120, 340), new Point(5, 6) },
                    new object[] { read[0].Name, read[0].Hidden, read[0].Size, read[0].Location });
                Assert.Equal(new object[] { log, false, new Size(640, 90), new Point(0, 400) },
                    new object[] { read[1].Name, read[1].Hidden, read[1].Size, read[1].Location });
            }
            finally
            {
                saved.Reset();
            }
        }
    }
}
