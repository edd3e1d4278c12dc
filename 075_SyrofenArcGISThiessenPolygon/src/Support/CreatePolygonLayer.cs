using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

using IField = ESRI.ArcGIS.Geodatabase.IField;
using ISelectionSet = ESRI.ArcGIS.Geodatabase.ISelectionSet;


namespace Syrofen.ArcGIS.ThiessenPolygon.Support
{
    /// <summary>
    /// Every caller reaches the same instance through Current, because the constructor is private,
    /// so all fields persist between calls until FinalizeSingleton drops the instance; the next
    /// Current call then starts from the field initializers again.
    /// </summary>
    public class CreatePolygonLayer
    {
        private static CreatePolygonLayer m_Instance = null;
        private IWorkspace m_pWorkspace;
        /// <summary>
        /// Element IDs collected by ConstrucFromSelect or ConstructFromSelectionset; the arrayHmID
        /// property can also replace the list outright.
        /// </summary>
        private ArrayList m_arrayHmID = new ArrayList();
        /// <summary>
        /// One ArrayList of PointF per entry of m_TmpArrayHmID, rebuilt by ImportPoints; each list
        /// is read as consecutive pairs of segment endpoints, and SortPolygonPoint removes the
        /// points it consumes from it.
        /// </summary>
        private ArrayList aryPointCollection;
        private IFeatureClass m_Boundary;
        /// <summary>
        /// Clipping area that every output feature is cut from or intersected with; HmiCreateTable
        /// sets it before any feature is written.
        /// </summary>
        private IGeometry      m_pGeometryUnion;
        public ProgressIndicatorForm m_frmProgress;
        private IFeatureClass m_FTClassID;
        private ISelectionSet m_SelectionSet;
        private IFeatureDataset m_OutputFeatDataSet;
        private IFeatureDataset m_pFeatDataSet;
        private IScenario m_pScenario;
        private HmIDCollection m_pHmIDset;
        /// <summary>
        /// Passed as the optional before and after arguments of AddPoint, AddGeometry and
        /// AddSegment, so each item is appended at the end of its collection.
        /// </summary>
        private static object myNULL = Type.Missing;
        /// <summary>
        /// Distance within which two segment endpoints count as the same point; SortPolygonPoint
        /// overwrites it on each call with 10 when LengthUnit is Meters and 3 otherwise.
        /// </summary>
        private double dblTolerance = 3;
        /// <summary>
        /// Percentage applied to the hull's equivalent circle radius to get the buffer distance
        /// when no boundary class is set.
        /// </summary>
        private double m_Percentage;
        private bool m_ShapeFile;
        private ModelingElementCollection m_EnumElements;
        private IWorkspace m_OutputWorkspace;
        private LengthUnit m_LengthUnit;
        private IGxObject m_pGxObject;

        /// <summary>
        /// Written by SortPolygonPoint just before CreatePolygonFeatures reads it: false means the
        /// chain closed into a ring (intersect mode), true means an open line (cut mode).
        /// </summary>
        private bool m_EdgePoint = true;
        private bool m_Success = true;
        /// <summary>
        /// Points left over after chaining; when it is not empty, its first two points form a
        /// second cutting line.
        /// </summary>
        private ArrayList m_anotherLine = new ArrayList();
        public ISpatialReference m_pSpatialReference;
        public ISpatialReference m_pSRPoint;
        public ISpatialReference m_pSRBoundary;
        public ArrayList m_PolygonPoint = new ArrayList();
        /// <summary>
        /// Holds IPoint objects. GetPolygonPoint reads it at the indexes in m_PolygonPointID, and
        /// CreatePolygonFeatures reads it at the loop position of m_TmpArrayHmID, so its entries
        /// must line up with those IDs.
        /// </summary>
        public ArrayList m_TmpPolygonPoint = new ArrayList();
        /// <summary>
        /// IDs written to the output features; its Count sets how many point lists ImportPoints
        /// creates and how many steps HmiCreateTable runs.
        /// </summary>
        public ArrayList m_TmpArrayHmID = new ArrayList();
        /// <summary>
        /// Indexes into m_TmpPolygonPoint for the hull points, read by ImportPoints from lines with
        /// fewer than three fields.
        /// </summary>
        private ArrayList m_PolygonPointID = new ArrayList();
        public ArrayList m_aryBoundGeometry = new ArrayList();
        /// <summary>
        /// Field position that receives the element ID in the feature buffer. The value 2 matches
        /// the layout from BasicFields (OID 0, Shape 1, ID 2). BasicFields sets it to 1 for remote
        /// database workspaces, and nothing in this class sets it back to 2.
        /// </summary>
        private int nIndex = 2;
        /// <summary>
        /// In a remote database, gdbDeleteData matches this name against the dataset's subsets when
        /// it is not empty.
        /// </summary>
        private string m_strOutputName="";
        /// <summary>
        /// Owner window for every message box shown by this class.
        /// </summary>
        public System.Windows.Forms.IWin32Window m_TPFormHandle;
        private CreatePolygonLayer() { }

        // Finalize Singleton
        public static void FinalizeSingleton()
        {
            m_Instance = null;
        }

        public static CreatePolygonLayer Current
        {
            get
            {
                // The instance is created on first access and returned on each later access.
                if (m_Instance == null) m_Instance = new CreatePolygonLayer();
                return m_Instance;
            }
        }
        public string strOutputName
        {
            get { return m_strOutputName;}
            set { m_strOutputName = value;}
        }
        public IFeatureClass BoundaryFTClass
        {
            get { return m_Boundary; }
            set { m_Boundary = value; }
        }
        public bool ShapeFile
        {
            get { return m_ShapeFile; }
            set { m_ShapeFile = value; }
        }
        public ModelingElementCollection HmEnumElements
        {
            get { return m_EnumElements; }
            set { m_EnumElements= value; }
        }
        public ArrayList arrayHmID
        {
            get { return m_arrayHmID; }
            set { m_arrayHmID = value; }
        }
        public IWorkspace Workspace
        {
            get { return m_pWorkspace; }
            set { m_pWorkspace = value; }
        }
        public IScenario HmScenario
        {
            get { return m_pScenario; }
            set { m_pScenario = value; }
        }
        public HmIDCollection HmIDset
        {
            get { return m_pHmIDset; }
            set { m_pHmIDset = value; }
        }
        public ISelectionSet SelectionSet
        {
            get { return m_SelectionSet; }
            set { m_SelectionSet = value; }
        }
        public IGxObject OutGxObject
        {
            get { return m_pGxObject; }
            set { m_pGxObject = value; }
        }
        public IWorkspace OutputWorkspace
        {
            get { return m_OutputWorkspace; }
            set { m_OutputWorkspace = value; }
        }
        public IFeatureDataset OutputFeatDataSet
        {
            get { return m_OutputFeatDataSet; }
            set { m_OutputFeatDataSet = value; }
        }
        public IFeatureDataset  FeatDataSet
        {
            get { return m_pFeatDataSet; }
            set { m_pFeatDataSet = value; }
        }
        public IFeatureClass FeatureClassID
        {
            get { return m_FTClassID; }
            set { m_FTClassID = value; }
        }
        public double BufferPercentage
        {
            get { return m_Percentage; }
            set { m_Percentage = value; }
        }
        /// <summary>
        /// HmiCreateTable clears this on abort or failure; nothing in this class sets it back to
        /// true, so only the public setter resets it between runs.
        /// </summary>
        public bool Success
        {
            get { return m_Success; }
            set { m_Success = value; }
        }
        public LengthUnit LengthUnit
        {
            get { return m_LengthUnit; }
            set { m_LengthUnit = value; }
        }
        /// <summary>
        /// Sets the clipping area, then writes one feature per element index through pCursor and
        /// pFeatureBuffer. ProgressBarStart must already have created m_frmProgress, and
        /// ImportPoints must have built one point list per entry of m_TmpArrayHmID. Returns false
        /// only when CreatePolygonFeatures returns false; an abort from the progress form ends the
        /// loop and clears m_Success, but the method still returns true.
        /// </summary>
        public bool  HmiCreateTable(IFeatureCursor pCursor,IFeatureBuffer pFeatureBuffer,
                                    IGeometry pgeoBoundary,string  strTableName,string IDFieldName)
        {
            if (m_Boundary!=null )
            {
                // With a boundary class set, the caller's geometry (for example from
                // ConstructUnion) is used as it is, and BufferPercentage plays no part.
                m_pGeometryUnion =pgeoBoundary;
            }
            else
            {
                // Without a boundary, the hull of the listed points is buffered outward, so cells
                // near the edge still get a finite area to be cut from.
                IPointCollection pMultiPoint = GetPolygonPoint();
                IPolygon pPolyPoint  = PointToPolygon(pMultiPoint);
                IArea pnArea = (IArea)pPolyPoint;
                ITopologicalOperator pnTopoOP = (ITopologicalOperator)pPolyPoint;
                //construct a polyling if there are only 2 PolygonPoint
                if (pnArea.Area == 0)
                {
                    // Zero area means the listed points are collinear, for example exactly two
                    // points. In that case a polyline through them is buffered instead, which
                    // yields a rounded strip around the line.
                    IPointCollection pTempPointCollection = new PolylineClass();
                    foreach (int nTemp in m_PolygonPointID)
                    {
                        IPoint pEasch = (IPoint)(m_TmpPolygonPoint[nTemp]);
                        pTempPointCollection.AddPoint(pEasch, ref myNULL, ref myNULL);
                    }
                    IPolyline pLine = (IPolyline)pTempPointCollection;
                    pnTopoOP = (ITopologicalOperator)pLine;
                }

                double dblPeri = pPolyPoint.Length;
                // The perimeter divided by 2π is the radius of a circle with the same perimeter,
                // which is then scaled by the percentage. Example: a perimeter of 6283.2 with
                // BufferPercentage 10 gives 6283.2 / π / 2 = 1000, then 1000 × 10 / 100 = 100.
                double dblRadius = dblPeri / System.Math.PI / 2 * m_Percentage / 100;
                m_pGeometryUnion = pnTopoOP.Buffer(dblRadius);
                // Uses the same spatial reference that BasicFields puts on the Shape field, so the
                // cut pieces match the output class.
                m_pGeometryUnion.SpatialReference = m_pSpatialReference;
            }
            m_frmProgress.AddTask(TextManager.Current["creatingPolygons"]);
            m_frmProgress.IncrementTask();
            // One progress step per ID, although indexes skipped below do not advance it.
            m_frmProgress.BeginTask(m_TmpArrayHmID.Count);

            for (int i = 0; i < m_TmpArrayHmID.Count; i++)
            {
                // Indexes with an empty point list are skipped, except index 0, which is always
                // passed on. There, fewer than two points means nothing is written unless a
                // boundary is set, in which case the whole clipping area is written.
                if (((ArrayList)aryPointCollection[i]).Count >= 1 || i <= 0)
                {
                    // The abort flag is checked before each processed index, so features already
                    // inserted stay in the cursor.
                    if (m_frmProgress.IsAborted)
                    {
                        m_Success = false;
                        break;
                    }
                    m_frmProgress.IncrementStep();
                    // Passes i as JunctionID, so m_TmpPolygonPoint[i] decides which piece of a cut
                    // belongs to this ID.
                    if (!CreatePolygonFeatures(pCursor, pFeatureBuffer,
                        (ArrayList)aryPointCollection[i], m_TmpArrayHmID[i],i))
                    {
                        m_Success = false;
                        return false;
                    }
                }
            }
            m_frmProgress.EndTask();
            return true;
        }
        /// <summary>
        /// Creates the output class with the BasicFields layout. The container is picked in this
        /// order of precedence: remote database, output dataset, non-shapefile workspace, shapefile
        /// workspace. The first two branches use Current.OutputFeatDataSet and
        /// Current.OutputWorkspace rather than pFeatureWorkspace.
        /// </summary>
        public IFeatureClass CreateFeatureClass(IFeatureWorkspace pFeatureWorkspace,string className,
            string IDfieldName, esriGeometryType GeomType)
        {
            IFields pFields = this.BasicFields(IDfieldName,GeomType);
            // A null field set means a remote workspace without an output dataset; BasicFields has
            // already shown the message and stopped the progress form.
            if (pFields == null) return null;


            IFeatureDataset OutFeatDataset = Current.OutputFeatDataSet;
            IWorkspace workspace = Current.OutputWorkspace;
            IFeatureClass featureClass = null;
            try
            {
                // Remote workspaces create the class inside the output dataset, which BasicFields
                // has checked is non-null.
                if (workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                {
                    featureClass = OutFeatDataset.CreateFeatureClass(className, pFields, null, null,
                    esriFeatureType.esriFTSimple, "Shape", "");
                }
                else if (OutFeatDataset != null)
                { 
                    featureClass = OutFeatDataset.CreateFeatureClass(className, pFields, null, null,
                    esriFeatureType.esriFTSimple, "Shape", "");
                }
                else if (!m_ShapeFile)
                {
                    // Without a dataset or shapefile target, the class is created with an explicit
                    // class ID taken from the "esriCore.Feature" ProgID.
                    UID _uid = new UIDClass();
                _uid.Value = "esriCore.Feature";
                featureClass = pFeatureWorkspace.CreateFeatureClass(className, pFields, _uid, null,
                    esriFeatureType.esriFTSimple, "Shape", "");
                }
                else if (m_ShapeFile)
                {
                    // Shapefile targets pass no class ID and no extension class ID.
                    featureClass = pFeatureWorkspace.CreateFeatureClass(className, pFields, null, null,
                    esriFeatureType.esriFTSimple, "Shape", "");
                }
            }
            catch
            {
                //Delete the dataset in the path and try again
                DialogResult dlgResult = MessageBox.Show(m_TPFormHandle, TextManager.Current["errorClassNameExists", className], 
                    TextManager.Current["caption"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                // Any creation failure is reported as a name clash. Yes deletes the feature class
                // of that name in pFeatureWorkspace and retries by recursion, so a creation that
                // keeps failing asks again each round. No, or a failed delete, stops the progress
                // form and returns null.
                if (dlgResult == DialogResult.Yes)
                {
                    if (this.gdbDeleteData((IWorkspace)pFeatureWorkspace, className, esriDatasetType.esriDTFeatureClass))
                    {
                        return this.CreateFeatureClass(pFeatureWorkspace, className, IDfieldName, GeomType);
                    }
                    else
                    {
                        Current.ProgressBarStop(); //Stop progress bar
                        return null;
                    }
                }
                else
                {
                    Current.ProgressBarStop(); //Stop progress bar
                    return null;
                }
            }
            return featureClass;
        }
        /// <summary>
        /// Builds five fields: OID SyrofenID at 0, Shape at 1, the ID field at 2, then Shape_Length
        /// and Shape_Area. FieldCount_2 = 2 reserves the two slots filled by set_Field, and
        /// AddField appends the other three. Returns null after a message and stopping progress
        /// when a remote workspace has no output dataset.
        /// </summary>
        public IFields BasicFields(string IDfieldName, esriGeometryType GeomType)
        {
            IFields pFields = new FieldsClass();
            IFieldsEdit pFieldsEdit = (IFieldsEdit)pFields;
            pFieldsEdit.FieldCount_2 = 2;


            IGeometryDef pGeometryDef = new GeometryDefClass();
            IGeometryDefEdit pGeometryDefEdit = (IGeometryDefEdit) pGeometryDef;
            IField pField = new FieldClass();
            IFieldEdit pFieldEdit = (IFieldEdit)pField;

            pFieldEdit.Name_2 = "SyrofenID";
            pFieldEdit.Type_2 = esriFieldType.esriFieldTypeOID;
            pFieldEdit.AliasName_2 = "SyrofenID";
            pFieldEdit.IsNullable_2 = false;

            pFieldsEdit.set_Field(0, pField);

            int WhichOneIsBetter = 4;
            // AvgNumPoints is a storage hint of 4 vertices per shape.
            pGeometryDefEdit.AvgNumPoints_2 = WhichOneIsBetter;
            pGeometryDefEdit.GeometryType_2 = GeomType;

            // A single spatial index grid of size 100, with neither M nor Z values.
            pGeometryDefEdit.GridCount_2 = 1;
            pGeometryDefEdit.set_GridSize(0, 100);
            pGeometryDefEdit.HasM_2 = false;
            pGeometryDefEdit.HasZ_2 = false;
            pGeometryDefEdit.SpatialReference_2 = m_pSpatialReference;

            // In a remote database, the geometry definition is taken from the Shape field of the
            // first feature class in the output dataset, and only its geometry type is changed;
            // that first subset must be a feature class with a field named Shape.
            if (Current.OutputWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {
                if (Current.OutputFeatDataSet == null)
                {
                    MessageBox.Show(m_TPFormHandle, TextManager.Current["errorSelectCorrectFCDataSet"], TextManager.Current["caption"]);
                    Current.ProgressBarStop(); //Stop progress bar
                    return null;
                }
                IFeatureDataset Fdataset = Current.OutputFeatDataSet;
                IEnumDataset Edataset = Fdataset.Subsets;
                IDataset dataset = Edataset.Next();
                IFeatureClass featureClass = (IFeatureClass)dataset;
                int index = featureClass.Fields.FindField("Shape");
                IField field = featureClass.Fields.get_Field(index);
                IGeometryDef GeoDef = field.GeometryDef;
                pGeometryDefEdit = (IGeometryDefEdit)GeoDef;
                pGeometryDefEdit.GeometryType_2 = GeomType;
                // From here on, CreatePolygonFeatures writes the element ID at buffer position 1.
                nIndex = 1;
            }

            pField = new FieldClass();
            pFieldEdit = (IFieldEdit)pField;
            pFieldEdit.Name_2 = "Shape";
            pFieldEdit.Type_2 = esriFieldType.esriFieldTypeGeometry;
            pFieldEdit.AliasName_2 = "Shape";
            pFieldEdit.IsNullable_2 = true;
            pFieldEdit.Editable_2 = true;
            // Carries either the fresh definition built above or the one taken from the dataset.
            pFieldEdit.GeometryDef_2 = (IGeometryDef)pGeometryDefEdit;
            pFieldsEdit.set_Field(1, pField);

            pField = new FieldClass();
            pFieldEdit = (IFieldEdit)pField;
            pFieldEdit.Name_2 = IDfieldName;
            // The ID field takes its type from ArcObjectsLibrary.Current.LinkID and is not
            // nullable, so every inserted feature needs an ID value.
            pFieldEdit.Type_2 = ArcObjectsLibrary.Current.LinkID;
            pFieldEdit.AliasName_2 = IDfieldName;
            pFieldEdit.IsNullable_2 = false;
            pFieldsEdit.AddField(pField);

            pField = new FieldClass();
            pFieldEdit = (IFieldEdit)pField;
            pFieldEdit.Name_2 = "Shape_Length";
            pFieldEdit.Type_2 = esriFieldType.esriFieldTypeDouble;
            pFieldEdit.AliasName_2 = "Shape_Length";
            pFieldEdit.IsNullable_2 = false;
            pFieldsEdit.AddField(pField);

            pField = new FieldClass();
            pFieldEdit = (IFieldEdit)pField;
            pFieldEdit.Name_2 = "Shape_Area";
            pFieldEdit.Type_2 = esriFieldType.esriFieldTypeDouble;
            pFieldEdit.AliasName_2 = "Shape_Area";
            pFieldEdit.IsNullable_2 = false;
            pFieldsEdit.AddField(pField);
            return pFieldsEdit;
        }
        /// <summary>
        /// Writes one feature for one element. NoSortPoints holds segment endpoints in pairs,
        /// PolygonID is stored at field nIndex, and JunctionID indexes m_TmpPolygonPoint for the
        /// point whose side of a cut is kept. SortPolygonPoint removes the points it consumes from
        /// the list passed in. Returns false only when the user answers No after an error.
        /// </summary>
        public bool  CreatePolygonFeatures(IFeatureCursor pCursor,IFeatureBuffer pFeatureBuffer,
                                        ArrayList NoSortPoints,object PolygonID,int JunctionID)
        {

            // Fewer than two points cannot form a segment. Without a boundary nothing is written;
            // with a boundary the entire clipping area becomes this element's feature.
            if (NoSortPoints.Count < 2 && m_Boundary == null)
            {
                return true;
            }
            else if (NoSortPoints.Count < 2 && m_Boundary != null)
            {
                pFeatureBuffer.Shape = m_pGeometryUnion;
                pFeatureBuffer.set_Value(nIndex, PolygonID);
                pCursor.InsertFeature(pFeatureBuffer);
                return true;
            }
            IPointCollection pPointCollection;
            IGeometry pGeometry;
            ArrayList pSortedArray = new ArrayList();
            bool bContinue = true;
            try
            {
                // Sorting also sets m_EdgePoint and m_anotherLine, which decide the branches
                // below, so it has to run first.
                pSortedArray = SortPolygonPoint(NoSortPoints);
                if (!m_EdgePoint)
                    pPointCollection = new PolygonClass();
                else
                    pPointCollection = new PolylineClass();

                // Each sorted PointF becomes an IPoint; the collection is a polygon in ring mode
                // and a polyline in cut mode.
                for (int i = 0; i < pSortedArray.Count; i++)
                {
                    IPoint pPoint = new PointClass();
                    PointF ptTemp = (PointF)pSortedArray[i];
                    pPoint.PutCoords(ptTemp.X, ptTemp.Y);
                    pPointCollection.AddPoint(pPoint, ref myNULL, ref myNULL);
                }
                if (!m_EdgePoint)
                {
                    ITopologicalOperator2 pTopController2 = (ITopologicalOperator2)pPointCollection;
                    // A closed ring is intersected with the clipping area at the area's own
                    // dimension, so only the part of the ring inside the area remains.
                    pGeometry = pTopController2.Intersect(m_pGeometryUnion, m_pGeometryUnion.Dimension);
                }
                else
                {
                    // An open chain splits the clipping area into left and right pieces, and the
                    // piece that contains this element's own point is kept. Example: a line
                    // running north across the area, with the element's point east of it, keeps
                    // the east piece.
                    ITopologicalOperator pTopController = (ITopologicalOperator)m_pGeometryUnion;  
                    IGeometry pCutGeometryLeft, pCutGeometryRight;
                    pTopController.Cut((IPolyline)pPointCollection, out pCutGeometryLeft, out pCutGeometryRight);
                    IRelationalOperator pRelCutLeft = (IRelationalOperator)pCutGeometryLeft;
                    if (pRelCutLeft.Contains((IGeometry)m_TmpPolygonPoint[JunctionID]))
                        pGeometry = pCutGeometryLeft;
                    else
                        pGeometry = pCutGeometryRight;

                    // Leftover points give a second cut. Their first two points form a line that
                    // trims the kept piece again, which is simplified first if it is not known to
                    // be simple, and the side holding the element's point is chosen the same way.
                    if (m_anotherLine.Count > 0)
                    {
                        pPointCollection = new PolylineClass();
                        for (int i = 0; i < 2; i++)
                        {
                            IPoint pPoint = new PointClass();
                            pPoint.X = ((PointF)m_anotherLine[i]).X;
                            pPoint.Y = ((PointF)m_anotherLine[i]).Y;
                            pPointCollection.AddPoint(pPoint, ref myNULL, ref myNULL);
                        }
                        pTopController = (ITopologicalOperator)pGeometry;
                        if (!pTopController.IsSimple)
                            pTopController.Simplify();
                        pTopController.Cut((IPolyline)pPointCollection, out pCutGeometryLeft, out pCutGeometryRight);
                        pRelCutLeft = (IRelationalOperator)pCutGeometryLeft;
                        if (pRelCutLeft.Contains((IGeometry)m_TmpPolygonPoint[JunctionID]))
                            pGeometry = pCutGeometryLeft;
                        else
                            pGeometry = pCutGeometryRight;
                    }
                }

                ITopologicalOperator pTestSimple = (ITopologicalOperator)pGeometry;
                // The result is simplified before it is stored so that the insert receives valid
                // geometry.
                if (!pTestSimple.IsSimple)
                    pTestSimple.Simplify();
                IGeometry pGeo = (IGeometry)pTestSimple;

                try
                {
                    // If the insert fails, the user is asked whether to continue. Yes moves on to
                    // the next element; No stops the progress form and makes the method return
                    // false.
                    pFeatureBuffer.Shape = pGeo;
                    pFeatureBuffer.set_Value(nIndex, PolygonID);
                    pCursor.InsertFeature(pFeatureBuffer);
                }
                catch
                {
                    DialogResult dlgResult = MessageBox.Show(m_TPFormHandle, TextManager.Current["errorPointCoordinatesOutOfBounds", PolygonID.ToString()],
                        TextManager.Current["caption"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dlgResult == DialogResult.No)
                    {
                        Current.ProgressBarStop(); //Stop progress bar
                        bContinue = false;
                    }
                    else
                        bContinue = true;
                }
                // The COM objects are released explicitly, so they are not held until garbage
                // collection during long loops; geometries made in process are not COM objects.
                if (System.Runtime.InteropServices.Marshal.IsComObject(pPointCollection))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pPointCollection);
                if (System.Runtime.InteropServices.Marshal.IsComObject(pTestSimple))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pTestSimple);
                pPointCollection = null;
            }
            catch (Exception ee)
            {
                // Any other error shows the full exception text and offers the same continue or
                // stop choice.
                DialogResult dlgResult = MessageBox.Show(m_TPFormHandle, TextManager.Current["errorException", ee.ToString()], 
                    TextManager.Current["caption"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dlgResult == DialogResult.No)
                {
                    Current.ProgressBarStop(); //Stop progress bar
                    bContinue = false;
                }
                else
                    bContinue = true;
            }
            return bContinue;
        }
        /// <summary>
        /// Reads the tab-separated file at path. A line with three or more fields is "index, X, Y"
        /// and appends a PointF to aryPointCollection[index]; a shorter line holds one integer that
        /// goes into m_PolygonPointID. The first blank line ends reading. Returns true whenever it
        /// returns; a bad number or an index outside 0 to m_TmpArrayHmID.Count - 1 throws to the
        /// caller.
        /// </summary>
        public bool  ImportPoints(string path)
        {
            int id;
            StreamReader stream = null;
            // Each call discards earlier point lists and hull indexes.
            this.aryPointCollection = new ArrayList();
            try 
            {
                this.m_PolygonPointID.Clear();
                stream = new StreamReader(path);
                // One empty list per ID is created up front, so point lines can add by index
                // directly, and indexes that never appear stay empty.
                for (int j = 0; j < this.m_TmpArrayHmID.Count; j++)
                {
                   ArrayList  temp = new ArrayList();
                   this.aryPointCollection.Add(temp);
                }
                string str = stream.ReadLine();
                
                while (str != null)
                {
                    string[] strArray = str.Split(new char[] { '\t' });
                    if (strArray.Length > 2)
                    {
                        PointF item = new PointF();
                        id = int.Parse(strArray[0]);
                        // Coordinates are parsed with NumberStyles.Any and the application's
                        // number format, then narrowed to float. Example: 1234567.89 is stored as
                        // 1234567.875.
                        item.X = (float)double.Parse(strArray[1], System.Globalization.NumberStyles.Any, FormatProvider.Current.NumberFormatInfo);
                        item.Y = (float)double.Parse(strArray[2], System.Globalization.NumberStyles.Any, FormatProvider.Current.NumberFormatInfo);
                        ((ArrayList)this.aryPointCollection[id]).Add(item);
                    }
                    else
                    {
                        strArray[0] = strArray[0].Trim();
                        // Only the first field of a short line is used, so "7" and "7\tx" both add
                        // 7; a blank or whitespace-only line stops reading for the rest of the
                        // file.
                        if (strArray[0] == "")
                        {
                            break;
                        }
                        this.m_PolygonPointID.Add(int.Parse(strArray[0]));
                    }
                    str = stream.ReadLine();
                }
                stream.Close();
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return true;
        }
        /// <summary>
        /// Merges every non-null feature shape in pFTClass into one polygon, suitable as the
        /// boundary geometry for HmiCreateTable. Each ShapeCopy goes into a geometry bag, and
        /// ConstructUnion on a new empty polygon merges the bag's contents.
        /// </summary>
        public IGeometry ConstructUnion(IFeatureClass pFTClass)
        {
            IGeometryCollection pGeomCol = new GeometryBagClass() as IGeometryCollection;
            IGeometry pGeom = pGeomCol as IGeometry;
            // A null filter returns every feature of the class.
            IFeatureCursor pFCur = pFTClass.Search(null, false);
            IFeature pFeat = pFCur.NextFeature();
            while (pFeat != null)
            {
                if(pFeat.ShapeCopy != null)
                    pGeomCol.AddGeometry(pFeat.ShapeCopy, ref myNULL, ref myNULL);
                pFeat = pFCur.NextFeature();
            }
            ITopologicalOperator pTopo = new PolygonClass() as ITopologicalOperator;
            pTopo.ConstructUnion(pGeomCol as IEnumGeometry);
            return pTopo as IGeometry;
        }
        /// <summary>
        /// Creates and shows a new cancellable progress form. HmiCreateTable uses m_frmProgress, so
        /// this call must come first.
        /// </summary>
        public void ProgressBarStart()
        {
            m_frmProgress = new ProgressIndicatorForm(false);
            m_frmProgress.CanCancel = true;
            m_frmProgress.Show();
        }
        /// <summary>
        /// Closes the form without clearing the reference; the error paths throughout the class
        /// call it before returning.
        /// </summary>
        public void ProgressBarStop()
        {
            if (m_frmProgress != null)
                m_frmProgress.Close();
        }
        /// <summary>
        /// Turns the hull points into a closed polygon whose Length and Area HmiCreateTable uses
        /// for the buffer radius and the degenerate check. The points are simplified, sorted by X
        /// then Y, split by the side flag of the line from the first sorted point to the last, and
        /// joined into one ring. pMultiPoint itself is simplified and reordered in place.
        /// </summary>
        public IPolygon PointToPolygon(IPointCollection pMultiPoint)
        {
            int mSortFlag = 0;
            IPointCollection pBuff = new PolygonClass();
            // try buffering a polygon to see if its valid
            pBuff.AddPointCollection(pMultiPoint);
            ITopologicalOperator2 pTopo2 = (ITopologicalOperator2)pBuff;
            // buffer returns a non-simple geometry so flag the geometry to resimplify at every operation
            // set sorting flag off
            pTopo2.IsKnownSimple_2 = false;
            mSortFlag = 1;

            // mark geometry uknown so it will resimplify itself on every gemetric operation
            pTopo2 = (ITopologicalOperator2)pMultiPoint;
            pTopo2.IsKnownSimple_2 = false;
            // Simplifying a multipoint drops duplicate points, so the sort and the split below see
            // each location once.
            pTopo2.Simplify();

            // sort the points
            IPoint[] ESRIPnt = new IPoint[1];
            // Exchange sort by X, with Y breaking ties. Example: (5,1),(2,3),(2,1) becomes
            // (2,1),(2,3),(5,1) after three swaps.
            for (int i = 0; i < pMultiPoint.PointCount; i++)
            {
                for (int j = i + 1; j < pMultiPoint.PointCount; j++)
                {
                    // This swaps points i and j. Point i is taken before point j overwrites it, and
                    // its clone is written to j, so the collection does not hold the same point twice.
                    if (pMultiPoint.get_Point(j).X < pMultiPoint.get_Point(i).X || (pMultiPoint.get_Point(j).X == pMultiPoint.get_Point(i).X && pMultiPoint.get_Point(j).Y < pMultiPoint.get_Point(i).Y))
                    {
                        ESRIPnt[0] = pMultiPoint.get_Point(j);
                        IClone pClone = (IClone)pMultiPoint.get_Point(i);
                        pMultiPoint.ReplacePoints(i, 1, 1, ref ESRIPnt[0]);
                        ESRIPnt[0] = (IPoint)pClone.Clone();
                        pMultiPoint.ReplacePoints(j, 1, 1, ref ESRIPnt[0]);
                    }
                }
            }

            // create a line(two point polyline) to calcuale what points are on left and Right of the line
            IPoint pFirstPoint = new PointClass();
            IPoint pLastPoint = new PointClass();
            // After sorting, these are the points with the smallest and the largest X.
            pMultiPoint.QueryPoint(0, pFirstPoint);
            pMultiPoint.QueryPoint(pMultiPoint.PointCount - 1, pLastPoint);
            ILine pLine = new LineClass();
            pLine.PutCoords(pFirstPoint, pLastPoint);
            ICurve pCurve = pLine as ICurve;
            bool isLeft = true;
            double dblant = 0;
            double dAlong = 0;
            IPointCollection pLeftPnts = new MultipointClass();
            IPointCollection pRightPnts = new MultipointClass();
            for (int i = 0; i < pMultiPoint.PointCount; i++)
            {
                IPoint pTemP = new PointClass();
                // Only the last argument, the curve's side flag, is used. The nearest point, the
                // distance along the line and the distance from it are discarded, and points whose
                // flag is true go to pLeftPnts.
                pCurve.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, pMultiPoint.get_Point(i), false, pTemP, ref dAlong, ref dblant, ref isLeft);
                if (isLeft == true)
                    pLeftPnts.AddPoint(pMultiPoint.get_Point(i), ref myNULL, ref myNULL);

                else
                    pRightPnts.AddPoint(pMultiPoint.get_Point(i), ref myNULL, ref myNULL);
            }
            // either rectify the right pointcollection or left based on how many points are on the left of the straight line between the 
            // start and end point. If there are more points on the left of the line we have to reverse the order of the pointcollection and start ttie
            // polygon from another direction, this guarantees that the polygon will be created in the correct direction

            ISegmentCollection pSegColl = new RingClass();
            // The right group is joined in sorted order, so n points give n − 1 segments.
            for (int i = 0; i < pRightPnts.PointCount - 1; i++)
            {
                ILine pSegment = new LineClass();
                pSegment.PutCoords(pRightPnts.get_Point(i), pRightPnts.get_Point(i + 1));
                pSegColl.AddSegment((ISegment)pSegment, ref myNULL, ref myNULL);
            }

            ILine pSeg1 = new LineClass();

            // A link runs from the right group's last point to the left group's first point, or
            // back to the right group's own first point when the left group is empty.
            if (pRightPnts.PointCount > 0 && pLeftPnts.PointCount > 0)
                // need to close right off and add on left to start
                pSeg1.PutCoords(pRightPnts.get_Point(pRightPnts.PointCount - 1), pLeftPnts.get_Point(0));
            else if (pRightPnts.PointCount > 0)
                pSeg1.PutCoords(pRightPnts.get_Point(pRightPnts.PointCount - 1), pRightPnts.get_Point(0));
            // order is alway the same in this trivial case

            pSegColl.AddSegment((ISegment)pSeg1, ref myNULL, ref myNULL);
            // now add the left chain
            for (int i = pLeftPnts.PointCount - 1; i > 0; i--)
            {
                // The left group is added walking down from its last point to its first.
                ILine pSegment = new LineClass();
                pSegment.PutCoords(pLeftPnts.get_Point(i), pLeftPnts.get_Point(i - 1));
                pSegColl.AddSegment((ISegment)pSegment, ref myNULL, ref myNULL);
            }
            // now we have to close the portion of the polygon on the left, depending on the size of the two chains determines the
            // start pont of this segment to maintain order
            if (pRightPnts.PointCount > 0 && pLeftPnts.PointCount > 0)
            {
                ILine pSeg2 = new LineClass();
                pSeg2.PutCoords(pLeftPnts.get_Point(0), pRightPnts.get_Point(0));
                pSegColl.AddSegment((ISegment)pSeg2, ref myNULL, ref myNULL);
            }
            else if (pLeftPnts.PointCount > 0)
            {
                ILine pSeg3 = new LineClass();
                pSeg3.PutCoords(pLeftPnts.get_Point(0), pLeftPnts.get_Point(pLeftPnts.PointCount - 1));
                pSegColl.AddSegment((ISegment)pSeg3, ref myNULL, ref myNULL);
            }
            // Create the polygon form the segments , this ensures beyond doubt that the points are in the correct order to 
            // generate a polygon
            IRing pRing = (IRing)pSegColl;
            // Close connects the ring's end back to its start if they differ.
            pRing.Close();
            IGeometryCollection pPolyGeo = new PolygonClass();
            pPolyGeo.AddGeometry(pRing, ref myNULL, ref myNULL);
            IPolygon pPolygon;
            if (mSortFlag == 0)
                pPolygon = (IPolygon)pBuff;
            else
                // points were not simple so use the buffered version of the geometry
                pPolygon = (IPolygon)pPolyGeo;

            return pPolygon;
        }
        #region Private Finction
        /// <summary>
        /// Builds a multipoint from the m_TmpPolygonPoint entries at each index in
        /// m_PolygonPointID, in list order; a repeated index adds the same point again.
        /// </summary>
        private IPointCollection GetPolygonPoint()
        {
            IPointCollection pnMultiPoint = new MultipointClass();
            foreach (int i in m_PolygonPointID)
            {
                IPoint pnTmp = (IPoint)(m_TmpPolygonPoint[i]);
                pnMultiPoint.AddPoint(pnTmp,ref myNULL,ref myNULL);
            }
            return pnMultiPoint;
        }
        /// <summary>
        /// Chains paired segment endpoints into one ordered point list. It starts from the first
        /// pair and repeatedly finds the remaining endpoint nearest to the chain's end; if that
        /// endpoint is within tolerance, the other point of its pair extends the chain. At least
        /// two points are required, and the caller checks this.
        /// </summary>
        private ArrayList SortPolygonPoint(ArrayList NoSortPoints)
        {
            ArrayList aTempPoints = new ArrayList();
            PointF pPoints = new PointF();

            // The first pair seeds the chain, and pPoints tracks the end being extended, here the
            // pair's second point.
            aTempPoints.Add((PointF)NoSortPoints[0]);
            NoSortPoints.RemoveAt(0);

            pPoints = (PointF)NoSortPoints[0];
            aTempPoints.Add((PointF)pPoints);
            NoSortPoints.RemoveAt(0);

            bool add = true;
            m_anotherLine.Clear();

            // Modify dblTolerance according to unit
            if (Current.LengthUnit == LengthUnit.Meters)
                dblTolerance = 10;
            else
             dblTolerance = 3;

            while (NoSortPoints.Count > 0)
            {
                bool match = false;
                int nPointIndex;
                double dblTemp;
                // Example: with the chain [P0,P1] and the remaining points [P2,P3], if P2 lies 1
                // unit from P1 (tolerance 3), index 0 is even, so P3 is appended and both points
                // are removed, giving [P0,P1,P3].
                dblTemp = NearestPoint(pPoints, NoSortPoints, out nPointIndex);
                if (dblTemp < dblTolerance)
                {
                    //found match
                    //remove point from list
                    match = true;
                    // Pairs sit at even and odd positions (0-1, 2-3 and so on); removing two at a
                    // time keeps the positions of later pairs aligned.
                    if (nPointIndex % 2 == 0)
                    {
                        //even index. get odd adjacent, remove both from pointsList
                        pPoints = (PointF)NoSortPoints[nPointIndex + 1];
                        if (add)
                        {
                            aTempPoints.Add(pPoints);
                        }
                        else
                        {
                            aTempPoints.Insert(0, pPoints);
                        }
                        NoSortPoints.RemoveRange(nPointIndex, 2);
                    }
                    else
                    {
                        //odd index. get even adjacent, remove both from pointsList
                        pPoints = (PointF)NoSortPoints[nPointIndex - 1];
                        if (add)
                        {
                            aTempPoints.Add(pPoints);
                        }
                        else
                        {
                            aTempPoints.Insert(0, pPoints);
                        }
                        NoSortPoints.RemoveRange(nPointIndex - 1, 2);
                    }
                }
                // The first miss switches to extending from the chain's start, inserting at
                // position 0; a second miss stops, and any unmatched pairs stay in NoSortPoints.
                if (!match)
                {
                    //no match in either direction, restart from left side and keep adding to right side (add = false)
                    pPoints = (PointF)aTempPoints[0];
                    if (add)
                    {
                        add = false;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            pPoints = (PointF)aTempPoints[0];
            PointF p2 = new PointF();
            p2 = (PointF)aTempPoints[aTempPoints.Count - 1];
            // The chain counts as closed when its first and last points differ by less than the
            // tolerance on each axis. Example: (0,0) and (2,−1) with tolerance 3 is closed, and
            // the duplicate first point is removed.
            if (System.Math.Abs(pPoints.X - p2.X) < dblTolerance && System.Math.Abs(pPoints.Y - p2.Y) < dblTolerance)
            {
                //first point == last point
                aTempPoints.RemoveAt(0);
                m_EdgePoint = false;
            }
            else
            {//can't make polygon from points, draw line instead
                // m_anotherLine becomes the same list object as NoSortPoints, holding the
                // unmatched pairs rather than a copy.
                m_anotherLine = NoSortPoints;
                m_EdgePoint =true ;
            }
            // Fewer than three points cannot make a ring, so line mode is forced even after a
            // closure.
            if (aTempPoints.Count < 3)
            {//if any of the cut attempts echoes back just use the original array without any processing
                m_anotherLine = NoSortPoints;
                m_EdgePoint = true;
            }
            return aTempPoints;
        }
        /// <summary>
        /// Linear scan by Euclidean distance. An empty list returns 10000000000.0 with Index −1,
        /// which never passes the tolerance test, and the strict comparison keeps the earliest
        /// index on ties.
        /// </summary>
        private double NearestPoint(PointF pPoint, ArrayList aryPoint, out int Index)
        {
            double nearestDistance = 10000000000.0;
            int i = 0;
            Index = -1;
            foreach (PointF loopPoint in aryPoint)
            {
                double distance = System.Math.Sqrt((pPoint.X - loopPoint.X) * (pPoint.X - loopPoint.X) + (pPoint.Y - loopPoint.Y) * (pPoint.Y - loopPoint.Y));
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    Index = i;
                }
                i++;
            }
            return nearestDistance;
        }
        /// <summary>
        /// Every ID in m_pHmIDset goes into arrayHmID, but a point is added only for the three
        /// element types listed, so the two lists can differ in length.
        /// </summary>
        public void  ConstrucFromSelect(IDomainProject currentProject)
        {
            arrayHmID.Clear();
            m_PolygonPoint.Clear();
           
            for (int j = 0; j < m_pHmIDset.Count; j++)
            {
                int Id =(int)(m_pHmIDset[j]);
                arrayHmID.Add(Id);
                DomainElementType type =(DomainElementType)currentProject.DomainDataSet.DomainElementTypeID(Id);
                if (type == DomainElementType.IdahoJunctionElementManager || type == DomainElementType.IdahoReservoirElementManager || type == DomainElementType.IdahoTankElementManager)
                {
                    // The point is read from the "HMIGeometry"/"HmiDataSetGeometry" field of the
                    // element manager for that type and copied into a new IPoint.
                    IGeometryPointField geoField = (IGeometryPointField)currentProject.DomainDataSet.DomainElementManager((int)type).
                        DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                    GeometryPoint ptX  = geoField.GetPoint(Id);
                    IPoint point = new PointClass();
                    point.X= ptX.X;
                    point.Y= ptX.Y;
                    m_PolygonPoint.Add(point);
                }
            }

        }
        #endregion
        #region Selection Set
        /// <summary>
        /// Finds the element whose label matches mSetLabel without regard to case, reads its ID
        /// list from "SelectionSetElementIDs", and collects IDs and points for the three element
        /// types. With no match, index stays 0 and the first element is used, so m_EnumElements
        /// must not be empty.
        /// </summary>
        public void ConstructFromSelectionset(string mSetLabel,IDomainProject currentProject)
        {
            int index = 0;
            for(int i=0 ; i< m_EnumElements.Count;i++)
            {
                if (m_EnumElements[i].Label.ToUpper ()== mSetLabel.ToUpper())
                {
                    index  = i;
                    break;
                }

            }
            // This local variable hides the m_SelectionSet field, so the field is left unchanged.
            Syrofen.Domain.ISelectionSet m_SelectionSet =(Syrofen.Domain.ISelectionSet) m_EnumElements[index];
            Syrofen.Support.Support.IField idField = m_SelectionSet.SelectionSetField("SelectionSetElementIDs");

            HmIDCollection hmIDC = (HmIDCollection)idField.GetValue(m_SelectionSet.Id);

            arrayHmID.Clear();
            m_PolygonPoint.Clear();
            for (int j = 0; j < hmIDC.Count; j++)
            {
                int Id = (int)(hmIDC[j]);
                DomainElementType type = (DomainElementType)currentProject.DomainDataSet.DomainElementTypeID(Id);
                if (type == DomainElementType.IdahoJunctionElementManager || type == DomainElementType.IdahoReservoirElementManager || type == DomainElementType.IdahoTankElementManager)
                {
                    // Unlike ConstrucFromSelect, the ID is added only for the three element types,
                    // which keeps it next to its point.
                    arrayHmID.Add(Id);
                    IGeometryPointField geoField = (IGeometryPointField)currentProject.DomainDataSet.DomainElementManager((int)type).
                        DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                    IPoint point = new PointClass();
                    
                    GeometryPoint ptX  = geoField.GetPoint(Id);
                    point.X = ptX.X;
                    point.Y = ptX.Y;
                    if(!ptX.Equals(null ))
                        m_PolygonPoint.Add(point);
                }

            } 
        }
        #endregion

        /// <summary>
        /// Deletes a dataset by name and returns true when a delete succeeds. A name object is
        /// built from the workspace's connection properties and path plus a factory ProgID; if
        /// deleting by that name fails, the subsets of the output dataset are searched for a
        /// matching browse name.
        /// </summary>
        public bool gdbDeleteData(IWorkspace pWorkspace, string sDatasetName, esriDatasetType eESRIObjectType)
        {

            IWorkspaceName pWorkName = new WorkspaceNameClass() as IWorkspaceName;
            pWorkName.ConnectionProperties = pWorkspace.ConnectionProperties;
            pWorkName.PathName = pWorkspace.PathName;

            //get the typename of wktspace factory
            if (pWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {pWorkName.WorkspaceFactoryProgID= "esriCore.SdeWorkspaceFactory.1"; }
            else if (pWorkspace.Type == esriWorkspaceType.esriLocalDatabaseWorkspace)
            { pWorkName.WorkspaceFactoryProgID = "esriCore.AccessWorkspaceFactory.1"; }
            else if (pWorkspace.Type == esriWorkspaceType.esriFileSystemWorkspace)
            { pWorkName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory.1"; }
            else
            {
                // Only remote, local and file-system workspaces map to a factory ProgID; any other
                // workspace type shows a message and returns false.
                MessageBox.Show(m_TPFormHandle, TextManager.Current["errorWorkspaceType"], TextManager.Current["caption"]);
                return false;
            }

            // A name object of the matching kind is created for the five dataset types handled;
            // any other type shows a message and returns false.
            IDatasetName pDataName;
            switch (eESRIObjectType)
            {
                case esriDatasetType.esriDTFeatureDataset:
                    IFeatureDatasetName pFDataName = new FeatureDatasetNameClass() as IFeatureDatasetName;
                    pDataName = pFDataName as IDatasetName;
                    break;
                case esriDatasetType.esriDTFeatureClass:
                    IFeatureClassName pFCName = new FeatureClassNameClass() as IFeatureClassName;
                    pDataName = pFCName as IDatasetName;
                    break;
                case esriDatasetType.esriDTTable:
                    ITableName pTName = new TableNameClass() as ITableName;
                    pDataName = pTName as IDatasetName;
                    break;
                case esriDatasetType.esriDTGeometricNetwork:
                    IGeometricNetworkName pGNetName = new GeometricNetworkNameClass() as IGeometricNetworkName;
                    pDataName = pGNetName as IDatasetName;
                    break;
                case esriDatasetType.esriDTRelationshipClass:
                    IRelationshipClassName pRelName = new RelationshipClassNameClass() as IRelationshipClassName;
                    pDataName = pRelName as IDatasetName;
                    break;
                default:
                    MessageBox.Show(m_TPFormHandle, TextManager.Current["errorDatasetType"], TextManager.Current["caption"]);
                    return false;
            }

            pDataName.WorkspaceName = pWorkName;
            pDataName.Name = sDatasetName;
            IFeatureWorkspaceManage pFWSManager = (IFeatureWorkspaceManage)pWorkspace;
            try
            {
                pFWSManager.DeleteByName(pDataName);
            }
            catch
            { 
                string strName;
                // The fallback search needs an output dataset; without one, a message is shown and
                // the method returns false.
                if (Current.OutputFeatDataSet == null)
                {
                    MessageBox.Show(m_TPFormHandle, TextManager.Current["errorDeleteDataset"], TextManager.Current["caption"]);

                    return false;
                }
                IEnumDataset aDataset =Current.OutputFeatDataSet.Subsets;
                aDataset.Reset();
                IDataset aAskDataset = aDataset.Next();
                if (Current.OutputWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                {
                    if (Current.strOutputName != "")
                        strName = Current.strOutputName;
                    else
                    {
                        // Without an output name, the dataset's prefix up to and including its
                        // last dot is put in front of the name. Example: "owner.Net" and "Polys"
                        // give "owner.Polys"; with no dot, pos is −1 and the name stays "Polys".
                        int pos = Current.OutputFeatDataSet.BrowseName.LastIndexOf(".");
                        strName = Current.OutputFeatDataSet.BrowseName.Substring(0, pos+1) + sDatasetName;
                    }
                        
                   
                }
                else
                    strName = sDatasetName;
                while (aAskDataset != null)
                {
                    // Names are compared without regard to case, and the first match found is the
                    // one deleted.
                    if (aAskDataset.BrowseName.ToUpper() == strName.ToUpper())
                    {
                        IFeatureWorkspaceManage pFWSManager2 = (IFeatureWorkspaceManage)pWorkspace;
                        try
                        {
                            // The subset is deleted through its own full name, which already
                            // carries the correct workspace and kind.
                            pFWSManager2.DeleteByName((IDatasetName)aAskDataset.FullName);
                            return true;
                        }
                        catch
                        {
                            MessageBox.Show(m_TPFormHandle, TextManager.Current["errorDeleteDataset"], TextManager.Current["caption"]);
                            return false;
                        }
                    }
                    aAskDataset = aDataset.Next();
                }
                // With no matching subset, the method returns false without showing a message.
                return false;
            }
            return true;
        }
    }
}
