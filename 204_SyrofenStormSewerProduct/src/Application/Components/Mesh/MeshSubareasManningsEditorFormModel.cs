/*
 * Backs the form that edits Manning's n roughness subareas for mesh generation, and moves them to
 * and from polygon shapefiles. Export writes every subarea of the project's
 * MeshRoughnessSubAreaManager as one polygon record with ID, label, Manning's n and material
 * columns. Import reads each record's rings, label, Manning's n and material, builds a subarea
 * with point objects per ring, adds them to the manager in one batch, commits, and refreshes the
 * table model. The table model is built lazily over the same manager, and its selected Position
 * picks the subarea for the points sub-form. Lock and Unlock broadcast application change
 * notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.EditorModel.Components.Mesh;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Library;

using Support = Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.Mesh
{
    public class MeshSubareasManningsEditorFormModel: SyrofenFormModel
    {
        /// <summary>
        /// Created on the first read of MeshSubareasTableModel and disposed with this form model.
        /// </summary>
        private MeshSubareasManningsTableEditorModel m_MeshSubareasTableEditorModel;
        /// <summary>
        /// Mesh generation options this form was opened for; its GlobalManningsN is the default
        /// roughness for imported records.
        /// </summary>
        private MeshGenerationOptions m_currentParentElement;

        /// <summary>
        /// Column names shared by the shapefile writer and reader, so a file exported here can be
        /// imported again through the same fields.
        /// </summary>
        private const string ColumnName_ID = "ID";
        private const string ColumnName_Label = "LABEL";
        private const string ColumnName_ManningsN = "MANNINGSN";
        private const string ColumnName_MaterialCategory = "MATERIAL";

        public MeshSubareasManningsEditorFormModel(IApplicationModel applicationmodel, MeshGenerationOptions meshGenerationOptions) 
            :base("MeshSubareasManningsEditorFormModel",  applicationmodel)
        {
            m_currentParentElement = meshGenerationOptions;
        }

        #region Methods for Export as Shp
        public int ExportToShpFile(string shpFileName, ref string errorString)
        {
            errorString = string.Empty;
            IList subAreas = ((StormSewerProductProject)DomainApplicationModel.ProjectManager.CurrentProject).MeshRoughnessSubAreaManager.Elements();

            // An empty manager shows the nothing-to-export warning and returns 0 without writing;
            // under test units the warning is skipped and the file is still written with no
            // records, again returning 0.
            if (subAreas.Count <= 0 && !TestUnitPermission.IsTestUnitRunning())
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["ExportToFile_NothingToExport"], ApplicationDescription.Label);
                return 0;
            }

            WriteShpImpl(shpFileName, subAreas);
            // The count returned is the number of subareas handed to the writer, one record each.
            return subAreas.Count;
        }
        #endregion
        
        public void BatchAddFromPolygonShpFile(string shpFileName, ref string errorString)
        {
            errorString = string.Empty;
            IList<string> labels; 
            IList<double> manningsNs;
            IList<string> materials;
            IList<GeometryPoint[]> geomList = ReadSubAreasShpGeometryImpl(
                                                shpFileName, ref errorString,
                                                out labels, out manningsNs, out materials);
            // Nothing is added when the reader gave back no list or an empty one; errorString then
            // holds any message the reader set.
            if (geomList == null || geomList.Count == 0) {return;}


            //Create and copy values to the subAreas which has been read
            MeshRoughnessSubArea[] subAreas = new MeshRoughnessSubArea[geomList.Count];
            for (int i = 0; i < geomList.Count; i++)
            {
                GeometryPoint[] points = geomList[i];
                // A ring with no points is skipped and its array slot stays null.
                if (points.Length == 0) continue;

                subAreas[i] = new MeshRoughnessSubArea(ApplicationModel as IProjectApplicationModel);
                // When the label column exists the reader adds one label per ring, so index i
                // matches ring i; without that column the list is empty and Label is not set.
                if (labels != null && labels.Count > 0)
                    subAreas[i].Label = labels[i];
                subAreas[i].ManningsN = manningsNs[i];
                subAreas[i].MaterialCategory = materials[i];

                //Add roughnessSubAreaPoints[]
                MeshRoughnessSubArea2DPoint[] subAreaPoints = new MeshRoughnessSubArea2DPoint[points.Length];
                int idx = 0;
                foreach (GeometryPoint point in points)
                {
                    subAreaPoints[idx] = new MeshRoughnessSubArea2DPoint(ApplicationModel as IProjectApplicationModel, subAreas[i].Id);
                    // Coordinates from the file are read as meters and stored as feet through
                    // Unit.Feet.ConvertFrom.
                    subAreaPoints[idx].X = Unit.Feet.ConvertFrom(point.X, Unit.Meters);
                    subAreaPoints[idx].Y = Unit.Feet.ConvertFrom(point.Y, Unit.Meters);
                    idx++;
                }

                // Points are keyed to the subarea's Id, added in one batch and committed per
                // subarea, before the subareas themselves are committed to the manager.
                subAreas[i].PointsManager.BatchAdd(subAreaPoints);
                subAreas[i].PointsManager.Commit();
            }


            ((StormSewerProductProject)(DomainApplicationModel.ProjectManager.CurrentProject)).MeshRoughnessSubAreaManager.BatchAdd(subAreas);
            ((StormSewerProductProject)(DomainApplicationModel.ProjectManager.CurrentProject)).MeshRoughnessSubAreaManager.Commit();

            
            // Refresh lets the table pick up the newly committed subareas; reading the property
            // builds the table model if the form has not done so yet.
            MeshSubareasTableModel.Refresh();
            
        }

        public override void Dispose()
        {
            base.Dispose();

            // The table model is disposed only if it was ever created, and the field is cleared so
            // a later property read would build a new one.
            if (m_MeshSubareasTableEditorModel != null)
            {
                m_MeshSubareasTableEditorModel.Dispose();
                m_MeshSubareasTableEditorModel = null;
            }
        }

        public void Lock()
        {
            // Lock and Unlock only raise MeshRoughnessSubAreaFormLocked or
            // MeshRoughnessSubAreaFormUnlocked on the application event channel; no lock state is
            // kept in this class.
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.MeshRoughnessSubAreaFormLocked);
        }

        public void Unlock()
        {
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.MeshRoughnessSubAreaFormUnlocked);
        }

        public MeshGenerationOptions ParentElement
        {
            get
            {
                return m_currentParentElement;
            }
        }

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public MeshSubareaManningsPointsFormModel NewSubareaPointsFormModel()
        {
            MeshRoughnessSubAreaManager roughnessSubAreaManager;
            roughnessSubAreaManager = ((StormSewerProductProject)(DomainApplicationModel.ProjectManager.CurrentProject)).MeshRoughnessSubAreaManager;
           
            // Returns null when no table row is selected or the manager has no subareas; otherwise
            // the table Position is used directly as an index into the manager's Elements() list.
            if (MeshSubareasTableModel.Position < 0 || roughnessSubAreaManager.Elements().Count == 0)
                return null;

            MeshRoughnessSubArea subArea = (MeshRoughnessSubArea)roughnessSubAreaManager.Elements()[MeshSubareasTableModel.Position];

            return new MeshSubareaManningsPointsFormModel(ApplicationModel, subArea);
        }

        public MeshSubareasManningsTableEditorModel MeshSubareasTableModel
        {
            get
            {
                if (m_MeshSubareasTableEditorModel == null)
                {
                    m_MeshSubareasTableEditorModel = new MeshSubareasManningsTableEditorModel(this,
                        ((StormSewerProductProject)(DomainApplicationModel.ProjectManager.CurrentProject)).MeshRoughnessSubAreaManager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }
                return m_MeshSubareasTableEditorModel;
            }
        }

        #region Methods to Read from and Write into the shp files
        private DBFFieldInfo[] GetPolygonDBFields()
        {
            List<DBFFieldInfo> list = new List<DBFFieldInfo>();
            list.Add(new DBFFieldInfo(ColumnName_ID, DBFFieldType.Numeric));
            DBFFieldInfo fieldLabel = new DBFFieldInfo(ColumnName_Label, DBFFieldType.Text);
            fieldLabel.FieldLength = 20;
            list.Add(fieldLabel);
            // Label and material are 20-character text fields, while Manning's n is stored as
            // 10-character text with 9 decimal places rather than as a numeric field.
            DBFFieldInfo fieldManningsN = new DBFFieldInfo(ColumnName_ManningsN, DBFFieldType.Text);
            fieldManningsN.FieldLength = 10;
            fieldManningsN.NumberOfDecimalPlaces = fieldManningsN.FieldLength - 1;
            list.Add(fieldManningsN);
            DBFFieldInfo fieldMaterialCategory = new DBFFieldInfo(ColumnName_MaterialCategory, DBFFieldType.Text);
            fieldMaterialCategory.FieldLength = 20;
            list.Add(fieldMaterialCategory);

            return list.ToArray();
        }

        private void WriteRow_Polygon(ShapefileDataSourceWriter shpWriter, MeshRoughnessSubArea roughnessSubArea)
        {
            shpWriter.AddRecordBegin();

            shpWriter.WriteFieldData(roughnessSubArea.Id, ColumnName_ID);
            shpWriter.WriteFieldData(roughnessSubArea.Label, ColumnName_Label);
            // The invariant culture keeps the decimal separator a period, matching the invariant
            // TryParse used on import; for example 0.035 is written as the text 0.035 in any
            // locale.
            shpWriter.WriteFieldData(roughnessSubArea.ManningsN.ToString(System.Globalization.CultureInfo.InvariantCulture), ColumnName_ManningsN);
            shpWriter.WriteFieldData(roughnessSubArea.MaterialCategory, ColumnName_MaterialCategory);
            shpWriter.WritePolygonGeometry(roughnessSubArea.GetGeometryPoints(true));

            shpWriter.AddRecordEnd();
        }

        private void WriteShpImpl(string shpFileName, IList roughnessSubAreas)
        {
            ShapefileDataSourceWriter shpWriter = new ShapefileDataSourceWriter();
            try
            {
                shpWriter.CreateDataFile(shpFileName, GetPolygonDBFields(), true, ShapeType.Polygon);
                foreach (MeshRoughnessSubArea roughnessSubArea in roughnessSubAreas)
                {
                    WriteRow_Polygon(shpWriter, roughnessSubArea);
                }
            }
            finally
            {
                // The finally block closes and disposes the writer even if creating the file or
                // writing a record throws.
                shpWriter.Close();
                ((IDisposable)shpWriter).Dispose();
            }
        }

        private IList<GeometryPoint[]> ReadSubAreasShpGeometryImpl(string subAreaPolygonShpFile, ref string errorMessage,
            out IList<string> labels, out IList<double> manningsNs, out IList<string> materials)
        {
            IList<GeometryPoint[]> crds = null;
            ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
            reader.OpenDataFile(subAreaPolygonShpFile);
            // A file that is not a polygon file only sets errorMessage; reading still goes on, and
            // GetPolygonGeometry decides what comes back for each record.
            if (reader.ShapeTypeBasic != ShapeTypeBasic.Polygon)
            {
                errorMessage = TextManager.Current["MeshBoundsArea_IsNotPolygonSHP"];
            }

            try
            {
                int count = reader.RecordCount;
                // The out lists are filled in step with crds: one Manning's n and one material per
                // ring, plus one label per ring when the label column exists.
                labels = new List<string>();
                manningsNs = new List<double>();
                materials = new List<string>();
                
                bool nameLabelExists = reader.CheckIfFieldExists(ColumnName_Label);
                bool manningNsExist = reader.CheckIfFieldExists(ColumnName_ManningsN);
                bool materialsExist = reader.CheckIfFieldExists(ColumnName_MaterialCategory);

                crds = new List<GeometryPoint[]>(count);
                for (int rowIdx = 0; rowIdx < count; rowIdx++)
                {
                    reader.MoveTo(rowIdx);
                    GeometryPoint[][] pts = reader.GetPolygonGeometry();
                    // A record with no polygon geometry stops the read with the geometry error
                    // message and returns the rings collected so far; the finally block still
                    // closes the reader.
                    if (pts == null || pts.Length == 0)
                    {
                        errorMessage = TextManager.Current["MeshBoundsArea_GeometryReadError"];
                        return crds;
                    }

                    if (nameLabelExists)
                    {
                        string labelVal = (string)reader.GetFieldValue(ColumnName_Label);
                        labels.Add(labelVal);
                    }

                    // Manning's n starts at the parent options' GlobalManningsN and is replaced
                    // only by a field value that is a double or a string TryParse accepts in the
                    // invariant culture; for example the text 0.045 gives 0.045, while an
                    // unparseable string keeps the global value.
                    double currManningsN = ParentMeshGenOptions.GlobalManningsN;

                    if (manningNsExist)
                    {
                        object manningNsVal = reader.GetFieldValue(ColumnName_ManningsN);
                        if (manningNsVal != null)
                        {
                            if (manningNsVal is double)
                                currManningsN = (double)manningNsVal;
                            else
                            {
                                double parsedManningsN;
                                if (double.TryParse((string)manningNsVal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsedManningsN))
                                    currManningsN = parsedManningsN;
                            }
                        }
                    }

                    string unknownMaterialLabel = TextManager.Current["Unknown_Material"];
                    string materialLabelVal = unknownMaterialLabel;
                    if (materialsExist)
                    {
                        object currMaterialVal = reader.GetFieldValue(ColumnName_MaterialCategory);
                        // An integer material code goes through GetTuflowMappedValues, which can
                        // set both Manning's n and the label; when the label is still the unknown
                        // text, because the code is unmapped or the value is not an int, the raw
                        // field value converted to a string becomes the label.
                        if (currMaterialVal is int)
                        {
                            int materialID = (int)reader.GetFieldValue(ColumnName_MaterialCategory);
                            GetTuflowMappedValues(materialID, ref currManningsN, ref materialLabelVal);
                        }
                        if (materialLabelVal == unknownMaterialLabel)
                        {
                            materialLabelVal = Convert.ToString(reader.GetFieldValue(ColumnName_MaterialCategory));
                        }
                    }

                    materials.Add(materialLabelVal);
                    manningsNs.Add(currManningsN);
                    crds.Add(pts[0]);
                    
                    //Add additional (inner) rings
                    for (int i = 1; i < pts.Length; i++)
                    {
                        // Each further ring becomes its own entry with the record's label plus a
                        // dash and the ring number, the global Manning's n and the unknown
                        // material; a record labelled A with three rings yields A, A-1 and A-2.
                        crds.Add(pts[i]);
                        if (nameLabelExists)
                        {
                            string labelVal = (string)reader.GetFieldValue(ColumnName_Label) + "-" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            labels.Add(labelVal);
                        }

                        manningsNs.Add(ParentMeshGenOptions.GlobalManningsN);
                        materials.Add(unknownMaterialLabel);
                    }
                }
            }
            finally
            {
                reader.Close();
                ((IDisposable)reader).Dispose();
            }

            return crds;
        }

        private void GetTuflowMappedValues(int tuflowMaterialID, ref double manningsNValue, ref string materialLabelValue)
        {
            // Only codes 1, 2, 3, 4 and 10 change the values; any other code leaves Manning's n
            // and the label as passed in, so code 2 sets 0.022 and Roads while code 5 changes
            // nothing.
            switch (tuflowMaterialID)
            {
                case 1: manningsNValue = 0.06;  materialLabelValue = "Pasture"; break;
                case 2: manningsNValue = 0.022; materialLabelValue = "Roads";  break;
                case 3: manningsNValue = 3;     materialLabelValue = "Buildings"; break;
                case 4: manningsNValue = 0.03;  materialLabelValue = "Ponds and other water"; break;
                case 10: manningsNValue = 0.08; materialLabelValue = "Vegetated creek"; break;
            }
        }
        #endregion

        private MeshGenerationOptions ParentMeshGenOptions
        {
            get
            {
                // Returns the same options object as ParentElement; the reader uses it for
                // GlobalManningsN.
                return m_currentParentElement;
            }
        }
    }
}
