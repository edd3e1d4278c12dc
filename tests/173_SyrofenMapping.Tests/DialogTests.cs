/*
 * Opens three WinForms dialogs: symbology definitions, colour coding properties and a colour
 * coding legend viewer. They run over a MappingModel and the fake host from MappingApplication.
 * Each dialog must show without a load error, carry a title and controls, label its top-level
 * buttons, and keep every visible control sized and inside its container. MappingSymbologyModel
 * supplies the element names and images that the symbology panel model asks its subclass for.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Mapping.Tests
{
    public class DialogTests
    {
        [Fact]
        public void TheSymbologyAndColourCodingDialogsOpenWithTheirControlsLaidOutAndLabelled()
        {
            using (MappingModel model = new MappingModel())
            {
                MappingApplication application = new MappingApplication(model, null);
                ElementSymbologyManagerCollection symbology = new ElementSymbologyManagerCollection(
                    (IMappingApplicationModel)application.Model, (IMappingProject)application.Project.Object);
                // The collection is built from the project first. Only then is the project told to
                // return it, together with the label "Model".
                application.Project.Returns("get_ElementSymbologyManagerCollection", symbology).Returns("get_Label", "Model");
                int pipeType = model.Pipes.DomainElementType().Id;
                // Only the pipe element type is listed, so the panel model works with one type.
                MappingSymbologyModel symbologyModel = new MappingSymbologyModel(application.Model, new HmIDCollection(new[] { pipeType }));

                SymbologyDefinitionsFormModel definitionsModel = new SymbologyDefinitionsFormModel(application.Model, (IMappingProject)application.Project.Object, symbologyModel);
                using (SymbologyDefinitionsForm definitions = new SymbologyDefinitionsForm(definitionsModel))
                    AssertLaidOutAndLabelled(definitions);

                // A colour coding of pipes, edited the way the product's colour coding action does.
                ElementSymbologyColorCodingDefinitionManager colorCodings = symbology.ElementSymbologyColorCodingDefinitionManager;
                // The position returned here is used again by the editor and by the viewer below,
                // so both work on the same definition.
                int position = colorCodings.AddElement(pipeType, true);
                ElementSymbologyColorCodingDefinitionEditorModel colorCodingEditor = new ElementSymbologyColorCodingDefinitionEditorModel(
                    colorCodings, "Pipe", application.Model, position, new Fake<IFeatureAnnotationManager>().Object, symbology, false);
                ColorCodingPropertiesFormModel colorCodingModel = new ColorCodingPropertiesFormModel(application.Model, colorCodingEditor, pipeType);
                using (ColorCodingPropertiesForm colorCoding = new ColorCodingPropertiesForm(colorCodingModel, application.Model, ElementSymbologyEditType.Create, "ColorCoding"))
                    AssertLaidOutAndLabelled(colorCoding);

                // Its legend viewer, as the symbology panel opens it.
                DrawingColor[] colors = { new DrawingColor(255, 0, 0, 255), new DrawingColor(0, 0, 255, 255) };
                // The two colours are paired with the two labels "100" and "200" and the two
                // values of 1.0.
                ColorCodingDefinitionViewerFormModel viewerModel = new ColorCodingDefinitionViewerFormModel(application.Model,
                    (ElementSymbologyColorCodingDefinition)colorCodings.ElementAt(position), "Pipe", "Diameter", colors, new[] { 1.0, 1.0 }, new[] { "100", "200" }, "<=", 2, false);
                using (ColorCodingDefinitionViewerForm viewer = new ColorCodingDefinitionViewerForm(viewerModel))
                    AssertLaidOutAndLabelled(viewer);
            }
        }

        /// <summary>
        /// Shows the form, pumps its messages and then checks title, controls, button text and
        /// layout. The form is closed only when every assertion passes; the caller's using block
        /// disposes it either way.
        /// </summary>
        private static void AssertLaidOutAndLabelled(Form form)
        {
            // An error while the form loads is handed to the thread's exception event, not thrown.
            System.Collections.Generic.List<System.Exception> errors = new System.Collections.Generic.List<System.Exception>();
            System.Threading.ThreadExceptionEventHandler record = (s, e) => errors.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += record;
            form.Show();
            // DoEvents lets Load and the first layout run before anything is checked.
            System.Windows.Forms.Application.DoEvents();
            // The handler is removed before any assertion, so a failing check never leaves it
            // attached to the thread.
            System.Windows.Forms.Application.ThreadException -= record;
            Assert.Empty(errors);
            Assert.False(string.IsNullOrEmpty(form.Text));
            Assert.NotEmpty(form.Controls);
            AssertPlacedInside(form);
            // Only buttons placed directly on the form are checked, not buttons nested in panels
            // or groups.
            foreach (Button button in form.Controls.OfType<Button>())
                Assert.False(string.IsNullOrEmpty(button.Text), button.Name);
            form.Close();
        }

        /// <summary>
        /// Each shown control of a container has a size and lies within the container's client area
        /// (the layout that the form's resources give).
        /// </summary>
        private static void AssertPlacedInside(Control container)
        {
            // Hidden controls are skipped, since they need no size or place.
            foreach (Control control in container.Controls.Cast<Control>().Where(c => c.Visible))
            {
                string name = container.Name + "/" + control.Name;
                Assert.True(control.Width > 0 && control.Height > 0, name);
                // A pixel or two over the edge is the toolkit's rounding.
                Rectangle area = container.ClientRectangle;
                // A 300 by 200 client area becomes (-2, -2, 304, 204), so a control at x = -1
                // still passes.
                area.Inflate(2, 2);
                Assert.True(area.Contains(control.Bounds), name + " " + control.Bounds + " outside " + container.ClientRectangle);
                // The form's own splits and groups; a user control lays out its own controls.
                if (control is SplitContainer || control is SplitterPanel || control is GroupBox)
                    AssertPlacedInside(control);
            }
        }
    }

    /// <summary>
    /// The product's element symbology panel model: it names element types and gives their
    /// images, which the product draws.
    /// </summary>
    internal sealed class MappingSymbologyModel : ElementSymbologyUserControlModel
    {
        /// <summary>
        /// The base constructor gets fakes for the annotation manager, user options and parent
        /// form. Any call on these returns null or the type's default.
        /// </summary>
        public MappingSymbologyModel(IDomainApplicationModel application, HmIDCollection elementTypeIDs)
            : base("ElementSymbologyUserControlModel", application, elementTypeIDs, new Fake<IFeatureAnnotationManager>().Object,
                   new Fake<IGraphicalGlobalUserOptions>().Object, new Fake<IParentFormUIModel>().Object)
        {
        }

        /// <summary>
        /// Every element ID is named "Pipe", whatever type it belongs to.
        /// </summary>
        public override string GetDomainElementName(int aDomainElementID)
        {
            return "Pipe";
        }

        /// <summary>
        /// Returns an empty list, and both index methods below return 0 for every element.
        /// </summary>
        public override ImageList GetRootNodeImageList()
        {
            return new ImageList();
        }

        public override int GetRootNodeImageIndex(int aDomainElementID)
        {
            return 0;
        }

        public override int GetRootNodeDisabledImageIndex(int aDomainElementID)
        {
            return 0;
        }
    }
}
