using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.Pipes;
using Syrofen.FlowMaster.Forms;
using Syrofen.FlowMaster.Forms.Drawing;
using Xunit;

namespace Syrofen.FlowMaster.Forms.Tests
{
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// The worksheet windows as the main window opens them (AddWorksheet, as its worksheet menu
    /// and toolbar do): values are typed into the worksheet's fields, leaving a field stores the
    /// value and solves, and the results are read back from the window. Values in ft and ft³/s.
    /// When SYROFEN_SCREENSHOTS names a folder, each screen is captured there.
    /// </summary>
    public class WorksheetFormTests : IDisposable
    {
        private readonly FlowMasterParentForm parent;
        private readonly string userData = Path.Combine(Path.GetTempPath(), "fm067-userdata-" + Guid.NewGuid().ToString("N"));

        public WorksheetFormTests()
        {
            // The program's user options and window settings are this test's own (see ParentWindowTests).
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            TestUnitPermission.Assert();
            IApplicationModel application = new FlowMasterApplicationModel(new object[0]);
            parent = new FlowMasterParentForm(new FlowMasterParentFormModel(application));
            parent.StartApplication(ApplicationMode.Show);
            Pump();
        }

        public void Dispose()
        {
            foreach (Form child in parent.MdiChildren)
                child.Close();
            // The worksheets' projects are thrown away unsaved.
            while (parent.FlowMasterParentFormModel.CurrentProject != null)
            {
                ((ProjectBase)parent.FlowMasterParentFormModel.CurrentProject).MakeClean();
                if (!parent.FileClose())
                    break;
            }
            parent.Dispose();
            TestUnitPermission.RevertAssert();
            if (Directory.Exists(userData))
                Directory.Delete(userData, true);
        }

        [Fact]
        public void CircularPipeSolvedForDischarge()
        {
            CircularWorksheetForm worksheet = Open<CircularWorksheetForm>(ProjectExplorerTreeNodeType.CircularWorksheet);

            Enter(worksheet, "fdcRoughness", "0.013");
            Enter(worksheet, "fdcSlope", "0.010");
            Enter(worksheet, "fdcDepth", "1.00");
            Enter(worksheet, "fdcDiameter", "2.00");
            Screenshot("circular-pipe");

            // Half full 2 ft pipe, n = 0.013, S = 0.01: Q = 11.31 ft³/s at V = 7.20 ft/s.
            Assert.Equal("11.31", Shown(worksheet, "fdcDischarge"));
            Assert.Equal("7.20", Shown(worksheet, "fdcVelocity"));
            Assert.Equal("Calculation Successful.", Status(worksheet));
        }

        [Fact]
        public void TrapezoidalChannelSolvedForDepth()
        {
            TrapezoidalWorksheetForm worksheet = Open<TrapezoidalWorksheetForm>(ProjectExplorerTreeNodeType.TrapezoidalWorksheet);

            Choose(worksheet, "fdcSolveFor", (int)WorksheetSolveFor.NormalDepth);
            Enter(worksheet, "fdcRoughness", "0.013");
            Enter(worksheet, "fdcSlope", "0.005");
            Enter(worksheet, "fdcLeftSideSlope", "2");
            Enter(worksheet, "fdcRightSideSlope", "2");
            Enter(worksheet, "fdcBottomWidth", "4");
            Enter(worksheet, "fdcDischarge", "83.761");
            Screenshot("trapezoidal-channel");

            // 83.761 ft³/s in a 4 ft channel with 2:1 sides flows 1.50 ft deep, 10.00 ft wide.
            Assert.Equal("1.50", Shown(worksheet, "fdcDepth"));
            Assert.Equal("10.00", Shown(worksheet, "fdcTopWidth"));
        }

        [Fact]
        public void GrateInletInSagSolvedForSpread()
        {
            GrateInletInSagWorksheetForm worksheet = Open<GrateInletInSagWorksheetForm>(ProjectExplorerTreeNodeType.GrateInletInSagWorksheet);

            Choose(worksheet, "fdcGrateType", (int)Syrofen.Hydraulics.InletElements.GrateType.P50_MM);
            Enter(worksheet, "fdcDischarge", "4");
            Enter(worksheet, "fdcRoadCrossSlope", "0.020");
            Enter(worksheet, "fdcGrateLength", "2");
            Enter(worksheet, "fdcGrateWidth", "2");
            Screenshot("grate-inlet");

            // The weir on the curb governs: 0.39 ft deep, spread d / Sx = 19.67 ft.
            Assert.Equal("19.67", Shown(worksheet, "fdcSpread"));
            Assert.Equal("0.39", Shown(worksheet, "fdcDepth"));
        }

        [Fact]
        public void RatingTableOverARangeOfDepths()
        {
            CircularWorksheetForm worksheet = CircularPipe();
            RatingTableForm table = null;

            WhenShown<RatingTableSetupForm>(setup =>
            {
                // One row stepping the depth from 0.5 to 1.5 ft by 0.5 ft.
                RatingTableSetupElementEditorModel rows = (RatingTableSetupElementEditorModel)Grid(setup, "flexGridControlRatingTable").TableModel;
                rows.AddNew();
                rows.FieldDefinitionNamed("FieldID").Value = (double)(int)WorksheetSolveFor.NormalDepth;
                rows.FieldDefinitionNamed("Minimum").Value = "0.50";
                rows.FieldDefinitionNamed("Maximum").Value = "1.50";
                rows.FieldDefinitionNamed("Increment").Value = "0.50";
                rows.Commit();
                Pump();
                Screenshot("rating-table-setup");
                ((Button)setup.Controls.Find("buttonOK", true).Single()).PerformClick();
            });
            worksheet.OpenRatingTableSetupForm();
            Pump();
            table = parent.MdiChildren.OfType<RatingTableForm>().Single();
            // The "Calculating Rating Table" progress window closed with its setup dialog.
            Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.Cast<Form>(), f => f is Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm);
            Screenshot("rating-table");

            ObjectListTableEditorModelBase rowsShown = (ObjectListTableEditorModelBase)table.Controls.OfType<Control>().SelectMany(Descendants).OfType<FlexGridControl>().First().TableModel;
            double[] discharges = rowsShown.Elements.Cast<CircularRatingElement>().Select(r => Math.Round(r.Discharge, 2)).ToArray();
            Assert.Equal(new[] { 3.10, 11.31, 20.63 }, discharges);
        }

        [Fact]
        public void CrossSectionDrawingOfACircularPipe()
        {
            CircularWorksheetForm worksheet = CircularPipe();

            WhenShown<CrossSectionSetupForm>(setup =>
            {
                Screenshot("cross-section-setup");
                ((Button)setup.Controls.Find("buttonOK", true).Single()).PerformClick();
            });
            worksheet.OpenCrossSectionForm();
            Pump();
            CrossSectionForm form = parent.MdiChildren.OfType<CrossSectionForm>().Single();
            form.Draw();
            Screenshot("cross-section");

            // The section is drawn from the solved worksheet: the pipe and its water surface (blue).
            CircularCrossSection section = Assert.IsType<CircularCrossSection>(form.CrossSection);
            using (Bitmap bitmap = new Bitmap(400, 300))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    section.SetDrawingPane(20, 150, 20, 150, 400, 300);
                    section.Draw(g);
                }
                int blue = 0, black = 0;
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        if (c.B > 200 && c.R < 60 && c.G < 60) blue++;
                        if (c.R < 60 && c.G < 60 && c.B < 60) black++;
                    }
                Assert.True(blue > 20, "water surface drawn");
                Assert.True(black > 100, "pipe drawn");
            }
        }

        /// <summary>
        /// The detailed report (File > Print, Analysis > Report) files the worksheet's fields,
        /// which have no category, under "General": a section with no name has no data set. Its
        /// field labels and footer are texts, not string keys.
        /// </summary>
        [Fact]
        public void DetailedReportFilesTheFieldsUnderGeneral()
        {
            TrapezoidalWorksheetForm worksheet = Open<TrapezoidalWorksheetForm>(ProjectExplorerTreeNodeType.TrapezoidalWorksheet);

            var sections = worksheet.Print("Trapezoidal").ReportSections.Cast<Syrofen.Framework.Windows.Forms.Reporting.Support.ReportSectionBase>();

            Assert.Contains("General", sections.Select(section => section.Name));
            // The report shows texts, not string keys: the standard fields' labels and the footer's.
            Assert.DoesNotContain(sections.SelectMany(section => section.FieldDefinitions.Cast<IFieldDefinition>()), field => field.Label.StartsWith("domain"));
            foreach (string key in new[] { "bentleySystemsInc", "bentleySystemsAddress", "hfwfds.BasicReportFooterSectionFieldControlApplicationDescriptionDisplayVersionNumber" })
                Assert.NotEqual(key, TextManager.Current[key]);
            // The standard fields (ID, Label, GIS-IDs) are filed under their category's text.
            Assert.Contains("Standard Fields", sections.Select(section => section.Name));
            Assert.DoesNotContain(sections, section => section.Name.StartsWith("domain"));
        }

        [Fact]
        public void EmptyRequiredFieldGivesTheMessage()
        {
            CircularWorksheetForm worksheet = Open<CircularWorksheetForm>(ProjectExplorerTreeNodeType.CircularWorksheet);

            Enter(worksheet, "fdcRoughness", "0.013");
            Enter(worksheet, "fdcSlope", "0.010");
            Enter(worksheet, "fdcDepth", "1.00");
            Screenshot("empty-diameter");

            // The diameter is left as a new worksheet has it (0): the solve stops with the message.
            Assert.Equal("Diameter must be greater than zero.", Status(worksheet));
            Assert.Equal("0.00", Shown(worksheet, "fdcDischarge"));
        }

        private CircularWorksheetForm CircularPipe()
        {
            CircularWorksheetForm worksheet = Open<CircularWorksheetForm>(ProjectExplorerTreeNodeType.CircularWorksheet);
            Enter(worksheet, "fdcRoughness", "0.013");
            Enter(worksheet, "fdcSlope", "0.010");
            Enter(worksheet, "fdcDepth", "1.00");
            Enter(worksheet, "fdcDiameter", "2.00");
            return worksheet;
        }

        /// <summary>A new worksheet of the type, opened as the worksheet menu opens it.</summary>
        private T Open<T>(ProjectExplorerTreeNodeType type) where T : WorksheetForm
        {
            parent.AddWorksheet(type);
            Pump();
            return parent.MdiChildren.OfType<T>().Single();
        }

        /// <summary>Types into the field's box and leaves it, as the user does.</summary>
        private static void Enter(Form form, string field, string text)
        {
            TextBox box = form.Controls.Find(field, true).Single().Controls.OfType<TextBox>().Single();
            // The tab the field is on is brought to the front first, as the user clicks it.
            for (Control c = box; c != null; c = c.Parent)
                if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            Pump();
            box.Focus();
            Pump();
            box.Text = text;
            form.SelectNextControl(box, true, true, true, true);
            Pump();
        }

        /// <summary>Picks a choice of the field's list, as its SelectionChangeCommitted does.</summary>
        private static void Choose(Form form, string field, int value)
        {
            FieldDefinitionControlOf(form, field).FieldDefinition.Value = value;
            Pump();
        }

        private static Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl FieldDefinitionControlOf(Form form, string field)
        {
            return (Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl)form.Controls.Find(field, true).Single();
        }

        private static string Shown(Form form, string field)
        {
            return form.Controls.Find(field, true).Single().Controls.OfType<TextBox>().Single().Text;
        }

        private static string Status(WorksheetForm worksheet)
        {
            return ((StatusStrip)worksheet.Controls.Find("statusBarAdvWorksheet", true).Single()).Items[0].Text;
        }

        private static FlexGridControl Grid(Form form, string name)
        {
            return (FlexGridControl)form.Controls.Find(name, true).Single();
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            yield return control;
            foreach (Control child in control.Controls)
                foreach (Control descendant in Descendants(child))
                    yield return descendant;
        }

        private static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Acts on the dialog of that type once it shows (it blocks the caller).</summary>
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                T dialog = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null && ++ticks < 100)
                    return;
                timer.Stop();
                timer.Dispose();
                if (dialog != null)
                    act(dialog);
            };
            timer.Start();
        }

        private static void Screenshot(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            Pump();
            Directory.CreateDirectory(folder);
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit(20000);
            }
        }
    }
}
