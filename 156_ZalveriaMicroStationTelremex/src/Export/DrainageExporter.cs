/*
 * Drives the export of a storm-sewer project to a TelreMex library and the later synchronising of
 * its areas, nodes, pipes and profiles. Each Add and Sync method builds a short-lived area, node,
 * pipe or profile exporter around one shared DrainageExporterProject. That project is created
 * lazily from the project's domain data set, so node maps and notifications gathered by one pass
 * stay visible to the next. ExportLibrary creates and saves the library file, runs the full
 * library export under a status window, closes the file, and then copies any collected
 * notifications into the project's user notification manager. Whether a project can be exported
 * depends on every inlet in the active scenario using the catalog inlet type.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Setup;
using Syrofen.Drawing.Domain;
using Syrofen.Network.Algorithm;
using Syrofen.Network.Algorithm.LinearTraverse;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Hydraulics;
using Syrofen.WaterModels.Forms.Hydraulics;

using Zalveria.MicroStation.Telremex.Data;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Utilities;

namespace Zalveria.MicroStation.Telremex.Export
{
    public class DrainageExporter
    {
        /// <summary>
        /// The project whose domain data set feeds ProjectData; the cast there expects it to be a
        /// GraphicalDomainProjectBase.
        /// </summary>
        private IProject m_pProject;
        private string m_pFileName;

        /// <summary>
        /// The status window for ExportLibrary. It is created and closed inside that call, and the
        /// reference stays set after Close.
        /// </summary>
        private DrainageStatusManager m_pStatus;
        private DrainageExporterProject m_pProjectData;
        private HmiDfsSearch m_dfsSearch;

        public DrainageExporter(IProject pProject)
        {
            m_pProject = pProject;
        }

        public bool IsProjectExportable()
        {

            bool invalid = true;
            // True only when AreAllInletsCatalog finds no inlet of a non-catalog type. A missing
            // inlet manager or active scenario also makes this false, because that method then
            // returns false.
            return (AreAllInletsCatalog() == invalid);
        }

        /// <summary>
        /// The file name arrives as an sbyte pointer read up to its terminating zero. A managed
        /// copy goes to the status window and the library exporter, while the native library calls
        /// still receive the raw pointer.
        /// </summary>
        public unsafe int ExportLibrary(sbyte* FileName, object pOwnerWindow)
        {
            int lResult;

            string fileName = new string(FileName);
            m_pFileName = fileName;
            
            m_pStatus = new DrainageStatusManager(fileName, pOwnerWindow);
            m_pStatus.Show();

            //
            // Export All
            //
            lResult = Module1.gdLibrary_new();
            // A non-zero result from gdLibrary_new skips the whole export. The status window is
            // still closed, and that result is returned only when there is no notification list.
            if (lResult == 0)
            {
                // The new library is saved once before the library exporter runs against the same
                // file name and once after it, just before closing, so lResult ends up holding the
                // close result.
                Module1.gdLibrary_save(FileName);
                Module1.gdLibrary_setVirginity();

                // A single task with a single step covers the whole library export.
                m_pStatus.AddTask(m_pFileName);
                DrainageLibraryExporter pEx = new DrainageLibraryExporter(ProjectData);
                pEx.ExportAll(m_pFileName);

                m_pStatus.IncrementTaskStep();
                m_pStatus.EndTask();

                Module1.gdLibrary_save(FileName);
                lResult = Module1.gdLibrary_close();
            }

            m_pStatus.Close();

            // When a notification list exists, its count is returned in place of lResult, even
            // when the count is zero, so a return of 0 may come from either source.
            if (ProjectData.Notifications != null)
            {
                if (ProjectData.Notifications.Count > 0)
                {
                    // Existing notifications are cleared, and duplicates are ignored with
                    // auto-refresh off while the range is added. Both settings are then restored,
                    // and one Refresh shows the result.
                    UserNotificationManager pUserManager = m_pProject.UserNotificationManager as UserNotificationManager;
                    pUserManager.Clear();
                    pUserManager.IgnoreDuplicates = true;
                    pUserManager.AutoRefresh = false;

                    pUserManager.AddRange(ProjectData.Notifications);

                    pUserManager.AutoRefresh = true;
                    pUserManager.IgnoreDuplicates = false;
                    pUserManager.Refresh();
                }

                return ProjectData.Notifications.Count;
            }

            return lResult;
        }

        public bool AddAllAreas()
        {

            // Area data is loaded without UDX and written only if loading succeeded; a failed load
            // returns false and nothing is written.
            DrainageAreaExporter pEx = new DrainageAreaExporter(ProjectData);
            if (pEx.LoadData(false) == true)
            {
                return pEx.WriteData(false);
            }

            return false;
        }

        public bool AddAllNodes()
        {

            // Uses the same load-then-write pattern as AddAllAreas, for nodes.
            DrainageNodeExporter pEx = new DrainageNodeExporter(ProjectData);
            if (pEx.LoadData(false) == true)
            {
                return pEx.WriteData(false);
            }

            return false;
        }

        public bool AddAllLinks()
        {

            // Uses the same load-then-write pattern as AddAllAreas, for pipes.
            DrainagePipeExporter pEx = new DrainagePipeExporter(ProjectData);
            if (pEx.LoadData(false) == true)
            {
                return pEx.WriteData(false);
            }

            return false;
        }

        public bool AddAllProfiles()
        {

            return false;
        }

        public bool SyncLibrary()
        {

            return ProjectData.ExportLibraries();
        }

        public bool SyncAreas()
        {

            DrainageAreaExporter pEx = new DrainageAreaExporter(ProjectData);
            return pEx.SyncAll();
        }

        public bool SyncNodes()
        {

            // Pipe HMIDs are synced first, and then a separate node exporter runs SyncAll; both
            // exporters share ProjectData.
            DrainagePipeExporter pPipeExporter = new DrainagePipeExporter(ProjectData);
            pPipeExporter.SyncHMIDs();

            DrainageNodeExporter pNodeExporter = new DrainageNodeExporter(ProjectData);
            return pNodeExporter.SyncAll();
        }

        public bool SyncPipes()
        {

            DrainagePipeExporter pEx = new DrainagePipeExporter(ProjectData);
            return pEx.SyncAll();
        }

        public bool SyncNetworks()
        {

            return false;
        }

        public bool SyncProfiles()
        {

            DrainageProfileExporter pEx = new DrainageProfileExporter(ProjectData);
            return pEx.SyncAll();
        }

        //
        // Project Data
        //
        public DrainageExporterProject ProjectData
        {
            get
            {
                // Built on first access and reused by every exporter this instance creates, so all
                // passes share one node map and notification list.
                if (m_pProjectData == null)
                {
                    GraphicalDomainProjectBase pGD = m_pProject as GraphicalDomainProjectBase;
                    m_pProjectData = new DrainageExporterProject(pGD.DomainDataSet);
                }

                return m_pProjectData;
            }
        }

        /// <summary>
        /// Returns true only when the active scenario's alternative has no inlet whose InletType
        /// differs from Catalog. For example, three catalog inlets select 0 IDs and give true,
        /// while one non-catalog inlet selects 1 ID and gives false. A missing inlet manager or
        /// active scenario leaves the result false.
        /// </summary>
        protected bool AreAllInletsCatalog()
        {

            IHmIDDelayedCollection pIds = null;
            IScenario pScenario;
            IDomainElementManager pElemManager;
            bool isValid = false;

            pElemManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.Inlet);
            if (pElemManager != null)
            {
                int lvScenarioId = ProjectData.DomainDataSet.ScenarioManager.ActiveScenarioID;
                pScenario = ProjectData.DomainDataSet.ScenarioManager.Element(lvScenarioId) as IScenario;
                if (pScenario != null)
                {
                    // The scenario's alternative ID chooses which alternative's InletType values
                    // the filter compares.
                    int lvAltId = pScenario.AlternativeID((int)DomainElementType.Scenario);

                    IField pTestField = ProjectData.DomainDataSet.FieldManager.AlternativeField(
                        "InletType", (int)DomainElementType.Scenario, (int)DomainElementType.Inlet, lvAltId);

                    FilterContextCollection pFilters = new FilterContextCollection();
                    pFilters.Add(pTestField, ComparisonOperator.ComparisonOperatorNotEquals, (int)InletType.Catalog);

                    try
                    {
                        // The selected ID collection is disposed in the finally block, even when
                        // an exception escapes the selection or the count check.
                        pIds = pElemManager.SelectElementIDs(new SortContextCollection(), pFilters);

                        if (pIds.Count == 0)
                        {
                            isValid = true;
                        }
                    }
                    finally
                    {
                        if (pIds != null) pIds.Dispose();
                    }
                }
            }
            return (isValid);
        }

        /// <summary>
        /// Applies the same test as AreAllInletsCatalog to storm-sewer conduits and their
        /// ConduitType field: true only when no conduit in the active scenario is of a non-catalog
        /// type.
        /// </summary>
        protected bool AreAllPipesCatalog()
        {

            IHmIDDelayedCollection pIds = null;
            IScenario pScenario;
            IDomainElementManager pElemManager;
            bool isValid = false;

            pElemManager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.StormSewerConduit);
            if (pElemManager != null)
            {
                int lvScenarioId = ProjectData.DomainDataSet.ScenarioManager.ActiveScenarioID;
                pScenario = ProjectData.DomainDataSet.ScenarioManager.Element(lvScenarioId) as IScenario;
                if (pScenario != null)
                {
                    int lvAltId = pScenario.AlternativeID((int)DomainElementType.Scenario);

                    IField pTestField = ProjectData.DomainDataSet.FieldManager.AlternativeField(
                        "ConduitType", (int)DomainElementType.Scenario, (int)DomainElementType.StormSewerConduit, lvAltId);

                    FilterContextCollection pFilters = new FilterContextCollection();
                    pFilters.Add(pTestField, ComparisonOperator.ComparisonOperatorNotEquals, (int)ConduitType.Catalog);

                    try
                    {
                        pIds = pElemManager.SelectElementIDs(new SortContextCollection(), pFilters);

                        if (pIds.Count == 0)
                        {
                            isValid = true;
                        }
                    }
                    finally
                    {
                        if (pIds != null) pIds.Dispose();
                    }
                }
            }
            return (isValid);
        }

        protected string FileName
        {
            get
            {
                return m_pFileName;
            }

            set
            {
                m_pFileName = value;
            }
        }

        /// <summary>
        /// Null when the project is not a GraphicalDomainProjectBase.
        /// </summary>
        protected GraphicalDomainProjectBase GraphicalDomainProject
        {
            get
            {
                return (m_pProject as GraphicalDomainProjectBase);
            }
        }

        protected DrainageStatusManager Status
        {
            get
            {
                return m_pStatus;
            }

            set
            {
                m_pStatus = value;
            }
        }

        protected HmiDfsSearch DFSSearch
        {
            get
            {
                return m_dfsSearch;
            }

            set
            {
                m_dfsSearch = value;
            }
        }
    }
}
