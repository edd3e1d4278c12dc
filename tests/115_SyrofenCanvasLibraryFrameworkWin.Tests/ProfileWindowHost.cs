using System;
using System.IO;
using Moq;
using Syrofen.CanvasLibrary.Framework.Tests;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.FeatureManager;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tests
{
    /// <summary>
    /// The graphical application model of the program (part 141), as far as the window reaches it:
    /// a domain and mapping application whose editor form model factory makes the profile
    /// annotation panel's model.
    /// </summary>
    public interface IGraphicalApplication : IDomainApplicationModel, IMappingApplicationModel
    {
        SyrofenEditorFormModelFactory EditorFormModelFactory { get; }
    }

    /// <summary>
    /// Plays the storm-sewer product's side (parts 141, 202 and 204, not in the build) for the
    /// profile-drawing window: the application with its open project and number formats, the
    /// product's factory of the annotation panel, and the profile canvas manager of profile 7.
    /// The window model is made as the product's profile list makes it.
    /// </summary>
    internal sealed class ProfileWindowHost
    {
        public const int ProfileID = 7, Conduit = (int)DomainElementType.Conduit;
        public readonly Mock<IGraphicalApplication> Application = new Mock<IGraphicalApplication>();
        public readonly Mock<IDomainProject> Project = new Mock<IDomainProject>();
        public readonly NumericPresentationManager Formats = new NumericPresentationManager();
        public readonly ProfileCanvasManager CanvasManager;
        public readonly CanvasProfileDrawingFormModel FormModel;

        public ProfileWindowHost()
        {
            Formats.AddFormatter(new NumericFormatter(1, StandardNumericFormatters.StatusBarTravel.ToString().ToLowerInvariant(), Unit.Feet, "f", 2));
            Formats.AddFormatter(new NumericFormatter(2, StandardNumericFormatters.Percentage.ToString().ToLowerInvariant(), Unit.PercentPercent, "f", 0));

            Mock<IDomainProjectManager> projects = new Mock<IDomainProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(() => Project.Object);
            projects.Setup(p => p.ApplicationModel).Returns(() => Application.Object);
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
            description.Setup(d => d.LocalUserSettingsDirectory).Returns(Path.GetTempPath());
            description.Setup(d => d.LocalUserTemporaryDirectory).Returns(Path.GetTempPath());
            // A product whose window has no scenario animation bar (the bar needs the product's own
            // application model).
            description.Setup(d => d.HmiProduct).Returns(HmiProduct.Fire);
            Application.Setup(a => a.ProjectManager).Returns(projects.Object);
            Application.Setup(a => a.Description).Returns(description.Object);
            Application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            Application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
            Application.Setup(a => a.SymbologyDefinitionEventChannel).Returns(new SymbologyDefinitionEventChannel());
            Application.Setup(a => a.ViewAssociationsEventChannel).Returns(new ViewAssociationsEventChannel());
            Application.Setup(a => a.LicensedFeatureSet).Returns(new Mock<ILicensedFeatureSet>().Object);
            // The user's drawing options: black on white, a red selection, tools used once each.
            Mock<IGlobalUserOptions> options = new Mock<IGlobalUserOptions>();
            options.Setup(o => o.WindowBack).Returns(new DrawingColor(255, 255, 255, 255));
            options.Setup(o => o.WindowFore).Returns(new DrawingColor(0, 0, 0, 255));
            options.As<IGraphicalGlobalUserOptions>().Setup(o => o.DrawingObjectSelectionColor).Returns(new DrawingColor(255, 0, 0, 255));
            options.As<IGraphicalGlobalUserOptions>().Setup(o => o.DrawingObjectSelectionHandleSizeInPixels).Returns(6);
            Application.Setup(a => a.UserOptions).Returns(options.Object);
            Application.Setup(a => a.StorageWriteContext).Returns(new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));

            Mock<IField> label = new Mock<IField>();
            label.Setup(f => f.GetValue(ProfileID)).Returns("PRO-7");
            Mock<IDomainDataSet> dataSet = new Mock<IDomainDataSet>();
            dataSet.Setup(d => d.FieldManager.ModelingElementField("Label", It.IsAny<ModelingElementType>(), 0)).Returns(label.Object);
            Project.Setup(p => p.DomainDataSet).Returns(dataSet.Object);
            Project.Setup(p => p.NumericPresentationManager).Returns(Formats);
            Project.Setup(p => p.Label).Returns("Model");
            Project.Setup(p => p.ProjectManager).Returns(projects.Object);

            // The profile's annotation settings already list conduits, as in a project that was
            // annotated before.
            CanvasProfileSettings settings = new CanvasProfileSettings(ProfileID, Application.Object, Project.As<IMappingProject>().Object);
            settings.CanvasAnnotationSettings.ElementSymbologyLinkElementTypeManager.AddElement(Conduit, true, "Conduit", System.Drawing.Color.Blue, SymbolStyle.CAD);
            CanvasManager = new ProfileCanvasManager(Formats);
            FormModel = new CanvasProfileDrawingFormModel(Application.Object, CanvasManager, settings,
                () => new CanvasAnnotationTableFieldElementManager(), new ICanvasAnnotationTableFieldDescriptor[0], new Mock<IFeatureManager>().Object);

            // The product's factory makes the annotation panel's model from the arguments the window
            // model hands it: the canvas feature manager, the profile, its annotation settings and
            // default definitions, and the window model.
            Mock<SyrofenEditorFormModelFactory> factory = new Mock<SyrofenEditorFormModelFactory>(Application.Object);
            factory.Setup(f => f.NewEngineeringProfileAnnotationControlModel(It.IsAny<object[]>())).Returns((object[] args) =>
                new ProfileAnnotationUserControlModel("ProfileAnnotationUserControlModel", Application.Object, new HmIDCollection(new[] { Conduit }),
                    (IFeatureAnnotationManager)args[0], new Mock<IGraphicalGlobalUserOptions>().Object,
                    (ElementSymbologyManagerCollection)args[2], (int)args[1], (CanvasAnnotationDefinition[])args[3], args[4]));
            Application.Setup(a => a.EditorFormModelFactory).Returns(factory.Object);
        }
    }

    /// <summary>
    /// The product's profile canvas manager: it builds the profile's canvas (the ground line,
    /// conduits and manholes, and a layer for each kind of drawn primitive) and draws the
    /// primitives that the window's tools create.
    /// </summary>
    internal sealed class ProfileCanvasManager : IProfileCanvasManager
    {
        public const int LineLayerID = 7, BorderLayerID = 8, TextLayerID = 9;
        private readonly NumericPresentationManager m_formats;

        public ProfileCanvasManager(NumericPresentationManager formats)
        {
            m_formats = formats;
        }

        public event AnnotationTableToggleOptionUpdatedDelegate AnnotationTableToggleOptionUpdated;
        public event EventHandler CanvasUpdated;

        public int ProfileID { get { return ProfileWindowHost.ProfileID; } }
        public ICanvas Canvas { get; private set; }
        public bool IsCanvasBuilt { get { return Canvas != null; } }
        public Unit StationDisplayUnit { get { return Unit.Feet; } }
        public Unit ElevationDisplayUnit { get { return Unit.Feet; } }

        public void BuildCanvas(ICanvasProfileSettings canvasProfileSettings, IDomainApplicationModel domainApplicationModel, IFeatureManager featureManager)
        {
            Canvas = new Canvas(ProfileID, m_formats, null);
            ProfileCanvas.AddTo(Canvas);
            foreach (int primitives in new[] { LineLayerID, BorderLayerID, TextLayerID })
            {
                ICanvasLayer layer = Canvas.AddLayer(primitives);
                layer.Color = new DrawingColor(0, 0, 0, 255);
                layer.AreCanvasObjectsSelectable = true;
                layer.AreCanvasObjectsRemoveable = true;
            }
            ((CanvasFeatureManager)featureManager).UpdateCanvas(Canvas);
        }

        public IPolylineCanvasObject CreateLinePrimitive(GeometryPoint[] points, bool isClosed)
        {
            ICanvasLayer layer = Canvas.GetLayer(LineLayerID);
            IPolylineCanvasObject polyline = layer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, layer.GetNextAvailableID());
            polyline.UpdateGeometry(points);
            polyline.UpdateIsClosed(isClosed);
            return polyline;
        }

        public IRectangleCanvasObject CreateBorderPrimitive(GeometryRectangle rectangle)
        {
            ICanvasLayer layer = Canvas.GetLayer(BorderLayerID);
            IRectangleCanvasObject border = layer.AddCanvasObjectAs<IRectangleCanvasObject>(CanvasObjectType.RectangleCanvasObject, layer.GetNextAvailableID());
            border.UpdateGeometry(rectangle);
            return border;
        }

        public ITextCanvasObject CreateTextPrimitive(string text, GeometryPoint point)
        {
            ICanvasLayer layer = Canvas.GetLayer(TextLayerID);
            ITextCanvasObject textObject = layer.AddCanvasObjectAs<ITextCanvasObject>(CanvasObjectType.TextCanvasObject, layer.GetNextAvailableID());
            textObject.UpdateGeometry(point);
            textObject.UpdateText(text);
            return textObject;
        }

        public CanvasContextMenuInfo[] QueryCanvasContextMenuInfo(CanvasContextMenuItemEventArgs canvasContextMenuItemEventArgs)
        {
            return new CanvasContextMenuInfo[0];
        }

        public void UpdateOnCanvasOptions() { OnCanvasUpdated(); }
        public void UpdateOnGroundProfileOptions() { OnCanvasUpdated(); }
        public void UpdateOnAnnotationTableToggleOption() { OnCanvasUpdated(); }
        public void UpdateOnAnnotationTableOptions() { OnCanvasUpdated(); }

        private void OnCanvasUpdated()
        {
            if (CanvasUpdated != null)
                CanvasUpdated(this, EventArgs.Empty);
        }

        // The profile shows no element annotation.
        public int GetLayerIDForAnnotationID(int annotationId) { return 1000 + annotationId; }
        public int GetCanvasObjectIDForElementID(int elementId) { return elementId; }
        public int GetElementIDForCanvasObjectID(int canvasObjectId) { return canvasObjectId; }
        public HmIDCollection GetApplicableElementIDs() { return new HmIDCollection(); }
        public ICanvasLayer AddAnnotationLayer(int layerId) { return Canvas.AddLayer(layerId); }
        public ITextCanvasObject AddAnnotationObject(ICanvasLayer canvasLayer, int elementId, int canvasObjectId) { return null; }
        public GeometryPoint GetLocationOfBaseElement(int elementId) { return GeometryPoint.Empty; }
        public ICanvasDXFLayerInfo[] GetAllLayerInfo() { return new ICanvasDXFLayerInfo[0]; }
        public CanvasObjectDXFLayerInfo[] GetCanvasObjectDXFLayerInfoForCanvasObjectDXFElements(ICanvasObject canvasObject, IDXFElement[] dxfElements) { return new CanvasObjectDXFLayerInfo[0]; }
    }
}
