using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    /// <summary>
    /// The quick graph viewer of the main window on the storm-sewer product.
    /// </summary>
    // The docked quick graph panel (the drawing's quick graph command, the ribbon's View > Quick
    // Graph) is not made for the product 227 starts: StormSewerProductApplicationModel answers
    // SupportsQuickGraph false for HmiProduct 9 and 15, and the StormCAD description is
    // HmiProductBeta.Melrevik (9), so the window makes no QuickGraphProxy. The window's QuickGraph
    // command opens the quick graph viewer window whatever the product, and that is what runs here.
    public class QuickGraphTests
    {
        /// <summary>
        /// On a new storm model in the window, the window's QuickGraph command on a manhole made
        /// in the model opens the quick graph viewer window (the product's quick graph form and
        /// control models) with the manhole as its graphed element.
        /// </summary>
        // The viewer's control loads the product's graph model (204's StormSewerProductGraphModel),
        // whose InitializeAttributeFieldMap reads the SCADA alternative's TargetAttribute
        // enumeration through 138's ScadaElementLibrary.GetTargetAttributeFieldData: the storm
        // data set type (137's IxsalioTypesSchema.txt, in the prototype store a new model copies)
        // declares it (the store is made from the schema by the recipe in 204's project, so the
        // field came only once the stores were made again).
        // The graph defaults (204's StormSewerProductGraphDefaultsManager) name result fields of the
        // BasicFlowResults record and the other records the storm product's graphs open by default,
        // which 137's IxsalioTypesSchema.txt declares under the product's engine (with the SCADA
        // signal the historical SCADA value field looks up), so the default fields are found.
        // The viewer's time axis is the standard result record's Time field (136's
        // DataSourceBase.AddStandardResultRecordType), time-variant as 146's DomainGraphModel reads it,
        // and the default records' fields name their formatters (137's IxsalioTypesSchema.txt).
        // The viewer is shown owned by the application model's user interface, which the window
        // becomes when it is started as Main starts it (StormWindowTests.OpenNewStormModel).
        [Fact]
        public void QuickGraphCommandOpensTheQuickGraphViewerOnAManhole()
        {
            IApplicationModel applicationModel;
            StormSewerProductParentFormUIModel uiModel;
            List<Exception> thrown = new List<Exception>();
            List<string> shown = new List<string>();
            System.Threading.ThreadExceptionEventHandler onThrown = (sender, e) => thrown.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += onThrown;
            try
            {
                using (GraphicalDrawingParentForm window = StormWindowTests.OpenNewStormModel(out applicationModel, out uiModel))
                {
                    IDomainProject project = (IDomainProject)((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject;
                    Assert.NotNull(project);
                    int manhole = project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();

                    // Message boxes that the viewer shows (it reports its own failures so) are
                    // noted and closed.
                    EventHandler idle = (sender, e) =>
                    {
                        foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>()
                            .Where(f => f.Visible && f.Modal && !(f is QuickGraphViewerForm)).ToArray())
                        {
                            shown.Add(form.Text + ": " + string.Join(" ", Descendants(form).Select(c => c.Text)) + " " + form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form));
                            form.Close();
                        }
                    };
                    System.Windows.Forms.Application.Idle += idle;
                    QuickGraphViewerForm viewer;
                    try
                    {
                        uiModel.ExecuteCommand(CommandType.QuickGraph,
                            new GraphRequestedEventArgs(new Hashtable { { manhole, (int)DomainElementType.ManholeElementManager } }));
                        System.Windows.Forms.Application.DoEvents();
                        viewer = System.Windows.Forms.Application.OpenForms.OfType<QuickGraphViewerForm>().SingleOrDefault();
                    }
                    finally
                    {
                        System.Windows.Forms.Application.Idle -= idle;
                    }

                    Assert.Empty(thrown);
                    Assert.Empty(shown);
                    Assert.NotNull(viewer);
                    using (viewer)
                    {
                        Assert.True(viewer.Visible);
                        QuickGraphViewerControl control = Field<QuickGraphViewerControl>(viewer, "quickGraphViewerControl");
                        Assert.NotNull(control.GraphModel);
                        Assert.Equal(manhole, Field<int>(control, "m_QGElementId"));
                        Assert.Equal((int)DomainElementType.ManholeElementManager, Field<int>(control, "m_QGElementTypeID"));
                    }
                }
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= onThrown;
            }
        }

        /// <summary>
        /// On a new storm model in the window, the SCADA target attribute map that the product's
        /// graph model builds first (138's ScadaElementLibrary, from the Scada alternative's
        /// TargetAttribute enumeration of the store a new model copies) is read: the members are
        /// the water schema's, and none carries the field data that would map it.
        /// </summary>
        [Fact]
        public void TheGraphModelsScadaTargetAttributeMapIsReadOnANewStormModel()
        {
            IApplicationModel applicationModel;
            StormSewerProductParentFormUIModel uiModel;
            using (GraphicalDrawingParentForm window = StormWindowTests.OpenNewStormModel(out applicationModel, out uiModel))
            {
                IDomainDataSet dataSet = ((IDomainProject)((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject).DomainDataSet;
                Assert.Empty(Syrofen.Domain.ModelingObjects.Water.ScadaElementLibrary.GetTargetAttributeFieldData(dataSet));
                IEnumeratedTypeMember[] members = dataSet.DomainDataSetType().AlternativeType("Scada").FieldType("TargetAttribute").GetEnumeratedTypeMembers();
                Assert.Equal(-44, members.Single(m => m.Name == "Discharge").EnumerationValue);
            }
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                yield return child;
                foreach (System.Windows.Forms.Control grandchild in Descendants(child))
                    yield return grandchild;
            }
        }
    }
}
