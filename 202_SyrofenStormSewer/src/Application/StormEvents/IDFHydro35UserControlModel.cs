/*
 * Drives an IDF storm event page built from Hydro35 data. A Hydro35 element manager and its table
 * editor model hold the inputs, and an IDF collection manager holds one result column per storm.
 * InitializeIDFCollection loads that collection for the active storm event group. When either the
 * stored storm list or the collection is empty, it first rebuilds the list with six fixed return
 * periods and five durations. FullRefresh loads without computing, Compute reloads and then fills
 * the collection from the Hydro35 data, and Commit stores changes only after a load has succeeded.
 * Reset drops every cached model and clears IsLoaded, so the next call starts again from the
 * stored data.
 */
using System;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
    public class IDFHydro35UserControlModel : IDFStormEventUserControlModelBase
    {
        IDFTableReadOnlyUserControlModel m_controlModelIDFReadOnly;
        Hydro35TableEditorModel m_tableModelHydro35;
        /// <summary>
        /// Not created lazily: it stays null until InitializeIDFCollection runs for a storm event
        /// group that exists.
        /// </summary>
        IIDFCollectionFieldListManager m_idfCollection;
        Hydro35ElementManager m_managerHydro35;
        /// <summary>
        /// Set only after a successful Load. Commit and InitializeIDFCollection both check it.
        /// </summary>
        Boolean m_boolIsLoaded;

        public IDFHydro35UserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
            :
            base("IDFHydro35UserControlModel", aapplicationModel, messageHandler, formModel)
        {
        }

        public void MakeDirty()
        {
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// Reset already disposes the table model and the read-only model, so only the base cleanup
        /// remains.
        /// </summary>
        public override void Dispose()
        {
            this.Reset();
            base.Dispose();
        }

        /// <summary>
        /// Recomputing reloads the stored storm list, creating a collection manager only when none exists. The
        /// existing column identifiers are kept, so computed columns stay matched to their storms.
        /// </summary>
        public void Compute()
        {
            this.InitializeIDFCollection(true);
            // When the collection already existed, the results go into the same object that any
            // current read-only table model was built with.
            IDFCollectionFieldListManager.ComputeHydro35(Hydro35Manager);
        }

        public override bool HasResults()
        {
            // The collection stays null until a group has been initialized, so a group that does
            // not exist reports no results.
            return IDFCollectionFieldListManager != null && IDFCollectionFieldListManager.Columns().Count > 0;
        }

        /// <summary>
        /// Commit runs before Reset because Commit does nothing once IsLoaded has been cleared.
        /// Passing false creates a fresh collection manager and loads the stored data without
        /// computing.
        /// </summary>
        public override void FullRefresh(Int32 id, Boolean allowCommit)
        {
            if (allowCommit)
            {
                Commit();
            }

            Reset();
            Refresh(id);

            this.InitializeIDFCollection(false);
        }

        /// <summary>
        /// Clearing IsLoaded here lets the next InitializeIDFCollection call load again. The
        /// Hydro35 manager is dropped without disposal and rebuilt on its next access.
        /// </summary>
        public override void Reset()
        {
            if (m_tableModelHydro35 != null)
            {
                m_tableModelHydro35.Dispose();
            }

            m_tableModelHydro35 = null;
            m_managerHydro35 = null;

            if (m_controlModelIDFReadOnly != null)
            {
                m_controlModelIDFReadOnly.Dispose();
            }
            m_controlModelIDFReadOnly = null;

            m_idfCollection = null;
            this.IsLoaded = false;
        }

        public override void Commit()
        {
            // Before a successful load the collection may be null, so nothing is committed and the
            // project is not marked dirty.
            if (this.IsLoaded)
            {
                // The Hydro35 inputs are committed before the results collection, and only then is
                // the project flagged as changed.
                Hydro35TableEditorModel.Commit();
                this.IDFCollectionFieldListManager.Commit();
                ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
            }
        }

        public override void ForceReload()
        {
            this.FullRefresh(ActiveStormEventGroupID, false);
        }

        /// <summary>
        /// Builds a report from the collection held by the read-only table model, creating that
        /// model if needed; only the first table is used. A library status header from the group's
        /// synchronization details comes first, followed by a 500 by 375 scaled line chart.
        /// </summary>
        public override Syrofen.Framework.Application.IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
        {
            IReportEditorModelEx reportEditorModel;
            reportEditorModel = new StormGroupReportEditorModel(
                ActiveStormEventGroupID,
                (Int32)SupportElementType.StormEventGroup,
                StormEventGroupManager,
                DomainApplicationModel.SupportElementEventChannel,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject,
                this.IDFTableReadOnlyUserControlModel.IDFTableEditorModel.ActiveIDFCollection,
                tables.Length > 0 ? tables[0] : null);

            IReportGenerator reportGenerator = reportEditorModel.NewReportGenerator(this.ActiveStormEventGroupID);
            ITableEditorModel syncDetailsTable = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;

            ITableReportSection headerSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection("LibraryStatusSection",
                TextManager.Current["LibraryStatusSection"], reportGenerator, syncDetailsTable);

            headerSection.DisplayGroupHeader = true;
            headerSection.UseColumnWidthInCharacters = true;

            reportGenerator.ReportSections.Add(headerSection);

            IGraphReportSection graphSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection(
                this.Name,
                reportGenerator.Label,
                reportGenerator,
                Syrofen.Framework.Adapting.ChartType.Line,
                graph as Syrofen.Framework.Adapting.IGraphModel,
                false);
            graphSection.GraphWidth = 500;
            graphSection.GraphHeight = 375;
            graphSection.Scale = true;
            reportGenerator.ReportSections.Add(graphSection);

            ReportGeneratorCollection repGens = new ReportGeneratorCollection();
            repGens.Add(reportGenerator);

            return new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(
                DomainApplicationModel.ProjectManager.CurrentProject, repGens);
        }

        public IDFTableReadOnlyUserControlModel IDFTableReadOnlyUserControlModel
        {
            get
            {
                if (m_controlModelIDFReadOnly == null)
                {
                    // Captures the collection as it is when first built. Reset disposes this model
                    // so a new one sees the reloaded collection.
                    m_controlModelIDFReadOnly = new IDFTableReadOnlyUserControlModel(DomainApplicationModel, IDFCollectionFieldListManager, MessageHandler, IDFStormEventsEditorFormModel);
                }
                return m_controlModelIDFReadOnly;
            }
        }

        public Hydro35TableEditorModel Hydro35TableEditorModel
        {
            get
            {
                if (m_tableModelHydro35 == null)
                {
                    // Built over the Hydro35 manager for the active group, which is itself created
                    // on first access.
                    m_tableModelHydro35 = new Hydro35TableEditorModel(
                        Hydro35Manager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }

                return m_tableModelHydro35;
            }
        }

        void InitializeIDFCollection(Boolean reLoad)
        {
            // Nothing is loaded when the active group id does not exist in the storm event group
            // manager, and IsLoaded then stays false.
            ISupportElementManager manager = DomainDataSet.SupportElementManager((Int32)SupportElementType.StormEventGroup);
            if (manager.Exists(this.ActiveStormEventGroupID))
            {
                // Once loaded, a call without reLoad does nothing.
                if (this.IsLoaded == false || reLoad)
                {
                    // Identifiers to reuse when the storm list is rebuilt. When the array is
                    // empty, new GUIDs are used instead.
                    String[] builtInGUIDs = new String[0];

                    // Without reLoad, a new manager always replaces the old one. With reLoad, an
                    // existing manager is kept and the GUIDs of its columns become the identifiers
                    // to reuse.
                    if (reLoad == false || m_idfCollection == null)
                    {
                        m_idfCollection = new IDFCollectionFieldListManager(
                            IDFStormEventTreeNodeType.Hydro35,
                            "Hydro35",
                            this.DomainDataSet,
                            DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                            this.ActiveStormEventGroupID,
                            MessageHandler, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
                    }
                    else
                    {
                        if (this.IDFCollectionFieldListManager != null)
                        {
                            FieldCollection columns = this.IDFCollectionFieldListManager.Columns();
                            builtInGUIDs = new String[columns.Count];

                            for (Int32 counter = 0; counter < columns.Count; counter++)
                            {
                                builtInGUIDs[counter] = ((IIDFCollectionField)columns[counter]).Guid.ToString();
                            }
                        }
                    }

                    // The storm list is stored as a collection value on the group's
                    // StormEventsCollection field. The code edits this list manager and writes it
                    // back below.
                    IEditField field = manager.SupportElementField("StormEventsCollection") as IEditField;
                    ICollectionFieldListManager listManager = (ICollectionFieldListManager)field.GetValue(this.ActiveStormEventGroupID);

                    IEditField nameField = listManager.Field("StormEventsCollection_StormIdentifier") as IEditField;
                    IEditField typeField = listManager.Field("StormEventType") as IEditField;
                    // Return events are set in years, so the values 2 to 100 below are return
                    // periods in years.
                    IEditField returnEventField = listManager.Field("StormEventsCollection_ReturnEvent") as IEditField;
                    (returnEventField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                    Int32 index;
                    // The list is rebuilt when either side is empty, so the stored storms and the
                    // collection columns are recreated together. Otherwise the stored list is
                    // loaded unchanged.
                    if (listManager.Count == 0 || IDFCollectionFieldListManager.Count == 0)
                    {
                        IDFCollectionFieldListManager.Clear();

                        // With no column GUIDs to reuse, the existing storm identifiers are kept
                        // instead. For example, a stored list of three storms names the first
                        // three new rows, and the other three rows get new GUIDs.
                        if (listManager.Count > 0 && builtInGUIDs.Length == 0)
                        {
                            builtInGUIDs = new String[listManager.Count];
                            for(Int32 counter = 0; counter < listManager.Count; counter++)
                            {
                                builtInGUIDs[counter] = (String)nameField.GetValue(counter);
                            }
                        }

                        // Every existing row is deleted so the list holds exactly the six rows
                        // added below.
                        while (listManager.Count > 0)
                        {
                            listManager.Delete(0);
                        }

                        // Six Hydro35 storms are added with return periods 2, 5, 10, 25, 50 and
                        // 100 years. The n-th row takes the n-th saved identifier when there is
                        // one, and a new GUID otherwise.
                        index = listManager.Add();
                        typeField.SetValue(index, (int)IDFStormEventTreeNodeType.Hydro35);
                        nameField.SetValue(index, builtInGUIDs.Length > 0 ? builtInGUIDs[0] : Guid.NewGuid().ToString());
                        returnEventField.SetValue(index, 2);

                        index = listManager.Add();
                        typeField.SetValue(index, (int)IDFStormEventTreeNodeType.Hydro35);
                        nameField.SetValue(index, builtInGUIDs.Length > 1 ? builtInGUIDs[1] : Guid.NewGuid().ToString());
                        returnEventField.SetValue(index, 5);

                        index = listManager.Add();
                        typeField.SetValue(index, (int)IDFStormEventTreeNodeType.Hydro35);
                        nameField.SetValue(index, builtInGUIDs.Length > 2 ? builtInGUIDs[2] : Guid.NewGuid().ToString());
                        returnEventField.SetValue(index, 10);

                        index = listManager.Add();
                        typeField.SetValue(index, (int)IDFStormEventTreeNodeType.Hydro35);
                        nameField.SetValue(index, builtInGUIDs.Length > 3 ? builtInGUIDs[3] : Guid.NewGuid().ToString());
                        returnEventField.SetValue(index, 25);

                        index = listManager.Add();
                        typeField.SetValue(index, (int)IDFStormEventTreeNodeType.Hydro35);
                        nameField.SetValue(index, builtInGUIDs.Length > 4 ? builtInGUIDs[4] : Guid.NewGuid().ToString());
                        returnEventField.SetValue(index, 50);

                        index = listManager.Add();
                        typeField.SetValue(index, (int)IDFStormEventTreeNodeType.Hydro35);
                        nameField.SetValue(index, builtInGUIDs.Length > 5 ? builtInGUIDs[5] : Guid.NewGuid().ToString());
                        returnEventField.SetValue(index, 100);

                        // IsLoading is switched on around the duration inserts and switched off in
                        // finally, even if AddDuration throws. The durations are 5/60, 10/60,
                        // 15/60, 30/60 and 1, that is about 0.0833 up to 1.
                        IDFCollectionFieldListManager.IsLoading = true;

                        try
                        {
                            this.IDFCollectionFieldListManager.AddDuration(5d / 60d);
                            this.IDFCollectionFieldListManager.AddDuration(10d / 60d);
                            this.IDFCollectionFieldListManager.AddDuration(15d / 60d);
                            this.IDFCollectionFieldListManager.AddDuration(30d / 60d);
                            this.IDFCollectionFieldListManager.AddDuration(1d);
                        }
                        finally
                        {
                            this.IDFCollectionFieldListManager.IsLoading = false;
                        }

                        // Writes the rebuilt list back to the group so the Load below reads it.
                        field.SetValue(this.ActiveStormEventGroupID, listManager);
                    }

                    // Runs on every pass that reaches this point, whether or not the list was
                    // rebuilt.
                    this.IDFCollectionFieldListManager.Load(this.ActiveStormEventGroupID);
                    this.IsLoaded = true;
                }
            }
        }

        /// <summary>
        /// Returns an class that is used to manage Hydro 35 IDF collections.
        /// </summary>
        /// <returns>An instance of <see cref="IIDFCollectionFieldListManager"/></returns>
        IIDFCollectionFieldListManager IDFCollectionFieldListManager
        {
            get
            {
                return m_idfCollection;
            }
        }

        /// <summary>
        /// Created for the group that is active at first access and kept until Reset.
        /// </summary>
        Hydro35ElementManager Hydro35Manager
        {
            get
            {
                if (m_managerHydro35 == null)
                {
                    m_managerHydro35 = new Hydro35ElementManager(this.ActiveStormEventGroupID, this.DomainDataSet);
                }

                return m_managerHydro35;
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the IDF collection has been loaded.
        /// </summary>
        Boolean IsLoaded
        {
            get
            {
                return m_boolIsLoaded;
            }
            set
            {
                m_boolIsLoaded = value;
            }
        }
    }
}
