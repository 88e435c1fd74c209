/*
 * Keeps a list of panels, each with a name, hidden flag, size and location, as a per-user
 * application setting serialized to XML. Panel is a plain holder whose public read-write
 * properties are what the XML serializer saves and restores.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;

namespace QuavaVex.CustomConfiguration {
    public class Panels : System.Configuration.ApplicationSettingsBase {
        public sealed class Panel {
            string name;
            bool hidden;
            Size size;
            Point location;
            public string Name { set { name = value;} get { return name;} }
            public bool Hidden { set { hidden = value; } get { return hidden; } }
            public Size Size { set { size = value; } get { return size; } }
            public Point Location { set { location = value; } get { return location; } }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public List<Panel> PanelsList {
            get {
                return ((List<Panel>)(this["PanelsList"]));
            }
            set {
                this["PanelsList"] = value;
            }
        }
    }
}
