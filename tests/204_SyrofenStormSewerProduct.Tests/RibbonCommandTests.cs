using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.StormSewerProduct.Application;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The job: the ribbon's command names reach the product's action. 205's "AnalysisCumulativeRainfallCurves"
    // sends CommandType.CumulativeRainfallCurves to the product's parent-form UI model (started in Main's order, with
    // 141's window); the product's ExecuteCommand leaves it to 202's, which opens the storm data editor (the handler it
    // had under MenuImportIdfStormEvents) instead of saying the command is not handled.
    [Collection("Application descriptions")]
    public class RibbonCommandTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-ribbon-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerProductParentFormUIModel uiModel;
        private readonly GraphicalDrawingParentForm window;
        private readonly IProjectManager manager;

        // The product started in Main's order, with 141's window and a new project.
        public RibbonCommandTests()
        {
            Directory.CreateDirectory(m_folder);
            IApplicationModel applicationModel;
            IApplicationDescription description;
            uiModel = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            window = new GraphicalDrawingParentForm(uiModel);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(window);
            manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
        }

        public void Dispose()
        {
            manager.CloseCurrentProject(ProjectProperties.Default);
            window.Dispose();
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheCumulativeRainfallCurvesCommandOpensTheStormDataEditor()
        {
            List<Form> shown = new List<Form>();
            EventHandler idle = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray())
                {
                    shown.Add(form);
                    form.Close();
                }
            };
            System.Windows.Forms.Application.Idle += idle;
            try
            {
                Assert.Equal(true, uiModel.ExecuteCommand(CommandType.CumulativeRainfallCurves, null));
                Assert.IsType<IDFStormEventsEditorForm>(Assert.Single(shown));
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= idle;
            }
        }

        // The windows these commands open (202's, 204's and 217's) read their layout (.resx) through their
        // InitializeComponent's ComponentResourceManager; each opens with its controls laid out inside it.
        [Fact]
        public void TheRibbonCommandsOpenTheirWindowsWithALayout()
        {
            Dictionary<CommandType, string> windows = new Dictionary<CommandType, string>
            {
                { CommandType.GlobalRainfall, "GlobalIDFStormEventsEditorForm" },
                { CommandType.BranchLabeling, "BranchLabelingSettingEditorForm" },
                { CommandType.Mesh2DRoughnessZones, "MeshSubareasManningsEditorForm" },
                { CommandType.ControlSet, "ControlSetManagerEditorForm" },
                { CommandType.PatternSetupEditor, "PatternSetupEditorForm" },
                { CommandType.AssignTapsToLinksTool, "AssignTapsToLinksToolForm" },
                // 137's storm schema now holds the SWMM scenario results, the control structure, extreme flow and unit
                // sanitary load support types and the design tables by rise these read (they stopped before their windows),
                // and the storage chamber type (124), the climatology window's rainfall-runoff fields, the snow pack
                // window's number formats and the minor loss, flow-headloss curve, weir and vortex valve types.
                { CommandType.CalculationSummary, "SwmmCalcExecutiveSummaryForm" },
                { CommandType.ConduitControlStructures, "ConduitControlStructureEditorForm" },
                { CommandType.ExtremeFlowFactorEditor, "ExtremeFlowFactorEditorForm" },
                { CommandType.ExtremeFlowFactorSetupEditor, "ExtremeFlowFactorSetupEditorForm" },
                { CommandType.UnitSanitaryLoadEditor, "UnitSanitaryLoadEditorForm" },
                { CommandType.DefaultDesignConstraints, "DefaultDesignConstraintsEditorForm" },
                { CommandType.StorageChambers, "StorageChamberEditorForm" },
                { CommandType.SnowPack, "SnowPackManagerEditorForm" },
                { CommandType.Climatology, "ClimatologyRainfallRunoffSystemAlternativeEditorForm" },
                { CommandType.MinorLossCoefficients, "MinorLossCoefficientEditorForm" },
                { CommandType.FlowHeadlossCurves, "FlowHeadlossCurveEditorForm" },
                { CommandType.WeirDepthCoefficient, "WeirDepthCoefficientEditorForm" },
                { CommandType.WeirSubmergence, "WeirSubmergenceEditorForm" },
                { CommandType.VortexValves, "VortexValveEditorForm" },
                // 137's types 16, 17 and 251 and the formatters their tables name; the dimensionless unit hydrograph window
                // no longer rebinds its curve table from the table's own reset (a stack overflow).
                { CommandType.DimensionlessUnitHydrograph, "DimensionlessUnitHydrographEditorForm" },
                { CommandType.RTKTables, "RealTimeKinematicManagerEditorForm" },
                { CommandType.SWMMRTKUnitHydrograph, "RTKUnitHydrographEditorForm" },
            };
            List<Form> shown = new List<Form>();
            // A window that throws while it loads is still shown (the exception goes to the thread exception handler).
            List<Exception> thrown = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler onThrow = (sender, e) => thrown.Add(e.Exception);
            EventHandler idle = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != window).ToArray())
                {
                    Assert.All(form.Controls.Cast<Control>().Where(c => c.Visible), c => Assert.True(c.Width > 0 && c.Height > 0 && c.Right <= form.ClientSize.Width, c.Name));
                    shown.Add(form);
                    form.Close();
                }
            };
            System.Windows.Forms.Application.Idle += idle;
            System.Windows.Forms.Application.ThreadException += onThrow;
            try
            {
                foreach (KeyValuePair<CommandType, string> command in windows)
                {
                    shown.Clear();
                    uiModel.ExecuteCommand(command.Key, null);
                    // The snow packs window is modeless: it is still open when its command returns.
                    System.Windows.Forms.Application.DoEvents();
                    idle(null, EventArgs.Empty);
                    Assert.Equal(command.Value, Assert.Single(shown).GetType().Name);
                    Assert.Empty(thrown);
                }
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= idle;
                System.Windows.Forms.Application.ThreadException -= onThrow;
            }
        }
    }
}
