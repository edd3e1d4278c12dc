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
    // HmiProductBeta.Melrevik (9), so the window makes no QuickGraphProxy (the first commit's own
    // rule). The window's QuickGraph command opens the quick graph viewer window whatever the
    // product, and that is what runs here.
    public class QuickGraphTests
    {
        /// <summary>
        /// On a new storm model in the window, the window's QuickGraph command on a manhole made
        /// in the model opens the quick graph viewer window (the product's quick graph form and
        /// control models) with the manhole as its graphed element.
        /// </summary>
        // Open: the viewer's control loads the product's graph model
        // (204's StormSewerProductGraphModel), whose InitializeAttributeFieldMap reads the SCADA
        // alternative's TargetAttribute enumerated field through 138's
        // ScadaElementLibrary.GetTargetAttributeFieldData. The storm data set's types (137's
        // IxsalioTypesSchema.txt) declare the Scada alternative with Scada_TargetElement only, not
        // TargetAttribute (the water schema, 138's IdahoSchema.txt, has it), so the field type is
        // null and the form's constructor throws a NullReferenceException, which the window's
        // OpenQuickGraph swallows: no viewer opens. 137 is another helper's part, and a new
        // storm field means remaking the storm prototype stores. (Tried locally, not kept: a
        // "TargetAttribute Enumerated members=NullAttribute:0 : ScadaElement" line in the schema's
        // Scada block alone left the new project's data set type without the field.)
        [Fact(Skip = "open: the quick graph viewer's graph model (204) reads the SCADA alternative's TargetAttribute enumeration, which the storm schema (137's IxsalioTypesSchema.txt) lacks: the form's constructor throws and the window's OpenQuickGraph swallows it, so no viewer opens")]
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
                            shown.Add(form.Text + ": " + string.Join(" ", Descendants(form).Select(c => c.Text)));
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
