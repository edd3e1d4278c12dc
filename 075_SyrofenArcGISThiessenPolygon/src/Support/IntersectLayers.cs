/*
 * Overlays two area feature classes and writes each pairwise intersection as a new feature
 * carrying attributes from both sources. DoIntersection first calls AddTheFields to build renamed
 * copies of the overlay class's attribute fields. It then calls NewShapeFile or NewAccessFile to
 * create the output class from a clone of the intersect class's fields plus those copies. It walks
 * each intersect feature, searches the overlay features that touch it, and inserts one output
 * feature per pair through a buffered insert cursor. The instance is a shared singleton whose
 * fields carry settings and the created class's name between these calls.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace Syrofen.ArcGIS.ThiessenPolygon.Support
{
    public class IntersectLayers
    {
        /// <summary>
        /// Shared instance, created on the first read of Current; FinalizeSingleton clears it so
        /// the next read builds a fresh one.
        /// </summary>
        private static IntersectLayers m_Instance;
        /// <summary>
        /// When true, DoIntersection reads intersect features through the class's selection set
        /// rather than the whole class; m_OverlaySel does the same for overlay features.
        /// </summary>
        private bool m_IntersectSel;
        private bool m_OverlaySel;
        /// <summary>
        /// True selects shapefile output and 10-character field-name matching; false selects a
        /// personal geodatabase class inside an existing feature dataset.
        /// </summary>
        private bool m_FileType;
        /// <summary>
        /// Name of the created class, set by NewShapeFile or NewAccessFile and read at the end of
        /// DoIntersection to name the layer, so one of them must run first.
        /// </summary>
        private string m_NewLayerName;
        private string m_OutputLayer;
        private string m_OutputDataset;
        private string m_OutputFClass;

        private IntersectLayers()
        {
        }

        public static IntersectLayers Current
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new IntersectLayers();
                }

                return m_Instance;
            }
        }
        public static void FinalizeSingleton()
        {
            m_Instance = null;
        }

        /// <summary>
        /// Builds the output class. For each intersect feature and each overlay feature whose shape
        /// intersects it, inserts one feature with their shared geometry, filling the overlay
        /// attributes into the copied columns and then the intersect attributes into columns of the
        /// same name.
        /// </summary>
        public void DoIntersection(IFeatureClass pIntersectFClass, IFeatureClass pOverlayFClass)
        {
            int Corr_Field;

            IQueryFilter myQF;
            bool apportion;
            // Despite its name this holds the overlay class's fields; the first copy loop looks up
            // source columns here.
            IFields pIntersectFields = pOverlayFClass.Fields;
            // Count taken once so the second copy loop can walk the intersect class's fields by
            // index.
            int iIntersectFields = pIntersectFClass.Fields.FieldCount;
            // Copies of the overlay attribute fields, renamed where they clash with intersect
            // field names; each copy's alias keeps the original overlay name.
            IFields myNewFields = AddTheFields(pIntersectFClass, pOverlayFClass, true);

            // These settings are fixed on every call, so the output is a personal geodatabase
            // class and both inputs are read in full.
            m_FileType = false;
            m_IntersectSel = false;
            m_OverlaySel = false;
            // The database file and the dataset named next must already exist, because
            // NewAccessFile opens both rather than creating them.
            m_OutputLayer = "C:\\WRHWorking\\Samples\\LoadbuilderTest\\LoadBuild44a.MDB";
            m_OutputDataset = "base";
            m_OutputFClass = "outputFClass1";

            IFeatureClass pOutputFC;
            if (m_FileType)
            {
                pOutputFC = this.NewShapeFile(pIntersectFClass, m_OutputLayer, myNewFields);
            }
            else
            {
                pOutputFC = this.NewAccessFile(pIntersectFClass, m_OutputLayer, m_OutputDataset, m_OutputFClass, myNewFields);
            }


            IFeatureCursor pIntersectFCursor;
            myQF = new QueryFilterClass();
            // An empty where clause puts no attribute condition on the search, so every feature,
            // or every selected one, is returned.
            myQF.WhereClause = "";

            if (m_IntersectSel)
            {
                IFeatureSelection pFSelection = (IFeatureSelection)pIntersectFClass;
                ICursor pCursor12;
                // Searches only the selected rows; the result comes back as an ICursor and is cast
                // to IFeatureCursor.
                pFSelection.SelectionSet.Search(myQF, false, out pCursor12);
                pIntersectFCursor = (IFeatureCursor)pCursor12;
            }
            else
            {
                pIntersectFCursor = pIntersectFClass.Search(myQF, false);
            }

            // Generate some new rows in the feature class with the intersection geometry.
            IFeatureCursor pOutputFeatureCursor;
            // Buffered insert cursor; the rows are written when it is flushed after the loop.
            pOutputFeatureCursor = pOutputFC.Insert(true);
            IFeature pIntersectFeature = pIntersectFCursor.NextFeature();
            while (null != pIntersectFeature)
            {
                // The intersect shape is reused for every overlay feature that touches it.
                ITopologicalOperator iTopologicalOperator1 = (ITopologicalOperator)pIntersectFeature.Shape;

                // Create a spatial filter to use in selecting the intersect features.
                ISpatialFilter iSpatialFilter = new SpatialFilterClass();
                IFields pOFields = pOutputFC.Fields;

                // The filter is applied to the overlay class but names the intersect class's shape
                // field, so both classes must use the same shape field name.
                iSpatialFilter.GeometryField = pIntersectFClass.ShapeFieldName;
                iSpatialFilter.Geometry = pIntersectFeature.Shape;
                iSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                IFeatureCursor pOverlayFeatureCursor;
                if (m_OverlaySel)
                {
                    IFeatureSelection pFSelection = (IFeatureSelection)pOverlayFClass;
                    ICursor pCursor1;
                    pFSelection.SelectionSet.Search(iSpatialFilter, false, out pCursor1);
                    pOverlayFeatureCursor = (IFeatureCursor)pCursor1;
                }
                else
                {
                    pOverlayFeatureCursor = pOverlayFClass.Search(iSpatialFilter, false);
                }

                IFeature pOverlayFeature = pOverlayFeatureCursor.NextFeature();
                while (null != pOverlayFeature)
                {
                    IArea iAreaOverlay = (IArea)pOverlayFeature.Shape;
                    // The result is kept in the intersect shape's dimension, so two polygons yield
                    // their shared area rather than their shared boundary.
                    IGeometry iGeometry = iTopologicalOperator1.Intersect(pOverlayFeature.Shape,
                                                pIntersectFeature.Shape.Dimension);
                    IArea iAreaGeom = (IArea)iGeometry;
                    apportion = false;

                    // Share of the overlay feature covered by this pair: an intersection of 25
                    // over an overlay area of 100 gives 0.25.
                    double decFactor = iAreaGeom.Area / iAreaOverlay.Area;
               
                    IFeatureBuffer pOutputFeatureBuffer;
                    pOutputFeatureBuffer = pOutputFC.CreateFeatureBuffer();

                    // Each output row takes the intersection as its shape, so one overlay feature
                    // crossed by three intersect features gives three rows.
                    pOutputFeatureBuffer.Shape = iGeometry;
                    int iDestinationField;
                    for (int iCount = 0; iCount <= myNewFields.FieldCount - 1; iCount++)
                    {
                        IField fOutput = myNewFields.get_Field(iCount);
                        if (m_FileType)//SHAPE FILE
                        {
                            // Shapefile field names are limited to 10 characters, so the lookup
                            // uses the name cut to that length by strMID.
                            iDestinationField = pOFields.FindField(strMID(fOutput.Name, 10));
                        }
                        else
                        {
                            iDestinationField = pOFields.FindField(fOutput.Name);
                        }
                        // The alias holds the overlay field's original name, so the value is read
                        // from the overlay feature under that name even when the output column was
                        // renamed.
                        Corr_Field = pIntersectFields.FindField(fOutput.AliasName);
                        esriFieldType pDType = fOutput.Type;
                        
                        // esriFieldType places SmallInteger, Integer, Single and Double before all
                        // other types, so this test picks exactly those four numeric types.
                        if (pDType <= esriFieldType.esriFieldTypeDouble)
                        {
                            {
                                if ((pOverlayFeature.get_Value(Corr_Field) == null))
                                {

                                    // A missing numeric value is written as 0, whereas the
                                    // non-numeric branch below writes null.
                                    pOutputFeatureBuffer.set_Value(iDestinationField, 0);
                                }
                                else
                                {
                                    apportion = false;
                                    if (apportion)
                                    {
                                        pOutputFeatureBuffer.set_Value(iDestinationField,
                                                          (double)pOverlayFeature.get_Value(Corr_Field) * decFactor);
                                    }
                                    else
                                    {
                                        pOutputFeatureBuffer.set_Value(iDestinationField, pOverlayFeature.get_Value(Corr_Field));
                                    }
                                }
                            }
                        }
                        else // non numeric fields
                        {
                            if (pOverlayFeature.get_Value(Corr_Field) == null)
                            {
                                pOutputFeatureBuffer.set_Value(iDestinationField, null);
                            }
                            else
                            {
                                pOutputFeatureBuffer.set_Value(iDestinationField, pOverlayFeature.get_Value(Corr_Field));
                            }
                        }//setElse

                    }



                    // The ratio is recomputed against the intersect feature's area: an
                    // intersection of 25 inside an intersect area of 50 gives 0.5.
                    IArea iAreaOut = (IArea)pIntersectFeature.Shape;
                    decFactor = iAreaGeom.Area / iAreaOut.Area;
                    for (int iCount = 0; iCount < iIntersectFields; iCount++)
                    {
                        IField fOutput = pIntersectFClass.Fields.get_Field(iCount);
                        // Skips the same system columns that AddTheFields skips, leaving the
                        // attribute columns the output class received from the cloned template
                        // fields.
                        if (fOutput.Type != esriFieldType.esriFieldTypeGeometry &&
                            fOutput.Type != esriFieldType.esriFieldTypeOID &&
                            fOutput.Name.ToUpper() != "SHAPE_LENGTH" && fOutput.Name.ToUpper() != "SHAPE_AREA")
                        {
                            // Intersect fields go into the output under their own names, because
                            // the output class was built from a clone of them.
                            iDestinationField = pOFields.FindField(fOutput.Name);
                            if (fOutput.Type == esriFieldType.esriFieldTypeDouble ||
                                 fOutput.Type == esriFieldType.esriFieldTypeSingle ||
                                 fOutput.Type == esriFieldType.esriFieldTypeInteger ||
                                 fOutput.Type == esriFieldType.esriFieldTypeSmallInteger)
                            {
                                apportion = false;
                                if (apportion)
                                {
                                    if (pIntersectFeature.get_Value(iDestinationField) == null)
                                    {
                                        pOutputFeatureBuffer.set_Value(iDestinationField, 0);
                                    }
                                    else
                                    {
                                        pOutputFeatureBuffer.set_Value(iDestinationField,
                                                          (double)pIntersectFeature.get_Value(iDestinationField) * decFactor);
                                    }
                                }
                                else
                                {
                                    if (pIntersectFeature.get_Value(iDestinationField) == null)
                                    {
                                        pOutputFeatureBuffer.set_Value(iDestinationField, 0);
                                    }
                                    else
                                    {
                                        pOutputFeatureBuffer.set_Value(iDestinationField, pIntersectFeature.get_Value(iDestinationField));
                                    }
                                }

                            }
                            else // non numeric fields
                            {
                                if (pIntersectFeature.get_Value(iDestinationField) == null)
                                {
                                    pOutputFeatureBuffer.set_Value(iDestinationField, null);
                                }
                                else
                                {
                                    pOutputFeatureBuffer.set_Value(iDestinationField,
                                                      pIntersectFeature.get_Value(iDestinationField));
                                }


                            }//setElse
                        }
                    }

                    // The row is inserted only after both attribute groups are filled; the
                    // buffered cursor holds it until Flush.
                    pOutputFeatureCursor.InsertFeature(pOutputFeatureBuffer);
                    pOverlayFeature = pOverlayFeatureCursor.NextFeature();
                }
                pIntersectFeature = pIntersectFCursor.NextFeature();
            }
            // Flush writes any rows still held by the buffered cursor; only after that is the
            // cursor's COM reference released.
            pOutputFeatureCursor.Flush();
            if (System.Runtime.InteropServices.Marshal.IsComObject(pOutputFeatureCursor))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pOutputFeatureCursor);



            ////LetsAddLayer
            IFeatureLayer newFeatLayer = new FeatureLayerClass();
            newFeatLayer.FeatureClass = pOutputFC;
            int p;
            // The layer is named after the created class up to its first period, so roads.shp
            // becomes roads; a name with no period, or one starting with a period, is kept whole.
            p = m_NewLayerName.IndexOf('.');
            if (p > 0)
            {
                newFeatLayer.Name = m_NewLayerName.Substring(0, p);
            }
            else
            {
                newFeatLayer.Name = m_NewLayerName;
            }


        }

        /// <summary>
        /// Returns a new field collection holding a copy of each overlay attribute field. A name
        /// already used in the intersect class is cut to 8 characters and given a numeric suffix
        /// that is then checked against both classes.
        /// </summary>
        public IFields AddTheFields(IFeatureClass pIntersectFClass, IFeatureClass pOverlayFClass, bool pShortNames)
        {
            IFields pNoGoodFields = new FieldsClass();
            IFields pFieldsLeft = pIntersectFClass.Fields;
            IFields pFieldsRight = pOverlayFClass.Fields;
            IFieldsEdit pNewFieldsEdit = (IFieldsEdit)pNoGoodFields;

            for (int i = 0; i < pFieldsRight.FieldCount; i++)
            {
                IField pField = pFieldsRight.get_Field(i);
                string sNewFieldName;
                // Geometry, object ID and the SHAPE_LENGTH and SHAPE_AREA columns are left out,
                // since the output class gets its own from the intersect template.
                if (pField.Type != esriFieldType.esriFieldTypeGeometry &&
                    pField.Type != esriFieldType.esriFieldTypeOID &&
                    pField.Name.ToUpper() != "SHAPE_LENGTH" && pField.Name.ToUpper() != "SHAPE_AREA")
                {
                    int iCount = -1;
                    iCount = pFieldsLeft.FindField(pField.Name);
                    if (iCount > -1)
                    {
                        // Example: an overlay field NAME that also exists in the intersect class
                        // is tried as NAME10. The loop ends once FindField returns -1 in both
                        // classes. Eight characters plus the two-digit suffix stay within ten.
                        sNewFieldName = strMID(pField.Name, 8);
                        while (iCount > -1)
                        {
                            int iIncr = 10;
                            sNewFieldName = sNewFieldName + iIncr.ToString();
                            iCount = -1;
                            iCount = pFieldsLeft.FindField(sNewFieldName);
                            if (iCount > -1)
                            {
                                iIncr = iIncr + 1;
                            }
                            else
                            {
                                iCount = -1;
                                iCount = pFieldsRight.FindField(sNewFieldName);
                                if (iCount > -1)
                                {
                                    iIncr = iIncr + 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        sNewFieldName = pField.Name;
                    }



                    IField pField2 = new FieldClass();
                    IFieldEdit pF2Edit = (IFieldEdit)pField2;
                    pF2Edit.Name_2 = sNewFieldName;
                    // The alias keeps the original name so DoIntersection can find the source
                    // column in the overlay class.
                    pF2Edit.AliasName_2 = pField.Name;
                    pF2Edit.Type_2 = pField.Type;
                    pF2Edit.IsNullable_2 = pField.IsNullable;
                    pF2Edit.Length_2 = pField.Length;
                    pF2Edit.Precision_2 = pField.Precision;
                    pNewFieldsEdit.AddField(pField2);

                }

            }

            // pNewFieldsEdit and pNoGoodFields are the same collection, seen through two
            // interfaces.
            return pNewFieldsEdit;

        }

        /// <summary>
        /// Opens the shapefile workspace for the file's folder, adds pMoreFields to a validated
        /// clone of the template's fields, and creates a simple feature class named after the file.
        /// </summary>
        public IFeatureClass NewShapeFile(IFeatureClass pTemplateFC, string pNewFile, IFields pMoreFields)
        {
            //From a template feature service and the new file name, create
            //a first feature class 
            IWorkspaceName pWorkspaceName = new WorkspaceNameClass();

            // Take a path
            pWorkspaceName.PathName = EntryName(pNewFile);
            // Shapefile workspace
            pWorkspaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory.1";

            // cast the WorkspaceName object to the IName interface and open the workspace 
            IName pName = (IName)pWorkspaceName;
            IWorkspace pWorkspace = (IWorkspace)pName.Open();

            IFieldChecker pFieldChecker = new FieldCheckerClass();
            pFieldChecker.ValidateWorkspace = pWorkspace;

            // Validate the field names because you are going to create a shapefile.
            IFields pFields = pTemplateFC.Fields;

            // Clone the feature class's field's IClone interface to get a FieldChecker-ready version
            IClone pClone = (IClone)pFields;
            // Cloning leaves the template class's own field collection untouched when fields are
            // appended below.
            IFields pValidatedFields = (IFields)pClone.Clone(); // Early Binding

            if (pMoreFields != null)
            {

                IFieldsEdit fe = (IFieldsEdit)pValidatedFields;
                for (int i = 0; i <= pMoreFields.FieldCount - 1; i++)
                {
                    fe.AddField(pMoreFields.get_Field(i));
                }
            }


            // Enumerate through the fields collection to check their fields explicitly
            IEnumFieldError enumFieldError;
            // Validate returns a corrected copy, here written back over pValidatedFields, whose
            // names the shapefile workspace accepts.
            pFieldChecker.Validate(pValidatedFields, out enumFieldError, out pValidatedFields);



            // Set up the new FeatureClassDescription
            UID pUID = pTemplateFC.CLSID;
            // The new class takes the template's CLSID and a geometry field named SHAPE.
            string pGeometryField = "SHAPE";
            int ll = pWorkspaceName.PathName.Length;
            // The class name is the part of m_OutputLayer after the folder and its backslash:
            // folder data, of length 4, in data\roads.shp leaves roads.shp. This reads
            // m_OutputLayer, not pNewFile, so both must hold the same path.
            string strChar = m_OutputLayer.Substring(ll + 1);
            IFeatureWorkspace psFeatureWorkspace = (IFeatureWorkspace)pWorkspace;
            IFeatureClass pNewFeatureClass =
              psFeatureWorkspace.CreateFeatureClass(strChar,
                                     pValidatedFields,
                                     pUID, null,
                                     esriFeatureType.esriFTSimple, pGeometryField, "");
            m_NewLayerName = strChar;
            return pNewFeatureClass;
        }


        /// <summary>
        /// Follows the same steps as NewShapeFile, but in a personal geodatabase, where the class
        /// is created inside the existing feature dataset named pNewDataSet.
        /// </summary>
        public IFeatureClass NewAccessFile(IFeatureClass pTemplateFC, string pDatabase, string pNewDataSet, string pNewFile, IFields pMoreFields)
        {
            //From a template feature service and the new file name, create
            //a first feature class 
            IWorkspaceName pWorkspaceName = new WorkspaceNameClass();

            // Take a path
            pWorkspaceName.PathName = pDatabase;

            // Personal Geodatabase workspace
            pWorkspaceName.WorkspaceFactoryProgID = "esriCore.AccessWorkspaceFactory";

            // cast the WorkspaceName object to the IName interface and open the workspace 
            IName pName = (IName)pWorkspaceName;
            IWorkspace pWorkspace = (IWorkspace)pName.Open();

            IFieldChecker pFieldChecker = new FieldCheckerClass();
            pFieldChecker.ValidateWorkspace = pWorkspace;

            // Validate the field names for the personal geodatabase.
            IFields pFields = pTemplateFC.Fields;

            // Clone the feature class's field's IClone interface to get a FieldChecker-ready version
            IClone pClone = (IClone)pFields;
            // Cloning leaves the template class's own field collection untouched when fields are
            // appended below.
            IFields pValidatedFields = (IFields)pClone.Clone(); // Early Binding

            if (pMoreFields != null)
            {
                IFieldsEdit fe = (IFieldsEdit)pValidatedFields;
                for (int i = 0; i < pMoreFields.FieldCount; i++)
                {
                    fe.AddField(pMoreFields.get_Field(i));
                }
            }


            // Enumerate through the fields collection to check their fields explicitly
            IEnumFieldError enumFieldError;
            // The validated copy replaces pValidatedFields, with names adjusted for the personal
            // geodatabase workspace.
            pFieldChecker.Validate(pValidatedFields, out enumFieldError, out pValidatedFields);



            // Set up the new FeatureClassDescription
            IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)pWorkspace;
            // OpenFeatureDataset requires the dataset to exist already in the database.
            IFeatureDataset pNewFeatureDataset =
              pFeatureWorkspace.OpenFeatureDataset(pNewDataSet);

            UID pUID;
            pUID = pTemplateFC.CLSID;
            string pGeometryField = "SHAPE";
            IFeatureClass pNewFeatureClass =
              pNewFeatureDataset.CreateFeatureClass(pNewFile,
                                     pValidatedFields,
                                     pUID, null,
                                     esriFeatureType.esriFTSimple, pGeometryField, "");

            // Records the class name for the layer naming at the end of DoIntersection.
            m_NewLayerName = pNewFile;
            return pNewFeatureClass;
        }

        /// <summary>
        /// Returns the text before the last backslash, or the whole string when there is none:
        /// data\roads.shp gives data, and \roads.shp gives an empty string.
        /// </summary>
        public string EntryName(string sFile)
        {
            int j = sFile.Length;
            string k = "\\";
            for (int i = (j - 1); i >= 0; i += -1)
            {
                if (sFile.Substring(i, 1) == k)
                {
                    return sFile.Substring(0, i);
                }
            }


            return sFile;
        }

        /// <summary>
        /// Returns the first myLen characters, or the whole string if it is shorter:
        /// POPULATION_TOTAL with 10 gives POPULATION.
        /// </summary>
        private string strMID(string myString, int myLen)
        {
            int intLen = myString.Length;
            if (intLen < myLen)
            {
                return myString.Substring(0, intLen);
            }
            else
            {
                return myString.Substring(0, myLen);
            }

        }
    }
}
