/*
 * Builds a throwaway storm-sewer data set in a new SQLite file, inside a temporary folder of its
 * own, and gives the scenario a storm. The constructor adds one IDF storm group and selects its
 * storm through a system field of the scenario's rainfall-runoff alternative. Tests then add
 * elements and set fields through the AddElement, AddSupport and Set helpers. They can extend the
 * schema with AddSchema, and UseDepthStorm replaces the selected storm. Dispose closes the source
 * and deletes the whole folder, taking the model file and anything written beside it.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// A storm-sewer model (139's data set, as 088's tests make it) on SQLite in a folder of its own,
    /// with the scenario's storm: a 10-year IDF table storm.
    /// </summary>
    internal sealed class StormSewerModel : IDisposable
    {
        /// <summary>
        /// The folder and the file each get a fresh GUID, so concurrent test instances never share
        /// a model. Dispose finds the folder through GetDirectoryName, so the file must sit
        /// directly inside it.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "090-" + Guid.NewGuid().ToString("N"), "model090-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public StormSewerModel()
        {
            // The folder must exist before Create writes the SQLite file into it.
            Directory.CreateDirectory(Path.GetDirectoryName(m_fileName));
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            // The steps run in order: create, open, then a schema edit that adds the storm-sewer
            // data set type. DataSet is read only after EndSchemaEdit, once that type exists.
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            DataSet = m_source.StormSewerDomainDataSet;

            ISupportElementManager groups = DataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // Add returns the new group's id, which every later field write on the group is keyed
            // by.
            StormGroupID = groups.Add();
            ((IEditField)groups.ModelingElementField("Label")).SetValue(StormGroupID, "Storms");
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(StormGroupID, (int)StormEventGroupTypeEnum.IdfTimeSeriesType);
            IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(StormGroupID);
            storms.Add();
            StormGuid = Guid.NewGuid();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, StormGuid.ToString());
            ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(0, "10-year");
            ((IEditField)storms.Field("StormEventsCollection_ReturnEvent")).SetValue(0, 10.0);
            // Intensities (in/h) falling with duration (min).
            ICollectionFieldListManager idf = (ICollectionFieldListManager)storms.Field("IDFCurve").GetValue(0);
            // Each row is a (duration in minutes, intensity in in/h) pair, read back as columns 0
            // and 1 below.
            double[,] rows = { { 5.0, 6.0 }, { 15.0, 4.0 }, { 60.0, 2.0 } };
            for (int row = 0; row < rows.GetLength(0); row++)
            {
                idf.Add();
                ((IEditField)idf.Field("IDFCurve_IDFTime")).SetValue(row, rows[row, 0]);
                ((IEditField)idf.Field("IDFCurve_IDFIntensity")).SetValue(row, rows[row, 1]);
            }
            ((IEditField)storms.Field("IDFCurve")).SetValue(0, idf);
            // The storm list is written back to the group only after its single row and that row's
            // IDF table are filled.
            stormsField.SetValue(StormGroupID, storms);
            // The storm is chosen by its identifier string, the same one stored in
            // StormEventsCollection_StormIdentifier.
            SetRainfallSystemValue("SystemStormEventID", StormGuid.ToString());
        }

        public IDomainDataSet DataSet { get; private set; }

        /// <summary>
        /// Read from the data set on each access, so it follows whichever scenario is active.
        /// </summary>
        public int ScenarioID { get { return DataSet.ScenarioManager.ActiveScenarioID; } }

        public int StormGroupID { get; private set; }

        public Guid StormGuid { get; private set; }

        /// <summary>Sets a system field of the scenario's rainfall-runoff alternative.</summary>
        public void SetRainfallSystemValue(string field, object value)
        {
            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(ScenarioID);
            // The system field belongs to the alternative's record, not the scenario's, so the id
            // written below is that alternative's.
            int rainfallRunoff = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
            ((IEditField)DataSet.FieldManager.SystemRecordField(field, (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, value);
        }

        /// <summary>
        /// Makes the scenario's storm a 24-hour rainfall of the given depth (inches): cumulative depths every
        /// half hour, the intensity rising linearly to 12 h and falling back to zero at 24 h.
        /// </summary>
        public void UseDepthStorm(double depth)
        {
            ISupportElementManager groups = DataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ((IEditField)groups.ModelingElementField("Label")).SetValue(group, "24-hour storms");
            ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)StormEventGroupTypeEnum.Rainfall);
            IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
            storms.Add();
            Guid guid = Guid.NewGuid();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, guid.ToString());
            ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(0, "24-hour storm");
            ((IEditField)storms.Field("StormEventsCollection_ReturnEvent")).SetValue(0, 10.0);
            ((IEditField)storms.Field("StormEventDepthType")).SetValue(0, (int)Syrofen.Domain.StormSewer.StormEventDepthTypeEnum.Cumulative);
            ((IEditField)storms.Field("StormEvent_StartTime")).SetValue(0, 0.0);
            ((IEditField)storms.Field("StormEvent_Increment")).SetValue(0, 30.0);
            ((IEditField)storms.Field("StormEvent_EndTime")).SetValue(0, 24.0 * 60);
            ((IEditField)storms.Field("StormEvent_StormEventDepth")).SetValue(0, depth);
            ICollectionFieldListManager depths = (ICollectionFieldListManager)storms.Field("StormEventDepths").GetValue(0);
            // 49 points, at t = 0, 0.5, ... 24 h. The cumulative fraction t²/288 reaches 144/288 =
            // 0.5 at 12 h, and 1 − (24 − t)²/288 reaches 1 at 24 h. For depth 4 this gives 2 in at
            // 12 h and 4 in at the end, with intensity proportional to t up to 12 h.
            for (int i = 0; i <= 48; i++)
            {
                double t = i / 2.0;
                depths.Add();
                ((IEditField)depths.Field("StormEventDepths_StormEventDepth")).SetValue(i, depth * (t <= 12 ? t * t / 288 : 1 - (24 - t) * (24 - t) / 288));
            }
            ((IEditField)storms.Field("StormEventDepths")).SetValue(0, depths);
            stormsField.SetValue(group, storms);
            // This replaces the IDF storm as the scenario's selected storm; the IDF group made by
            // the constructor stays in the data set.
            SetRainfallSystemValue("SystemStormEventID", guid.ToString());
            // Kept so tests can point a catchment's local rainfall at this storm by its
            // identifier.
            DepthStormGuid = guid;
        }

        /// <summary>The storm UseDepthStorm made.</summary>
        public Guid DepthStormGuid { get; private set; }

        /// <summary>Adds the types of a schema table (an embedded resource of the given assembly) to the model's data set type.</summary>
        public void AddSchema(System.Reflection.Assembly assembly, string resourceName)
        {
            m_source.BeginSchemaEdit();
            // Schema changes happen only between BeginSchemaEdit and EndSchemaEdit, as in the
            // constructor.
            Syrofen.Domain.ModelingObjects.DomainDataSetTypeSchema.AddTypes(DataSet.DomainDataSetType(), assembly, resourceName, null);
            m_source.EndSchemaEdit();
        }

        public int AddElement(DomainElementType type, string label)
        {
            IDomainElementManager manager = DataSet.DomainElementManager((int)type);
            // Add returns the new element's id, which the label write and the test's later Set
            // calls use.
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            return id;
        }

        /// <summary>
        /// The field is looked up by name within the given alternative group, such as "Physical" or
        /// "Hydrologic", then written for the element id.
        /// </summary>
        public void Set(DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)DataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        public int AddSupport(SupportElementType type, string label)
        {
            ISupportElementManager manager = DataSet.SupportElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            return id;
        }

        /// <summary>
        /// Support element fields are looked up through the field manager by type, with no
        /// alternative name.
        /// </summary>
        public void Set(SupportElementType type, string field, int id, object value)
        {
            ((IEditField)DataSet.FieldManager.SupportElementField(field, (int)type)).SetValue(id, value);
        }

        /// <summary>Sets a link's start and stop nodes.</summary>
        public void Connect(DomainElementType type, int link, int start, int stop)
        {
            // Start and stop nodes are ordinary fields of the link's topology group, written
            // through Set.
            Set(type, "HMIDataSetTopology", "HMITopologyStartNodeID", link, start);
            Set(type, "HMIDataSetTopology", "HMITopologyStopNodeID", link, stop);
        }

        public void Dispose()
        {
            // The source is closed first because its SQLite file lives in the folder deleted next.
            if (m_source.IsOpen())
                m_source.Close();
            // The recursive delete removes the folder together with the model and any files a run
            // wrote beside it.
            Directory.Delete(Path.GetDirectoryName(m_fileName), true);
        }
    }
}
