using System;
using System.Windows.Forms;

using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Forms;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.FlowMaster.Tests
{
    /// <summary>
    /// The program as a user starts it, outside the test permission (its domain never asserts
    /// TestUnitPermission): the licence stand-in refuses, so a worksheet with valid inputs is
    /// left unsolved and says so in its status bar, and the program runs on.
    /// </summary>
    [Collection("The program")]
    public class UnlicensedWorksheetTests
    {
        [Fact]
        public void RectangularChannelIsLeftUnsolvedWithoutALicence()
        {
            StarterTests.RunProgram(new CrossAppDomainDelegate(EnterARectangularChannelWhenShown), (program, exitCode) =>
            {
                Assert.Equal(0, exitCode);
                Assert.Equal("RectangularWorksheetForm", program.GetData("worksheetWindow"));
                // The licence record of a refused start enables no analysis: WorksheetForm tells it as expired.
                Assert.Equal("fmExpiredOne", program.GetData("status"));
                // The inputs are held and the discharge is left unsolved.
                Assert.Equal("0.013 0.010 1.00 2.00 0.00", program.GetData("values"));
            });
        }

        /// <summary>
        /// In the program's domain: the welcome dialog is closed, then File > New > Project, File >
        /// New > Worksheet... > Rectangular Channel, and the four inputs typed in; the licence's
        /// warnings are answered OK, the question whether to save the project on closing No.
        /// </summary>
        private static void EnterARectangularChannelWhenShown()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            Form answered = null, welcome = null;
            FlowMasterParentForm main = null;
            System.Windows.Forms.Application.Idle += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    main = form as FlowMasterParentForm ?? main;
                    if (!form.Visible || form == answered)
                        continue;
                    Control button = null;
                    if (form is CreateWorksheetForm)
                    {
                        ((ListView)form.Controls.Find("listViewWorksheets", true)[0]).Items[0].Selected = true;
                        button = form.AcceptButton as Button;
                    }
                    else if (form.GetType().Name == "WelcomeForm")
                    {
                        welcome = form;
                        button = form.Controls.Find("buttonClose", true)[0];
                    }
                    else if (form.GetType().Name == "MessageBoxForm")
                        foreach (Control control in form.Controls)
                            if (control is Button && (control.Text == "OK" || control.Text == "No"))
                                button = control;
                    if (button == null)
                        continue;
                    answered = form;
                    form.BeginInvoke(new MethodInvoker(((Button)button).PerformClick));
                    return;
                }
                // Started once the welcome dialog is disposed, that is, its ShowDialog has returned
                // (a call its modal loop ran would have that loop take the program's quit).
                if (main != null && welcome != null && welcome.IsDisposed && domain.GetData("started") == null)
                {
                    domain.SetData("started", true);
                    main.BeginInvoke(new MethodInvoker(() =>
                    {
                        try { EnterARectangularChannel(main, domain); }
                        finally { main.Close(); }
                    }));
                }
            };
        }

        private static void EnterARectangularChannel(FlowMasterParentForm main, AppDomain domain)
        {
            TabularReportTests.Click(main, "newProjectToolStripMenuItem");
            TabularReportTests.Click(main, "newWorksheetToolStripMenuItem");
            WorksheetForm worksheet = (WorksheetForm)main.ActiveMdiChild;
            domain.SetData("worksheetWindow", worksheet.GetType().Name);
            foreach (string[] input in new[] { new[] { "fdcRoughness", "0.013" }, new[] { "fdcSlope", "0.010" }, new[] { "fdcDepth", "1.00" }, new[] { "fdcBottomWidth", "2.00" } })
            {
                // Typed into the field's box, which is then left, as the user does.
                TextBox box = Input<TextBox>(worksheet, input[0]);
                box.Focus();
                box.Text = input[1];
                worksheet.SelectNextControl(box, true, true, true, true);
                for (int i = 0; i < 20; i++)
                    System.Windows.Forms.Application.DoEvents();
            }
            // What the worksheet holds (and a save writes).
            string values = "";
            foreach (string field in new[] { "RoughnessCoefficient", "ChannelSlope", "NormalDepth", "BottomWidth", "Discharge" })
                values += (values.Length > 0 ? " " : "") + ((FlowMasterFormModel)worksheet.FormModel).ElementEditorModel.FieldDefinitionNamed(field).Value;
            domain.SetData("values", values);
            string status = ((StatusStrip)worksheet.Controls.Find("statusBarAdvWorksheet", true)[0]).Items[0].Text;
            foreach (string key in new[] { "fmExpiredOne", "fmNoNetworkLicenseAvailable", "fmNotRegisteredMessageForCalculations" })
                if (status == TextManager.Current[key])
                    status = key;
            domain.SetData("status", status);
        }

        private static T Input<T>(Form form, string field) where T : Control
        {
            foreach (Control control in form.Controls.Find(field, true)[0].Controls)
                if (control is T)
                    return (T)control;
            return null;
        }
    }
}
