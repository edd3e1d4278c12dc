namespace Syrofen.StormSewerProduct.Application.Components.Breaklines {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Syrofen.Drawing.Domain;
    using Syrofen.Domain;
    using Syrofen.Drawing.Support;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Mapping;
    using Syrofen.Mapping.Support;
    using Syrofen.Shapefile;
    using Syrofen.StormSewerProduct.EditorModel.Collections;
    using Syrofen.StormSewerProduct.EditorModel.Components;
    using Syrofen.StormSewerProduct.EditorModel.Components.Breaklines;
    using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    /// <remarks>
    /// This class code has been auto-generated, any changes will be lost upon regeneration.
    /// </remarks>
    public class BreaklineUserControlModel : SyrofenDockingUserControlModel {
        private BreaklineDockingListViewEditorModel m_BreaklineListViewEditorModel;
        private const string Column_ID = "ID";
        private const string Column_Label = "LABEL";

        private const byte DefaultAfterDrawAlpha = 192;
        
  public BreaklineUserControlModel(IDomainApplicationModel applicationModel) : 
                base("BreaklineUserControlModel", applicationModel) {
        }
        
        public void HighlightBreakline() {
            if (this.BreaklineListViewModel.Position < 0) {
                return;
            }
            HmIDCollection graphicObjectIDs = new HmIDCollection();
            DrawingColor drawingColor = ((IGraphicalGlobalUserOptions)(this.DomainApplicationModel.UserOptions)).AfterDrawDefaultColor;
            drawingColor.Alpha = DefaultAfterDrawAlpha;

            GeometryPoint[] pts = BreaklineListViewModel.CurrentElement.Geometry2DPoints();

            int lineThickness = 5;
            AfterDrawHelper.AfterDrawPolylineInDrawing(this.CurrentProject, FeatureManager, pts, (int)AfterDrawIDs.Breaklines, drawingColor, lineThickness);
        }
        public void ClearBreaklineHighlight() {
            FeatureManager.RemoveAfterDraw(this.CurrentProject, (int)AfterDrawIDs.Breaklines);
        }

        public int ExportToShpFile(string shpFileName, ref string errorString) {
            errorString = String.Empty;

            IList bLines = BreaklinesMngr.Elements();
            if (bLines.Count <= 0)
                return 0;
            WriteShpImpl(shpFileName, bLines);
            return bLines.Count;
        }

        public void BatchAddFromShpFile(string shpFileName, ref string errorString) {
            BreaklineListViewModel.BreaklineMngr.IsImporting = true;
            errorString = String.Empty;
            string[] labels;
            IList<GeometryPoint3D[] > readGeoms = ReadBreaklineShpGeometryImpl(shpFileName, ref errorString, out labels);
            if (readGeoms == null || readGeoms.Count == 0) {
                BreaklineListViewModel.BreaklineMngr.IsImporting = false;
                return;
            }

            for (int i = 0; i < readGeoms.Count; i++) {
                GeometryPoint3D[] geoms = readGeoms[i];
                ((DisconnectedElementEditorModelBase)(this.BreaklineListViewModel)).AddNew();

                if (string.IsNullOrEmpty(labels[i])) {
                    BreaklineListViewModel.CurrentElement.Label = BreaklinesMngr.NewElementLabel();
                }else
                    BreaklineListViewModel.CurrentElement.Label = labels[i];

                if (geoms.Length == 0)
                    continue;
                Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines.Breakline3DPoint[] bPoints = new Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines.Breakline3DPoint[1];
                for (int pNdx = 0; pNdx < geoms.Length; pNdx++) {
                    GeometryPoint3D pt = geoms[pNdx];

                    Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines.Breakline3DPoint newPoint = new Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines.Breakline3DPoint(((Syrofen.Framework.Application.IProjectApplicationModel)(this.ApplicationModel)), this.BreaklineListViewModel.CurrentElement.ID, pNdx);
                    newPoint.X = ((Unit)(Syrofen.Support.Units.Unit.Feet)).ConvertFrom(pt.X, Syrofen.Support.Units.Unit.Meters);
                    newPoint.Y = ((Unit)(Syrofen.Support.Units.Unit.Feet)).ConvertFrom(pt.Y, Syrofen.Support.Units.Unit.Meters);
                    newPoint.Elev = ((Unit)(Syrofen.Support.Units.Unit.Feet)).ConvertFrom(pt.Z, Syrofen.Support.Units.Unit.Meters);
                    bPoints[0] = newPoint;
                    this.BreaklineListViewModel.CurrentElement.PointsManager.Add(bPoints);
                }
                this.BreaklineListViewModel.CurrentElement.PointsManager.Commit();
            }
            BreaklineListViewModel.BreaklineMngr.IsImporting = false;
        }

        public BreaklineElementEditorFormModel NewBreaklineElementFormModel() {
            return new BreaklineElementEditorFormModel(this.ApplicationModel, this.BreaklineListViewModel.CurrentElement, this.BreaklineListViewModel, null);
        }

        public override IPropertyGridEditorModel GetActiveSelectionEditorModel() {
            if ((((DisconnectedElementEditorModelBase)(this.BreaklineListViewModel)).Count > 0) && (((ElementEditorModelBase)(this.BreaklineListViewModel)).Position > -1)) {
                return NewPropertyGridEditorModel();
            }
            return null;
        }
        public override void Dispose() {
            if ((this.BreaklineListViewModel != null)) {
                ((ElementEditorModelBase)(this.BreaklineListViewModel)).Dispose();
            }
            base.Dispose();
        }
        public override void HandleProjectChanged(Syrofen.Framework.Application.ProjectEventArgs e) {
        }
        public override void HandleProjectClosed(Syrofen.Framework.Application.ProjectEventArgs e) {
        }
        public override void HandleProjectOpened(Syrofen.Framework.Application.ProjectEventArgs e) {
        }
        public IDomainApplicationModel AppModel {
            get {
                return this.DomainApplicationModel;
            }
        }

        public BreaklinesManager BreaklinesMngr {
            get {
                return ((StormSewerProductProject)(((Syrofen.Framework.Application.IProjectApplicationModel)(this.ApplicationModel)).ProjectManager.CurrentProject)).BreaklinesManager;
            }
        }

        public BreaklineDockingListViewEditorModel BreaklineListViewModel {
            get {
                if ((m_BreaklineListViewEditorModel == null)) {
                    m_BreaklineListViewEditorModel = new BreaklineDockingListViewEditorModel(null, null, ((Syrofen.Framework.Application.IProjectApplicationModel)(this.ApplicationModel)).ProjectManager);
                }
                return m_BreaklineListViewEditorModel;
            }
        }
        
        public object OwnerWindow {
            get {
                return this.ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        private void WriteShpImpl(string shpFileName, IList breaklines) {
            ShapefileDataSourceWriter shpWriter = new ShapefileDataSourceWriter();
            try {

                shpWriter.CreateDataFile(shpFileName, GetFields_PolylineZ(), true, ShapeType.PolylineZ);

                foreach (Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines.BreaklinePolyline3DElement breakline in breaklines) {
                    WriteRow_PolylineZ(shpWriter, breakline);
                }
            }finally {
                shpWriter.Close();
                shpWriter.Dispose();
            }

        }

        private IList<GeometryPoint3D[]> ReadBreaklineShpGeometryImpl(string shpFileName, ref string errorMessage, out string[] labels) {
            ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
            try {
            reader.OpenDataFile(shpFileName);
            labels = null;

            int numShapes;
            IList<
              Syrofen.Support.Support.GeometryPoint3D[]
              > geomData;

            switch (reader.ShapeTypeBasic) {
                case ShapeTypeBasic.Polyline:
                    if (reader.ShapeType == ShapeType.PolylineZ)
                        errorMessage = Syrofen.Support.Support.TextManager.Current["Breaklines_IsPolyline3DSHP"];
                    else
                        errorMessage = Syrofen.Support.Support.TextManager.Current["Breaklines_IsPolyline2DSHP"];
                    break;
                default:
                    errorMessage = Syrofen.Support.Support.TextManager.Current["Breaklines_IsNotPolylineSHP"];
                    return null;
            }

            numShapes = reader.RecordCount;
            geomData = new List<GeometryPoint3D[]
              >(numShapes);
            labels = new string[numShapes];

            for (int i = 0; i < (int)numShapes; i++) {
                reader.MoveTo(i);
                Syrofen.Support.Support.GeometryPoint3D[][] geoms = reader.GetPolylineGeometry3D();
                labels[i] = (string)reader.GetFieldValue(Column_Label);
                if (geoms == null || geoms.Length == 0) {
                    errorMessage = Syrofen.Support.Support.TextManager.Current["MeshBoundsArea_GeometryReadError"];
                    break;
                }
                geomData.Add(geoms[0]);
            }
            return geomData;
            } finally {
                reader.Close();
                reader.Dispose();
            }
        }

        private void WriteRow_PolylineZ(ShapefileDataSourceWriter shpWriter, Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines.BreaklinePolyline3DElement bElement) {
            shpWriter.AddRecordBegin();
            shpWriter.WriteFieldData(bElement.ID, Column_ID);
            shpWriter.WriteFieldData(bElement.Label, Column_Label);
            shpWriter.WritePolylineGeometry(bElement.Geometry3DPointsInMeters());
            shpWriter.AddRecordEnd();
        }
        private Syrofen.Shapefile.DBFFieldInfo[] GetFields_PolylineZ() {
            List<DBFFieldInfo> fields = new List<DBFFieldInfo>();

            fields.Add(new DBFFieldInfo(Column_ID, DBFFieldType.Numeric));
            DBFFieldInfo dbf2 = new DBFFieldInfo(Column_Label, DBFFieldType.Text);
            dbf2.FieldLength = 40;
            fields.Add(dbf2);
            return fields.ToArray();
        }

        private IPropertyGridEditorModel NewPropertyGridEditorModel() {
            return new BreaklinePropertyGridEditorModel(((StormSewerProductProject)(((Syrofen.Framework.Application.IProjectApplicationModel)(this.DomainApplicationModel)).ProjectManager.CurrentProject)).BreaklinesManager, ((Syrofen.Framework.Application.IProjectApplicationModel)(this.DomainApplicationModel)).ProjectManager.CurrentProject.NumericPresentationManager, this.BreaklineListViewModel.Position, this.DomainApplicationModel);
        }
        public IFeatureManager FeatureManager {
            get { return ((IMappingApplicationModel)(this.DomainApplicationModel)).FeatureManager; }
        }
        public IDomainProject CurrentProject {
            get { return (IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject); }
        }
        private IDomainDataSet CurrentDomainDataSet {
            get { return CurrentProject.DomainDataSet; }
        }
    }
}
