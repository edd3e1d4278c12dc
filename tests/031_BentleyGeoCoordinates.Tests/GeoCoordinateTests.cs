/*
 * Tests the geo coordinate library against a small library written on the fly. MakeLibrary writes
 * ellipsoid, datum and coordinate system files into a new temp folder and points the manager at
 * it, and each test calls it first. To drive the modal selector dialog, ShowSelector uses WinForms
 * timers that run a step while ShowDialog blocks; it rethrows any failure from the step after the
 * dialog closes. Find searches a control tree for the first control of a given type that matches a
 * predicate. The UI tests use it to reach trees, property panes, buttons and labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Bentley.GeoCoordinates;
using Xunit;

namespace Bentley.GeoCoordinates.Tests
{
    public class GeoCoordinateTests
    {
        /// <summary>A made library: the dictionary sources the library reads from its data folder.</summary>
        internal static string MakeLibrary()
        {
            // A random folder name gives each call its own library, so tests do not share
            // definitions.
            string folder = Path.Combine(Path.GetTempPath(), "gcs_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "elipsoid.asc"),
                "EL_NAME: WGS84\n  DESC_NM: World Geodetic System of 1984\n  E_RAD: 6378137.0\n  P_RAD: 6356752.314245\n  EPSG: 7030\n" +
                "EL_NAME: CLRK66\n  DESC_NM: Clarke 1866\n  E_RAD: 6378206.4\n  P_RAD: 6356583.8\n  EPSG: 7008\n");
            File.WriteAllText(Path.Combine(folder, "datums.asc"),
                "DT_NAME: WGS84\n  DESC_NM: World Geodetic System of 1984\n  ELLIPSOID: WGS84\n  USE: WGS84\n  EPSG: 6326\n" +
                "DT_NAME: NAD27\n  DESC_NM: North American Datum of 1927\n  ELLIPSOID: CLRK66\n  USE: NAD27\n  EPSG: 6267\n");
            File.WriteAllText(Path.Combine(folder, "coordsys.asc"),
                "# made coordinate systems\n" +
                "CS_NAME: LL84\n  GROUP: WORLD\n  DESC_NM: WGS84 datum, Latitude-Longitude; Degrees\n  DT_NAME: WGS84\n  PROJ: LL\n  UNIT: DEGREE\n  EPSG: 4326\n" +
                "CS_NAME: UTM84-32N\n  GROUP: UTM\n  DESC_NM: UTM with WGS84, zone 32 North, Meter\n  DT_NAME: WGS84\n  PROJ: UTM\n  UNIT: METER\n  PARM1: 32\n  PARM2: 1\n  EPSG: 32632\n" +
                "CS_NAME: UTM84-33N\n  GROUP: UTM\n  DESC_NM: UTM with WGS84, zone 33 North, Meter\n  DT_NAME: WGS84\n  PROJ: UTM\n  UNIT: METER\n  PARM1: 33\n  PARM2: 1\n  EPSG: 32633\n" +
                "CS_NAME: MY-UTM32\n  GROUP: LOCAL\n  DESC_NM: Site grid on zone 32\n  DT_NAME: WGS84\n  PROJ: UTM\n  UNIT: METER\n  PARM1: 32\n  PARM2: 1\n" +
                "CS_NAME: NOGROUP\n  DESC_NM: A system in no group\n  DT_NAME: NAD27\n  PROJ: LL\n  UNIT: DEGREE\n");
            // Runs after all three files are written, so the manager is pointed at a complete
            // folder; every call repoints it at a new one.
            GeoCoordinateManager.Initialize(folder);
            return folder;
        }

        /// <summary>The library's groups and their members are enumerated, and a search ranks the best match first.</summary>
        [Fact]
        public void GroupsEnumerateAndTheSearcherRanksMatches()
        {
            MakeLibrary();
            List<string> groups = new List<string>();
            GCSGroupEnumerator groupEnum = new GCSGroupEnumerator();
            while (groupEnum.MoveNext())
                groups.Add(groupEnum.Current.Name);
            // The expected order is the order in which groups first appear in coordsys.asc.
            // NOGROUP has no GROUP line, so it adds no group.
            Assert.Equal(new[] { "WORLD", "UTM", "LOCAL" }, groups);

            List<string> utm = new List<string>();
            // Each enumerated system is disposed as soon as its name has been read.
            foreach (BaseGeoCoordinateSystem gcs in new GCSGroup("UTM", "UTM"))
                using (gcs)
                    utm.Add(gcs.Name);
            // MY-UTM32 belongs to LOCAL, so only the two systems of the UTM group are listed.
            Assert.Equal(new[] { "UTM84-32N", "UTM84-33N" }, utm);

            using (LibrarySearcher searcher = new LibrarySearcher())
            {
                // The expected systems are the only two whose name or description contains both
                // "utm" and "32". UTM84-33N contains "utm" but not "32" and is absent; UTM84-32N
                // is expected first.
                List<BaseGeoCoordinateSystem> found = searcher.FindInLibrary(new[] { "utm", "32" }, false, null, null);
                Assert.Equal(new[] { "UTM84-32N", "MY-UTM32" }, found.ConvertAll(g => g.Name));
                // Four systems contain "wgs84" or "zone" (NOGROUP contains neither), but only
                // three contain both. With this flag set, the expected count of 4 counts systems
                // that match either term.
                Assert.Equal(4, searcher.FindInLibrary(new[] { "wgs84", "zone" }, true, null, null).Count);
            }
        }

        /// <summary>
        /// A system reads its definition, datum and ellipsoid from the library; systems of one definition under other names are
        /// equivalent, and the EPSG code of an unnumbered one is found through its equivalent; an unknown name is refused.
        /// </summary>
        [Fact]
        public void SystemsDatumsAndEllipsoidsReadTheirDefinitions()
        {
            MakeLibrary();
            using (BaseGeoCoordinateSystem utm = new BaseGeoCoordinateSystem("UTM84-32N"))
            using (BaseGeoCoordinateSystem site = new BaseGeoCoordinateSystem("MY-UTM32"))
            using (BaseGeoCoordinateSystem utm33 = new BaseGeoCoordinateSystem("UTM84-33N"))
            using (BaseGeoCoordinateSystem nad27 = new BaseGeoCoordinateSystem("NOGROUP"))
            {
                Assert.Equal(BaseGeoCoordinateSystem.ProjectionCodeValue.pcvUniversalTransverseMercator, utm.ProjectionCode);
                Assert.Equal(32, utm.UTMZone);
                Assert.Equal("WGS84", utm.EllipsoidName);
                Assert.Equal(6378137.0, utm.EllipsoidEquatorialRadius);
                Assert.Equal(32632, utm.GetEPSGCode(true));
                // MY-UTM32 has the same datum, projection, unit and parameters as UTM84-32N under
                // another name, so the two are equivalent. UTM84-33N differs only in its zone
                // parameter (33), so it is not.
                Assert.True(utm.IsEquivalent(site));
                Assert.False(utm.IsEquivalent(utm33));
                // MY-UTM32 has no EPSG line, so the call with true gives 0. The call with false
                // gives 32632, the code of its equivalent UTM84-32N.
                Assert.Equal(0, site.GetEPSGCode(true));
                Assert.Equal(32632, site.GetEPSGCode(false));
                // NOGROUP uses the NAD27 datum, which sits on the CLRK66 ellipsoid; it shares no
                // datum with the WGS84 systems.
                Assert.True(nad27.IsNAD27);
                Assert.False(utm.HasEquivalentDatum(nad27));
            }
            // An unknown system name throws from the constructor, whereas an unknown ellipsoid
            // (below) does not.
            Assert.Throws<GeoCoordinateException.ConstructorFailure>(() => new BaseGeoCoordinateSystem("NO-SUCH"));

            using (GeoDatum datum = new GeoDatum("NAD27"))
            {
                Assert.Equal("CLRK66", datum.EllipsoidName);
                Assert.Equal(GeoDatumToWGS84Method.NAD27, datum.ConvertToWGS84Method);
                // 6267 is the EPSG value written for NAD27 in datums.asc.
                Assert.Equal(6267, datum.EPSGCode);
            }
            using (GeoEllipsoid ellipsoid = new GeoEllipsoid("WGS84"))
                Assert.Equal(0.0818191908, ellipsoid.Eccentricity, 9);
            using (GeoEllipsoid unknown = new GeoEllipsoid("NO-SUCH"))
                Assert.NotEqual(0, unknown.Error);
        }

        /// <summary>Shows the selector, driving it with a timer that runs the step on its dialog (and on any form the step opens).</summary>
        private static DialogResult ShowSelector(BaseSelectorForm selector, Action<Form, GCSSelectionPanel, TreeView> step)
        {
            // Keeps the step from running twice if the timer ticks again before it is stopped.
            bool started = false;
            // Holds an exception raised by the step so it can be rethrown, wrapped, after
            // ShowDialog returns.
            Exception failure = null;
            // A second timer answers the group form that the step opens (a timer's tick does not run again
            // while its own handler waits in a nested dialog).
            Timer groupTimer = new Timer { Interval = 100 };
            groupTimer.Tick += (sender, args) =>
            {
                Form groupForm = Application.OpenForms["GCSGroupProperties"];
                if (null != groupForm)
                {
                    // The first text box of the group form gets "Mine"; the second dialog later
                    // reads this group name back.
                    Find<TextBox>(groupForm, t => true).Text = "Mine";
                    ((Button)groupForm.AcceptButton).PerformClick();
                }
            };
            groupTimer.Start();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, args) =>
            {
                Form form = Application.OpenForms["GCSDialog"];
                // Ticks do nothing until the dialog named GCSDialog is among the open forms.
                if (null == form || started)
                    return;
                started = true;
                try
                {
                    GCSSelectionPanel panel = Find<GCSSelectionPanel>(form, p => true);
                    step(form, panel, Find<TreeView>(panel, t => true));
                }
                catch (Exception e)
                {
                    failure = e;
                    // Abort closes the modal dialog so that ShowDialog returns and the stored
                    // failure can be rethrown.
                    form.DialogResult = DialogResult.Abort;
                }
                // The timer is stopped after the step whether the step succeeded or failed.
                timer.Stop();
            };
            timer.Start();
            DialogResult result = selector.ShowDialog();
            // The group timer runs until the dialog closes, because the step can open the group
            // form at any point.
            groupTimer.Stop();
            if (null != failure)
                throw new InvalidOperationException("The dialog's step failed.", failure);
            return result;
        }

        /// <summary>
        /// The selection dialog opens on its initial system, a system is picked from the made library's tree (its group
        /// filled when opened) and OK gives it back; copied into a new group of the favourites file, it is written there
        /// and read back when the dialog opens again.
        /// </summary>
        [Fact]
        public void SelectorDialogSelectsASystemFromTheLibrary()
        {
            string folder = MakeLibrary();
            string favorites = Path.Combine(folder, "favorites.xml");
            using (BaseGeoCoordinateSystem initial = new BaseGeoCoordinateSystem("LL84"))
            using (BaseSelectorForm selector = new BaseSelectorForm("Select", initial, favorites))
            {
                string initialSelection = null;
                bool pasted = false;
                DialogResult result = ShowSelector(selector, (form, panel, tree) =>
                {
                    initialSelection = panel.SelectedGCS.Name;
                    TreeNode utmGroup = null;
                    // The first root holds the library groups; the last child whose text starts
                    // with "UTM" is kept. If none is found, the step throws and the dialog is
                    // aborted.
                    foreach (TreeNode node in tree.Nodes[0].Nodes)
                        if (node.Text.StartsWith("UTM"))
                            utmGroup = node;
                    // Expanding fills the group; its second child is expected to be UTM84-33N.
                    utmGroup.Expand();
                    tree.SelectedNode = utmGroup.Nodes[1];
                    panel.CopySelected();
                    // The second root is the favourites root. A new group is made there (named
                    // "Mine" by the group timer), and the copied system is pasted into it.
                    tree.SelectedNode = tree.Nodes[1];
                    panel.NewGroupInSelected();
                    pasted = panel.PasteIntoSelected();
                    // The library system is selected again before OK, since the selection was
                    // moved to the favourites.
                    tree.SelectedNode = utmGroup.Nodes[1];
                    ((Button)form.AcceptButton).PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("LL84", initialSelection);
                Assert.True(pasted);
                Assert.Equal("UTM84-33N", selector.SelectedGCS.Name);
                Assert.Equal(32633, selector.SelectedGCS.GetEPSGCode(true));
                // Writes the favourites file in the library folder; the second dialog reads it
                // back.
                selector.SaveFavorites();
            }
            // Opened with no initial system, only to read back what was saved.
            using (BaseSelectorForm again = new BaseSelectorForm("Select", null, favorites))
            {
                string readBack = null;
                ShowSelector(again, (form, panel, tree) =>
                {
                    // The first group under the favourites root is expected to be the "Mine" group
                    // saved by the first dialog.
                    TreeNode mine = tree.Nodes[1].Nodes[0];
                    mine.Expand();
                    readBack = mine.Text + ": " + mine.Nodes[0].Text;
                    ((Button)form.CancelButton).PerformClick();
                });
                // A system node's text is its name, " - " and its description from coordsys.asc.
                Assert.Equal("Mine: UTM84-33N - UTM with WGS84, zone 33 North, Meter", readBack);
            }
        }

        /// <summary>
        /// Depth-first: each child is checked before its own descendants, then its next sibling;
        /// null when nothing matches.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                if (null != found && match(found))
                    return found;
                found = Find(child, match);
                if (null != found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The datum editor lists the library's datums; selecting one shows its definition in the property pane, and a
        /// datum of the read-only system library can be neither edited nor deleted.
        /// </summary>
        [Fact]
        public unsafe void DatumEditorShowsTheSelectedDatum()
        {
            MakeLibrary();
            using (Form form = new Form())
            using (BaseSelectorForm host = new BaseSelectorForm("Select", null, null))
            {
                DatumEditingPanel panel = new DatumEditingPanel(form, host, null, null, "User");
                form.Controls.Add(panel);
                form.Show();
                TreeView tree = Find<TreeView>(panel, t => true);
                // Datums are expected in the order they appear in datums.asc.
                Assert.Equal(new[] { "WGS84", "NAD27" }, new[] { tree.Nodes[0].Nodes[0].Text, tree.Nodes[0].Nodes[1].Text });
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                Bentley.ECObjects.UI.ECPropertyPane pane = Find<Bentley.ECObjects.UI.ECPropertyPane>(panel, p => true);
                Bentley.ECObjects.Instance.IECInstance shown = pane.InstanceListSet[0][0];
                Assert.Equal("North American Datum of 1927", shown["Description"].StringValue);
                Assert.Equal("CLRK66", shown["EllipsoidName"].StringValue);
                // Both buttons are disabled for NAD27, a datum of the system library.
                Assert.False(Find<Button>(panel, b => b.Text == "Edit").Enabled);
                Assert.False(Find<Button>(panel, b => b.Text == "Delete").Enabled);
            }
        }
    
        /// <summary>
        /// In the ellipsoid editor a name already in the library is refused (OK disabled, the status says where it is);
        /// a new name is accepted, written to the ellipsoid, and the ellipsoid then goes into the user library.
        /// </summary>
        [Fact]
        public void EllipsoidEditorRefusesANameTakenInTheLibrary()
        {
            MakeLibrary();
            using (Form form = new Form())
            using (GeoEllipsoid ellipsoid = new GeoEllipsoid("WGS84"))
            {
                // Edit permission is set before the panel is built around the ellipsoid.
                ellipsoid.CanEdit = true;
                Button ok = new Button();
                GeoEllipsoidPropertiesPanel panel = new GeoEllipsoidPropertiesPanel(ellipsoid, true, ok);
                form.Controls.Add(panel);
                form.Show();
                Bentley.ECObjects.Instance.IECInstance shown = Find<Bentley.ECObjects.UI.ECPropertyPane>(panel, p => true).InstanceListSet[0][0];
                // Sets Name on the shown instance and raises its change notice so the panel
                // revalidates. Returns the text of the first non-empty label, or null when none
                // has text.
                Func<string, string> rename = name =>
                {
                    shown["Name"].StringValue = name;
                    shown.OnECPropertyValueChanged(shown["Name"]);
                    return Find<Label>(panel, l => l.Text.Length > 0)?.Text;
                };

                // CLRK66 is already defined in elipsoid.asc, so the name is refused and OK is
                // disabled.
                Assert.Equal("An ellipsoid of that name is in the system library.", rename("CLRK66"));
                Assert.False(ok.Enabled);
                Assert.Null(rename("MYELL"));
                Assert.True(ok.Enabled);
                // The accepted name has been written through to the ellipsoid itself, not only to
                // the shown instance.
                Assert.Equal("MYELL", ellipsoid.Name);
                // AddToLibrary returns 0 here, the value expected on success.
                Assert.Equal(0, ellipsoid.AddToLibrary());
                bool inSystemLibrary;
                // Once added, the name is no longer unique, and the out flag shows that the copy
                // found is not in the system library.
                Assert.False(ellipsoid.NameUnique(out inSystemLibrary));
                Assert.False(inSystemLibrary);
            }
        }
    }
}
