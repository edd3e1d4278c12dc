/*
 * Reads an InRoads drainage project into an in-memory InRoadsImportProject, then hands it to
 * derived classes that turn the gathered elements into domain objects. The sources are DAO
 * recordsets from the project database plus optional structure (DAT) and rainfall (IDF) files.
 * Import checks the project data and refuses a database that cannot be opened exclusively. It then
 * runs PopulateDataLayer and the abstract ExportDataLayer under a status window, and copies the
 * collected notifications into the project's notification manager. PopulateDataLayer reads tables
 * in a fixed order, because later steps look up nodes built by earlier ones, and ends by resolving
 * each link's downstream node. Shared state lives in fields: the current InRoadsProjectData, a
 * lazily created InRoadsImportProject holding element maps and notifications, and the status
 * manager that every populate step reports to.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support.Hydraulics;
using Syrofen.InRoads.Import;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public abstract partial class InRoadsImporterBase
    {
        protected const string FREEENT = "FREE_ENT";
        protected const string FREEEXT = "FREE_EXT";
        /// <summary>
        /// Node label that GetBoundingNode tests for on an upstream end; when it matches, the
        /// transition is looked up by the link's name alone instead of by label and link name.
        /// </summary>
        protected const string YJUNCT = "Y_JUNCT";

        /// <summary>
        /// Describes the current import: the database file name and the optional DAT, IDF and XIN
        /// files. It is set by Import, ImportToDataLayer or the InRoadsProject setter, and read by
        /// IsDatabaseLocked, ImportLibrary and every populate step, so one of those must run before
        /// them.
        /// </summary>
        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData m_pPrjData;
        /// <summary>
        /// Domain data set that every InRoadsImportProject and processor is built from; it stays
        /// null when the parameterless constructor is used.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet m_pDataSet;
        /// <summary>
        /// Both file-name Import overloads set this to true before delegating; the overload that
        /// takes project data directly leaves it unchanged.
        /// </summary>
        public bool m_fromTestSuite;
        public Syrofen.Framework.Application.IProject m_pProject;
        protected InRoadsIDFImporter m_pIDFImporter;
        private Syrofen.Framework.Manager.IUserNotificationManager  m_pUserNotificationManager;
        /// <summary>
        /// Makes GetBoundingNode add the round-trip warning only once per importer. Only the
        /// constructors set it back to false, so a second import on the same instance gets no new
        /// warning.
        /// </summary>
        public  Boolean _warningIssued;

        /// <summary>
        /// Collects the element maps (areas, inlets, manholes, pumps, links, channels, culverts,
        /// utilities, headwalls, outfalls, transitions) and the notifications. It is created on
        /// first use from m_pDataSet, and the repeated null checks before each use make sure it
        /// exists.
        /// </summary>
        private InRoadsImportProject m_pProjectData;
        /// <summary>
        /// A new status manager replaces this at the start of each Import, ImportToDataLayer,
        /// ImportIdf and ImportLibrary call; the populate steps add their tasks to whichever one is
        /// current.
        /// </summary>
        private InRoadsStatusManager m_pStatusManager;
        /// <summary>
        /// Cached helpers built on first access through the matching properties; each captures the
        /// project's units at that moment.
        /// </summary>
        private InRoadsNodeProcessor m_pNodeProcessor;
        private InRoadsPipeProcessor m_pLinkProcessor;
        private InRoadsAreaProcessor m_pAreaProcessor;
        private InRoadsLibraryImporter m_pLibraryImporter;



        /// <summary>
        /// Factory hooks for derived classes: each returns the importer for one element kind, or
        /// null to skip that kind. The Add methods call them.
        /// </summary>
        protected abstract InRoadsAreaImporter    GetAreaImporter    ();
        protected abstract InRoadsNodeImporter    GetInletImporter   ();
        protected abstract InRoadsNodeImporter    GetHeadwallImporter();
        protected abstract InRoadsNodeImporter    GetManholeImporter ();
        protected abstract InRoadsTransitionImporter GetTransitionImporter();
        protected abstract InRoadsOutletImporter  GetOutfallImporter ();
        protected abstract InRoadsChannelImporter GetChannelImporter ();
        protected abstract InRoadsLinkImporter    GetPipeImporter    ();
        protected abstract InRoadsLinkImporter    GetCulvertImporter ();
        protected abstract InRoadsGutterImporter  GetGutterImporter  ();
        /// <summary>
        /// Writes the populated data to its target; Import calls it right after PopulateDataLayer,
        /// inside the same status-window try block.
        /// </summary>
        protected abstract void ExportDataLayer();

        /// <summary>
        /// Leaves the data set null, so any InRoadsImportProject or processor created later gets a
        /// null data set, and BulkOperations returns null.
        /// </summary>
        public InRoadsImporterBase()
        {
            m_pDataSet = null;
            m_fromTestSuite = false;
            m_pProject = null;
            m_pUserNotificationManager = null;
            _warningIssued = false;
        }

        public InRoadsImporterBase(Syrofen.Domain.IDomainDataSet pDataSet)
        {
            m_pDataSet = pDataSet;
            m_fromTestSuite = false;
            m_pProject = null;
            m_pUserNotificationManager = null;
            _warningIssued = false;
        }

        /// <summary>
        /// The project must be a GraphicalDomainProjectBase, because its DomainDataSet is read
        /// through the cast result without a null check.
        /// </summary>
        public InRoadsImporterBase(Syrofen.Framework.Application.IProject pProject)
        {
            m_pProject = pProject;
            Syrofen.Drawing.Domain.GraphicalDomainProjectBase pGraphicalDomainProject =
                    m_pProject as Syrofen.Drawing.Domain.GraphicalDomainProjectBase;
            m_fromTestSuite = false;
            m_pDataSet = pGraphicalDomainProject.DomainDataSet;
            m_pUserNotificationManager = null;
            _warningIssued = false;
        }

        /// <summary>
        /// Answers true when the SDB file cannot be opened exclusively; otherwise the result is
        /// whatever IsOpenedExclusively reports. It reads m_pPrjData, so that must be set first, as
        /// Import does.
        /// </summary>
        public bool IsDatabaseLocked()
        {
            Syrofen.Domain.DaoInterop.DaoDatabase db = new Syrofen.Domain.DaoInterop.DaoDatabase();
            if (!Syrofen.Domain.DaoInterop.DaoDatabase.CanOpenExclusively(m_pPrjData.SDBFileName))
            {
                return true;
            }
            return Syrofen.Domain.DaoInterop.DaoDatabase.IsOpenedExclusively(m_pPrjData.SDBFileName);
        }
        
        /// <summary>
        /// Builds a string from a null-terminated 8-bit character pointer, wraps it as the SDB file
        /// name of fresh project data and runs the full Import.
        /// </summary>
        public unsafe int Import(sbyte* FileName, object pOwnerWindow)
        {
            var filename = new String(FileName);
            var importData = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData();

            importData.SDBFileName = filename;

            m_fromTestSuite = true;

            return Import(importData, pOwnerWindow);
        }

        /// <summary>
        /// Managed-string entry point with the same behaviour as the pointer overload: it sets the
        /// file name, sets m_fromTestSuite and delegates.
        /// </summary>
        public int Import(string FileName, object pOwnerWindow)
        {
            var importData = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData();
            
            importData.SDBFileName = FileName;

            m_fromTestSuite = true;

            return Import(importData, pOwnerWindow);
        }

        /// <summary>
        /// Full import. It stores the project data, validates it, throws an IOException with a
        /// localized message if the database is locked, and populates and exports under a status
        /// window. It returns the number of collected notifications, or 0 when the notification
        /// collection is null.
        /// </summary>
        public int Import(Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData prjData, object pOwnerWindow)
        {
            // Initialize members
            m_pPrjData = prjData;

            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            // Validation runs before the lock check, so invalid project data is reported before
            // the database file is examined.
            m_pProjectData.Validate(prjData);

            // The localized message takes the SDB file name as its single argument.
            if (IsDatabaseLocked())
            {
                string[] strArray = new string[1]{prjData.SDBFileName};
                throw new IOException(Syrofen.Support.Support.TextManager.Current["InRoadsDrainage_FileLocked", strArray]);
            }
            
            InRoadsStatusManager pStatusManager;
            pStatusManager = new InRoadsStatusManager(prjData.SDBFileName, pOwnerWindow);
            m_pStatusManager = pStatusManager;
            
            m_pStatusManager.Show();
            
            // The finally block makes sure the status window closes even when populating or
            // exporting throws; the exception still propagates to the caller.
            try
            {
                // Populate data layer after we do import stuffs
                PopulateDataLayer();

                // Export all element to the current HUB
                ExportDataLayer();
            }
            finally
            {
                m_pStatusManager.Close();
            }

            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            // Copy notifications over to the project
            if (m_pProjectData.Notifications != null)
            {
                if (ProjectData.Notifications.Count > 0)
                {
                    Syrofen.Framework.Application.IProject pProject = m_pProject;
                    if (pProject != null)
                    {
                        Syrofen.Framework.Manager.UserNotificationManager pUserNotificationManager;
                        pUserNotificationManager = pProject.UserNotificationManager as Syrofen.Framework.Manager.UserNotificationManager;
                        if (pUserNotificationManager != null)
                        {

                            // Clearing first means the manager shows only this import's messages.
                            // With IgnoreDuplicates on and AutoRefresh off during AddRange,
                            // repeated messages are dropped and the view is refreshed once, at the
                            // end, instead of per item.
                            pUserNotificationManager.Clear();

                            pUserNotificationManager.IgnoreDuplicates = true;
                            pUserNotificationManager.AutoRefresh = false;

                            pUserNotificationManager.AddRange(ProjectData.Notifications);

                            pUserNotificationManager.AutoRefresh = true;
                            pUserNotificationManager.IgnoreDuplicates = false;

                            pUserNotificationManager.Refresh();

                        }
                    }
                }
                // The count is returned even when no project is attached, so callers still learn
                // how many messages were produced.
                return ProjectData.Notifications.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Re-reads the database named in the stored project data; an import must already have set
        /// it.
        /// </summary>
        public void ImportToDataLayer()
        {
            ImportToDataLayer(m_pPrjData.SDBFileName);
        }

        /// <summary>
        /// Populates the in-memory data from the given database without exporting it or copying
        /// notifications. It throws an IOException with a localized message when the file does not
        /// exist, and the status window has no owner window.
        /// </summary>
        public void ImportToDataLayer(string filename)
        {
            if (!File.Exists(filename))
            {
                string[] strArray = new string[] { filename };
                throw new IOException(Syrofen.Support.Support.TextManager.Current["InRoadsDrainage_FileNotExists", strArray]);
            }

            InRoadsStatusManager pStatusManager;
            pStatusManager = new InRoadsStatusManager(filename, null);
            m_pStatusManager = pStatusManager;

            m_pStatusManager.Show();

            try
            {
                Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData prjData;
                prjData = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData();
                prjData.SDBFileName = filename;
                m_pPrjData = prjData;

                // Populate data layer after we do import stuffs
                PopulateDataLayer();
            }
            finally
            {
                m_pStatusManager.Close();
            }
        }

        /// <summary>
        /// Reads the unit system from the first record of the DataBase table and applies it. The
        /// recordset is closed even if reading throws.
        /// </summary>
        public void ImportProjectData(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            DaoRecordset pRs = db.OpenTable("DataBase");

            try
            {
                pRs.MoveFirst();

                string units = pRs.GetFieldValue("Units") as string;

                SetProjectUnits(units);
            }
            finally { if (pRs != null) pRs.Close(); }
        }

        /// <summary>
        /// A Units value equal to the metric constant selects metric; anything else, including
        /// null, is treated as non-metric. For non-metric data the user may be asked about survey
        /// feet, and the result is stored in the project data.
        /// </summary>
        private void SetProjectUnits(string units)
        {
            bool isMetric = (units == InRoadsProjectBase.UNIT_SYSTEM_METRIC);

            bool isSurvey = false;

            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            // Module1.zk takes the metric flag before any prompt appears.
            Module1.zk = isMetric;

            // The survey-feet prompt is skipped while test units run, so automated imports always
            // get isSurvey false for non-metric data.
            if (!isMetric && !Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                isSurvey = PromptForSurveyFeet();
                if (isSurvey)
                    SetDisplayUnitToSurveyFeet();
            }

            // This must happen before anything reads ProjectData.Units or IsMetric;
            // PopulateDataLayer calls ImportProjectData before the IDF read and before any element
            // is read for that reason.
            m_pProjectData.SetProjectUnits(isMetric, isSurvey);
        }

        /// <summary>
        /// Imports rainfall data from an IDF file.
        /// </summary>
        /// <param name="FileName">Name of the IDF file.</param>
        /// <param name="pOwnerWindow">Window that caused this action to occur; used to position the
        /// importer progress bar.</param>
        /// <returns>The number of messages generated when executing the import.</returns>
        public unsafe int ImportIdf(sbyte* FileName, object pOwnerWindow)
        {
            string filename = new String(FileName);

            return ImportIdf(filename, pOwnerWindow);
        }

        /// <summary>
        /// Imports rainfall data from an IDF file.
        /// </summary>
        /// <param name="FileName">Name of the IDF file.</param>
        /// <param name="pOwnerWindow">Window that caused this action to occur; used to position the
        /// importer progress bar.</param>
        /// <returns>The number of messages generated when executing the import.</returns>
        public int ImportIdf(string FileName, object pOwnerWindow)
        {
            // Returned only when the project data has no notification collection; otherwise the
            // notification count wins.
            int iNumOfMessagesSent = 0;

            InRoadsStatusManager pStatusManager;
            pStatusManager = new InRoadsStatusManager(FileName, pOwnerWindow);
            m_pStatusManager = pStatusManager;
            pStatusManager.Show();
            // Editing runs inside a MinorEditing bulk state on the data set. BulkOperations must
            // not be null here, which requires a data set that implements the bulk-operations
            // interface.
            BulkOperations.EnterBulkOperationState(Syrofen.Domain.BulkOperationType.MinorEditing);

            try
            {
                pStatusManager.AddTask(FileName);
                // A fresh InRoadsIDFImporter is used here, not the cached m_pIDFImporter; its
                // return value is the number of messages it sent.
                iNumOfMessagesSent = new InRoadsIDFImporter(ProjectData.DomainDataSet).ImportFile(FileName);
                pStatusManager.IncrementTaskStep();
                pStatusManager.EndTask();
            }
            finally
            {
                BulkOperations.ExitBulkOperationState();
                // The bulk state is left, and the current project reported as changed, even when
                // the import throws, so views pick up the new rainfall data.
                if (m_pProject != null && m_pProject.ProjectManager is Syrofen.Framework.Application.ProjectManagerBase)
                    ((Syrofen.Framework.Application.ProjectManagerBase)m_pProject.ProjectManager).NotifyCurrentProjectChanged();
            }
            // This runs only when no exception escaped the try block.
            pStatusManager.Close();

            // Copy notifications over to the project
            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            // Same copy-to-manager step as in Import, except it runs only when a project is
            // attached and at least one notification exists.
            if (m_pProjectData.Notifications != null)
            {
                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                if (m_pProjectData.Notifications.Count > 0 && m_pProject != null)
                {
                    Syrofen.Framework.Manager.UserNotificationManager uno;
                    uno = m_pProject.UserNotificationManager as Syrofen.Framework.Manager.UserNotificationManager;
                    // The manager obtained through the cast is used directly, so the project's
                    // UserNotificationManager must be a UserNotificationManager.
                    uno.Clear();
                    uno.IgnoreDuplicates = true;
                    uno.AutoRefresh = false;

                    uno.AddRange(ProjectData.Notifications);

                    uno.AutoRefresh = true;
                    uno.IgnoreDuplicates = false;
                    uno.Refresh();
                }

                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                // Returns the total notifications held by the project data, which includes any
                // added by earlier steps on this instance, not only those from this IDF file.
                return m_pProjectData.Notifications.Count;
            }
            else
            {
                return iNumOfMessagesSent;
            }
        }

        /// <summary>
        /// Registers one status task named after the stored SDB file, steps it and ends it inside a
        /// bulk editing state, then copies notifications the same way ImportIdf does. It requires
        /// m_pPrjData to be set.
        /// </summary>
        public int ImportLibrary(object pOwnerWindow)
        {
            int iNumOfMessagesSent = 0;

            InRoadsStatusManager pStatusManager;
            pStatusManager = new InRoadsStatusManager(null, pOwnerWindow);
            m_pStatusManager = pStatusManager;
            pStatusManager.Show();
            BulkOperations.EnterBulkOperationState(Syrofen.Domain.BulkOperationType.MinorEditing);

            try
            {
                Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData prjData;
                prjData = m_pPrjData;

                // The SDB file name serves as the task label here.
                pStatusManager.AddTask(prjData.SDBFileName);
                pStatusManager.IncrementTaskStep();
                pStatusManager.EndTask();
            }
            finally
            {
                BulkOperations.ExitBulkOperationState();
                if (m_pProject != null && m_pProject.ProjectManager is Syrofen.Framework.Application.ProjectManagerBase)
                    ((Syrofen.Framework.Application.ProjectManagerBase)m_pProject.ProjectManager).NotifyCurrentProjectChanged();
            }
            pStatusManager.Close();

            // Copy notifications over to the project
            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            if (m_pProjectData.Notifications != null)
            {
                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                if (m_pProjectData.Notifications.Count > 0 && m_pProject != null)
                {
                    Syrofen.Framework.Manager.UserNotificationManager uno;
                    uno = m_pProject.UserNotificationManager as Syrofen.Framework.Manager.UserNotificationManager;
                    uno.Clear();
                    uno.IgnoreDuplicates = true;
                    uno.AutoRefresh = false;

                    uno.AddRange(ProjectData.Notifications);

                    uno.AutoRefresh = true;
                    uno.IgnoreDuplicates = false;
                    uno.Refresh();
                }

                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                return m_pProjectData.Notifications.Count;
            }
            else
            {
                return iNumOfMessagesSent;
            }
        }

        #region Add methods

        /// <summary>
        /// Only links marked with a free exit get an outfall. The outfall takes the downstream ID
        /// as its name, uses the link's downstream crown as its elevation and the outlet invert as
        /// its invert, and is registered in OutfallMap under that name.
        /// </summary>
        protected virtual void CheckAndAddOutfall(Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink link)
        {
            if (link.HasFreeExt)
            {
                Syrofen.StormSewer.Support.InRoads.Data.InRoadsOutlet outfall;
                outfall = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsOutlet(link);

                outfall.Name = link.DownstreamID;
                outfall.UDXAlternativeID = link.UDXAlternativeID;

                // The outfall's elevation is the crown at the downstream end; the invert is copied
                // separately from InvertOut.
                outfall.Elevation = link.GetDownstreamCrownElevation();
                outfall.InvertElevation = link.InvertOut;

                // This assignment can be overwritten by the downstream pass at the end of
                // PopulateDataLayer, which sets DownstreamElement again from the DownstreamID of
                // every pipe, channel and culvert.
                link.DownstreamElement = outfall;

                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                m_pProjectData.OutfallMap.Add(outfall.Name, outfall);
            }
        }

        /// <summary>
        /// Called by the populate steps: only links marked with a
        /// free entrance get a headwall, the counterpart of CheckAndAddOutfall at the upstream end.
        /// The headwall takes the upstream ID as its name, stands at the link's first point with the
        /// link's upstream crown as its rim and the link's inlet invert, and becomes the link's
        /// upstream element (the populate steps look up a bounding node only for other links).
        /// </summary>
        protected virtual void CheckAndAddHeadwall(Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink link)
        {
            if (link.HasFreeEnt)
            {
                Syrofen.StormSewer.Support.InRoads.Data.InRoadsHeadwall headwall;
                headwall = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsHeadwall();

                headwall.Name = link.UpstreamID;
                headwall.UDXAlternativeID = link.UDXAlternativeID;
                // Point data is copied only when the link has at least one point; X and Y are set
                // from XBegin and YBegin in either case.
                if (link.Points != null && link.Points.Length > 0)
                {
                    headwall.Point = link.Points[0];
                    headwall.Points = new Syrofen.Support.Support.GeometryPoint[] { link.Points[0] };
                }
                headwall.X = link.XBegin;
                headwall.Y = link.YBegin;

                headwall.RimElevation = link.GetUpstreamCrownElevation();
                headwall.InvertOut = link.InvertIn;
                // Registers the link as leaving the headwall, so the headwall and the link refer
                // to each other.
                headwall.OutgoingConduits.Add(link);

                link.UpstreamElement = headwall;

                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                m_pProjectData.HeadwallMap.Add(headwall.Name, headwall);
            }
        }

        /// <summary>
        /// Adds the link's injected storm flow to its upstream inlet, if the upstream element is an
        /// inlet. Several links leaving one inlet sum up: flows of 0.5 and 0.3 add 0.8. It must run
        /// after UpstreamElement is assigned, and culverts never call it.
        /// </summary>
        protected virtual void CheckAndAddInjFlow(Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink link)
        {
            Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet inlet;
            inlet = link.UpstreamElement as Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet;

            if (inlet != null)
                inlet.InjStormFlow += link.InjStormFlow;
        }



        /// <summary>
        /// Runs the derived class's area importer: when the importer exists and CreateAllElements
        /// returns true, SetData follows. The method returns true on every path, including a null
        /// importer or a false result.
        /// </summary>
        protected virtual bool AddAreas()
        {
            bool AddSuccessful = true;

            InRoadsAreaImporter pAreaImporter = null;
            pAreaImporter = GetAreaImporter();

            // AddSuccessful is true, so this compares CreateAllElements with true; SetData runs
            // only after all elements were created.
            if (pAreaImporter != null && pAreaImporter.CreateAllElements() == AddSuccessful)
            {
                pAreaImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same create-then-set pattern for inlets; the importer comes from GetInletImporter and
        /// must actually be an InRoadsInletImporter, or the cast gives null and nothing is done.
        /// </summary>
        protected virtual bool AddInlets()
        {
            bool AddSuccessful = true;

            InRoadsInletImporter pInletImporter = GetInletImporter() as InRoadsInletImporter;
            if (pInletImporter != null && pInletImporter.CreateAllElements() == AddSuccessful)
            {
                pInletImporter.SetData();
                // One project-wide warning is added when the inlet importer found uniform curbs
                // with depressions.
                if (pInletImporter.HasUniformCurbsWithDepression == true)
                {
                    ProjectData.AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsCurbsWithDepressions", "InRoads");
                }
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for headwalls; a node importer that is not an InRoadsHeadwallImporter is
        /// treated like a null importer.
        /// </summary>
        protected virtual bool AddHeadwalls()
        {
            bool AddSuccessful = true;

            InRoadsHeadwallImporter pHeadwallImporter = null;
            pHeadwallImporter = GetHeadwallImporter() as InRoadsHeadwallImporter;

            if (pHeadwallImporter != null && pHeadwallImporter.CreateAllElements() == AddSuccessful)
            {
                pHeadwallImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for outfalls.
        /// </summary>
        protected virtual bool AddOutfalls()
        {
            bool AddSuccessful = true;

            InRoadsOutletImporter pOutfallImporter = null;
            pOutfallImporter = GetOutfallImporter();

            if (pOutfallImporter != null && pOutfallImporter.CreateAllElements() == AddSuccessful)
            {
                pOutfallImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for pipes.
        /// </summary>
        protected virtual bool AddPipes()
        {
            bool AddSuccessful = true;

            InRoadsLinkImporter pPipeImporter = null;
            pPipeImporter = GetPipeImporter();

            if (pPipeImporter != null && pPipeImporter.CreateAllElements() == AddSuccessful)
            {
                pPipeImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for channels.
        /// </summary>
        protected virtual bool AddChannels()
        {
            bool AddSuccessful = true;

            InRoadsChannelImporter pChannelImporter = null;
            pChannelImporter = GetChannelImporter();

            if (pChannelImporter != null && pChannelImporter.CreateAllElements() == AddSuccessful)
            {
                pChannelImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for manholes.
        /// </summary>
        protected virtual bool AddManholes()
        {
            bool AddSuccessful = true;

            InRoadsNodeImporter pNodeImporter;
            pNodeImporter = GetManholeImporter();

            if (pNodeImporter != null && pNodeImporter.CreateAllElements() == AddSuccessful)
            {
                pNodeImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for transitions.
        /// </summary>
        protected virtual bool AddTransitions()
        {
            bool AddSuccessful = true;

            InRoadsTransitionImporter pTransitionImporter;
            pTransitionImporter = GetTransitionImporter();

            if (pTransitionImporter != null && pTransitionImporter.CreateAllElements() == AddSuccessful)
            {
                pTransitionImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for gutters.
        /// </summary>
        protected virtual bool AddGutters()
        {
            bool AddSuccessful = true;

            InRoadsGutterImporter pGutterImporter = null;
            pGutterImporter = GetGutterImporter();

            if (pGutterImporter != null && pGutterImporter.CreateAllElements() == AddSuccessful)
            {
                pGutterImporter.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Same pattern for culverts, using the culvert link importer.
        /// </summary>
        protected virtual bool AddCulverts()
        {
            bool AddSuccessful = true;

            InRoadsLinkImporter pCulImporter = null;
            pCulImporter = GetCulvertImporter();

            if (pCulImporter != null && pCulImporter.CreateAllElements() == AddSuccessful)
            {
                pCulImporter.SetData();
                return true;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Creates a SyrofenIdfFileImporter for the project's data set on first call and keeps it
        /// in m_pIDFImporter. If that field holds some other InRoadsIDFImporter (for example one
        /// set through IDFImporter), the final cast yields null.
        /// </summary>
        protected virtual Syrofen.InRoads.Import.SyrofenIdfFileImporter GetIDFImporter()
        {
            if (m_pIDFImporter == null)
            {
                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                m_pIDFImporter = new Syrofen.InRoads.Import.SyrofenIdfFileImporter(m_pProjectData.DomainDataSet);
            }
            return m_pIDFImporter as Syrofen.InRoads.Import.SyrofenIdfFileImporter;
        }

        /// <summary>
        /// Asks whether coordinates are in US survey feet, but only when the UI culture is exactly
        /// "en-US" or "en"; every other culture gets false without a dialog. Only a Yes answer
        /// returns true.
        /// </summary>
        protected virtual bool PromptForSurveyFeet()
        {
            bool isEnglish = true;
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "en-US" || System.Globalization.CultureInfo.CurrentUICulture.Name == "en")
                isEnglish = true;
            else
                isEnglish = false;

            if (isEnglish)
            {

                string[] strArray = new string[0];
                string[] strArray1 = new string[0];

                // The second button (No) is the default, so pressing Enter keeps ordinary feet.
                if (System.Windows.Forms.MessageBox.Show(
                    Syrofen.Support.Support.TextManager.Current["AreCoordinatesInUSSurveyFeet", strArray],
                    Syrofen.Support.Support.TextManager.Current["InRoads", strArray1],
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2)
                == System.Windows.Forms.DialogResult.Yes)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the "coordinate" display unit has the same label key as US survey feet; false
        /// when no project is attached.
        /// </summary>
        protected virtual bool IsDisplayInSurveyFeet()
        {
            if (m_pProject == null)
                return false;
            else
            return ((m_pProject.NumericPresentationManager["coordinate"].DisplayUnit.LabelKey.Equals(Unit.USSurveyFoot.LabelKey)));
        }

        /// <summary>
        /// Switches the "coordinate" display unit to US survey feet; with no project attached it
        /// does nothing.
        /// </summary>
        protected virtual void SetDisplayUnitToSurveyFeet()
        {
            if (m_pProject == null)
                return;
            else
            m_pProject.NumericPresentationManager["coordinate"].DisplayUnit = Unit.USSurveyFoot;
        }

        #region Protected Properties

        /// <summary>
        /// Null when no project is attached or the project is not a graphical domain project.
        /// </summary>
        protected Syrofen.Drawing.Domain.GraphicalDomainProjectBase GraphicalDomainProject
        {
            get
            {
                return m_pProject as Syrofen.Drawing.Domain.GraphicalDomainProjectBase;
            }
        }

        /// <summary>
        /// Null when the data set does not implement the bulk-operations interface; ImportIdf and
        /// ImportLibrary call it without a check.
        /// </summary>
        protected Syrofen.Domain.IDomainDataSetBulkOperations BulkOperations
        {
            get
            {
                return m_pDataSet as Syrofen.Domain.IDomainDataSetBulkOperations;
            }
        }

        protected InRoadsStatusManager Status
        {
            get { return m_pStatusManager; }
            set { m_pStatusManager = value; }
        }

        /// <summary>
        /// Public access point that creates the import project from the data set on first use, so
        /// it never returns null.
        /// </summary>
        public InRoadsImportProject ProjectData
        {
            get
            {
                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);
                return m_pProjectData;
            }
        }

        /// <summary>
        /// Built once; later changes to the project's units do not rebuild it, so first access must
        /// come after the units are set.
        /// </summary>
        protected InRoadsNodeProcessor NodeProcessor
        {
            get
            {
                if (m_pNodeProcessor == null)
                {
                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    m_pNodeProcessor = new InRoadsNodeProcessor(m_pDataSet, m_pProjectData.Units);
                }
                return m_pNodeProcessor;
            }
        }

        protected InRoadsPipeProcessor LinkProcessor
        {
            get
            {
                if (m_pLinkProcessor == null)
                {

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    m_pLinkProcessor = new InRoadsPipeProcessor(m_pDataSet, m_pProjectData.Units);
                }
                return m_pLinkProcessor;
            }
        }

        protected InRoadsAreaProcessor AreaProcessor
        {
            get
            {
                if (m_pAreaProcessor == null)
                {

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    m_pAreaProcessor = new InRoadsAreaProcessor(m_pDataSet, m_pProjectData.Units);
                }
                return m_pAreaProcessor;
            }
        }

        /// <summary>
        /// Built once around the import project and used by PopulateDataLayer to read the DAT file.
        /// </summary>
        protected InRoadsLibraryImporter LibraryImporter
        {
            get
            {
                if (m_pLibraryImporter == null)
                {

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);


                    m_pLibraryImporter = new InRoadsLibraryImporter(m_pProjectData);
                }
                return m_pLibraryImporter;
            }
        }

        /// <summary>
        /// Gives derived classes direct access to the current project data; setting it changes
        /// which files the next populate reads.
        /// </summary>
        protected Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData InRoadsProject
        {
            get { return m_pPrjData; }
            set { m_pPrjData = value; }
        }

        /// <summary>
        /// Setting this replaces the importer that GetIDFImporter would otherwise create lazily.
        /// </summary>
        protected InRoadsIDFImporter IDFImporter
        {
            get { return m_pIDFImporter; }
            set { m_pIDFImporter = value; }
        }

        protected Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                return m_pDataSet;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Opens the SDB database, adds standing warnings, reads the units and the optional DAT and
        /// IDF files, reads every element table in dependency order and resolves downstream nodes.
        /// The database is closed even when a step throws.
        /// </summary>
        protected virtual void PopulateDataLayer()
        {
            Syrofen.Domain.DaoInterop.DaoDatabase db = new Syrofen.Domain.DaoInterop.DaoDatabase();

            try
            {
                Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData prjData;
                prjData = m_pPrjData;
                db.OpenDatabase(prjData.SDBFileName, true);

                #region Add notifications

                // These two warnings are added on every run, before any table is read.
                ProjectData.AddNotification(
                    (int)Syrofen.Support.Support.NotificationCategory.Conduit,
                    -1, 
                    NotificationLevel.Warning, 
                    "AssumingMannings",
                    "InRoads");

                ProjectData.AddNotification(
                    -1,
                    -1, 
                    NotificationLevel.Warning,
                    "InRoadsDesignDepthToHeightRatios",
                    "InRoads");

                #endregion

                // Units are read first because the IDF read below passes ProjectData.IsMetric, and
                // processors capture the units on first use.
                ImportProjectData(db);

                #region Import DAT file

                // A DAT read that reports failure adds a warning instead of stopping the import.
                if (m_pPrjData.HasDATFile())
                {
                    string[] strArray = new string[0];
                    m_pStatusManager.AddTask(Syrofen.Support.Support.TextManager.Current["ReadingStructuresFile", strArray]);
                    m_pStatusManager.IncrementTaskStep();
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData prjData2;
                    prjData2 = m_pPrjData;
                    if (!this.LibraryImporter.PopulateDataLayer(prjData2.DATFileName))
                    {
                        ProjectData.AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsInvalidDATData", "InRoads");
                    }
                    m_pStatusManager.EndTask();
                }

                #endregion

                #region Import IDF file

                if (m_pPrjData.HasIDFFile())
                {
                    string[] strArray = new string[0];
                    m_pStatusManager.AddTask(Syrofen.Support.Support.TextManager.Current["ReadingRainfallData", strArray]);
                    m_pStatusManager.IncrementTaskStep();
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData prjData3;
                    prjData3 = m_pPrjData;
                    // A result of -1 from ReadFile is treated as invalid IDF data and turned into
                    // a warning; the rest of the import continues.
                    if (GetIDFImporter().ReadFile(prjData3.IDFFileName, ProjectData.IsMetric) == -1)
                    {
                        ProjectData.AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsInvalidIDFData", "InRoads");
                    }
                    m_pStatusManager.EndTask();
                }

                #endregion

                #region Add notification for slope if not having .xin
                // Without an XIN file a slope warning is added in the conduit category.
                if (!m_pPrjData.HasXINFile())
                {
                    ProjectData.AddNotification((int)Syrofen.Support.Support.NotificationCategory.Conduit, -1, NotificationLevel.Warning, "InRoadsSlopeWarning", "InRoads");
                }
                #endregion


                // The order matters: nodes (inlets, manholes) must exist before links are read,
                // because each link looks up its upstream node as it is added. Pumps must follow
                // manholes, since they move manholes into PumpMap.
                PopulateAreas(db);
                PopulateInlets(db);             
                PopulateManholes(db);
                PopulatePumps(db);
                PopulateChannels(db);
                PopulatePipes(db);
                PopulateCulverts(db);
                PopulateUtilities(db);


                #region Find bounding nodes

                // Downstream ends are resolved only after all links and nodes are read, for every
                // pipe, channel and culvert. Existing nodes are found by label, and missing ones
                // become transitions.
                System.Collections.IDictionaryEnumerator iter = ProjectData.LinkMap.GetEnumerator();
                while (iter.MoveNext())
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsPipe pipe = iter.Value as Syrofen.StormSewer.Support.InRoads.Data.InRoadsPipe;

                    pipe.DownstreamElement = GetBoundingNode(pipe, pipe.DownstreamID, false);
                }
                System.Collections.IDictionaryEnumerator iChanEnum = ProjectData.ChannelMap.GetEnumerator();
                while (iChanEnum.MoveNext())
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel Channel = iChanEnum.Value as Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel;

                    Channel.DownstreamElement = GetBoundingNode(Channel, Channel.DownstreamID, false);
                }
                System.Collections.IDictionaryEnumerator iCulEnum = ProjectData.CulvertMap.GetEnumerator();
                while (iCulEnum.MoveNext())
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert Culvert = iCulEnum.Value as Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert;

                    Culvert.DownstreamElement = GetBoundingNode(Culvert, Culvert.DownstreamID, false);
                }

                #endregion
            }
            finally
            {
                // The database closes in the finally block so that a failing table read does not
                // leave it open.
                db.Close();
            }
        }

        /// <summary>
        /// Returns the existing node with the given label. If none exists, it gets a transition
        /// from the project data and attaches the link to it: as the outgoing link at the link's
        /// begin point for an upstream end, or as the incoming link at its end point otherwise. The
        /// transition's invert is copied from the matching end of the link.
        /// </summary>
        protected Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement GetBoundingNode(Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink pLink, string nodeLabel, bool isUpstream)
        {
            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            // Check if node exists already
            if (m_pProjectData.NodeExists(nodeLabel))
            {
                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                return m_pProjectData.GetNodeForLabel(nodeLabel);
            }
            else
            {
                // Create a transition element to mark the beginning or the end of the pipe
                Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition t;
                // Upstream transitions come from two lookups: Y-junction ends by link name only,
                // others by label, link name and the upstream flag.
                if (isUpstream)
                {
                    // If the pipe begins with a Y junction, the transition is looked up by pipe name only
                    if (nodeLabel.Equals(YJUNCT))
                    {
                        t = ProjectData.GetTransitionForPipe(pLink.Name);
                    }
                    else
                    {
                        t = ProjectData.GetTransitionForPipe(nodeLabel, pLink.Name, true);
                    }
                    // The round-trip warning is tied to the first link that needs an upstream
                    // transition and is added only once per importer instance.
                    if (true != _warningIssued)
                    {
                        ProjectData.AddNotification(
                            (int)Syrofen.Support.Support.NotificationCategory.Conduit,
                            pLink.HMId, 
                            NotificationLevel.Warning, 
                            "InRoadsRoundtripWarning",
                            "InRoads");
                        _warningIssued = true;
                    }
                }
                else
                {
                    t = ProjectData.GetTransitionForPipe(nodeLabel, pLink.Name, false);
                }

                // The transition inherits the link's alternative ID whichever end it marks.
                t.UDXAlternativeID = pLink.UDXAlternativeID;

                // For an upstream end the transition sits at XBegin/YBegin and its outlet invert
                // equals the link's inlet invert; for a downstream end it sits at XEnd/YEnd and
                // its inlet invert equals the link's outlet invert.
                if (isUpstream)
                {
                    t.OutgoingConduits.Add(pLink);
                    t.DownstreamLink = pLink;
                    t.X = pLink.XBegin;
                    t.Y = pLink.YBegin;
                    t.InvertOut = pLink.InvertIn;
                }
                else
                {
                    t.IncomingConduits.Add(pLink);
                    t.UpstreamLink = pLink;
                    t.X = pLink.XEnd;
                    t.Y = pLink.YEnd;
                    t.InvertIn = pLink.InvertOut;
                }

                return t;
            }
        }

        /// <summary>
        /// Reads every row of the Areas table into an InRoadsArea, builds its UDX data and adds it
        /// to AreaMap under its name.
        /// </summary>
        protected virtual void PopulateAreas(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            string[] strArray = new string[0];
            m_pStatusManager.AddTask(Syrofen.Support.Support.TextManager.Current["ReadingAreas", strArray], 1);
            m_pStatusManager.IncrementTaskStep();
            DaoRecordset pRs = db.OpenTable("Areas");
            Syrofen.Support.Support.Hashset setOfFieldNames = BuildFieldSet(pRs);
            // The do-while is guarded by this EOF check, so an empty table adds nothing and goes
            // straight to Close.
            if (!pRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsArea pArea;
                    pArea = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsArea();
                    pArea.SetCurrentRecordset(pRs, setOfFieldNames);
                    pArea.Initialize();

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    pArea.BuildUDXData(m_pProjectData, "Areas", 6);

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    m_pProjectData.AreaMap.Add(pArea.Name, pArea);

                    pRs.MoveNext();

                } while (!pRs.EOF);
            }
            pRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Inlets table into InletMap and then applies rows from InletDesign to the
        /// inlets they name.
        /// </summary>
        protected virtual void PopulateInlets(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            Syrofen.Domain.DaoInterop.DaoRecordset pRs;
            string[] strArray = new string[0];
            
            m_pStatusManager.AddTask(Syrofen.Support.Support.TextManager.Current["ReadingInlets", strArray], 1);
            m_pStatusManager.IncrementTaskStep();

            pRs = db.OpenTable("Inlets");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pRs);

            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet> inlets;
            inlets = m_pProjectData.InletMap;

            if (!pRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet pInlet;
                    pInlet = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet();
                    pInlet.SetCurrentRecordset(pRs, setOfFieldNames);
                    pInlet.Initialize((int)Syrofen.Support.Support.NotificationCategory.Inlet);

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    pInlet.BuildUDXData(m_pProjectData, "Inlets", (int)Syrofen.Support.Support.NotificationCategory.Inlet);

                    // When two rows share a name, the first inlet is kept and later ones are
                    // dropped without a notification.
                    if (!inlets.ContainsKey(pInlet.Name))
                    {
                        inlets.Add(pInlet.Name, pInlet);
                    }

                    pRs.MoveNext();


                } while (!pRs.EOF);
            }
            pRs.Close();

            Syrofen.Domain.DaoInterop.DaoRecordset pDesignRs;
            pDesignRs = db.OpenTable("InletDesign");

            Syrofen.Support.Support.Hashset setOfDesignFieldNames;
            setOfDesignFieldNames = BuildFieldSet(pDesignRs);


            // Design rows whose ID matches no inlet are skipped. A matching inlet is pointed at
            // the design recordset and its field set before PopulateDesignData, so it reads the
            // design columns rather than the Inlets columns.
            if (!pDesignRs.EOF)
            {
                do
                {
                    string id = pDesignRs.GetFieldValue("ID") as string;

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    if (m_pProjectData.InletMap.Contains(id))
                    {
                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode node;
                        node = m_pProjectData.InletMap[id] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode;

                        node.SetCurrentRecordset(pDesignRs, setOfDesignFieldNames);
                        node.PopulateDesignData();
                    }

                    pDesignRs.MoveNext();

                } while (!pDesignRs.EOF);
            }
            pDesignRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Manholes table into ManholeMap, then applies ManholeDesign rows to matching
        /// manholes the same way inlets get their design data.
        /// </summary>
        protected virtual void PopulateManholes(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            string description;
            string[] strArray = new string[0];
            description = Syrofen.Support.Support.TextManager.Current["ReadingManholes", strArray];
            m_pStatusManager.AddTask(description, 1);
            m_pStatusManager.IncrementTaskStep();
            DaoRecordset pStructsRs;
            pStructsRs = db.OpenTable("Manholes");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pStructsRs);
            if (!pStructsRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole pManhole;
                    pManhole = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole();
                    pManhole.SetCurrentRecordset(pStructsRs, setOfFieldNames);
                    pManhole.Initialize((int)Syrofen.Support.Support.NotificationCategory.Node);

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    pManhole.BuildUDXData(m_pProjectData, "Manholes", (int)Syrofen.Support.Support.NotificationCategory.Node);

                    
                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    // Unlike inlets, no duplicate-name check is made before Add.
                    m_pProjectData.ManholeMap.Add(pManhole.Name, pManhole);

                    pStructsRs.MoveNext();

                } while (!pStructsRs.EOF);
            }
            pStructsRs.Close();

            Syrofen.Domain.DaoInterop.DaoRecordset pDesignRs;
            pDesignRs = db.OpenTable("ManholeDesign");
            Syrofen.Support.Support.Hashset setOfDesignFieldNames;
            setOfDesignFieldNames = BuildFieldSet(pDesignRs);
            if (!pDesignRs.EOF)
            {
                do
                {
                    string id = pDesignRs.GetFieldValue("ID") as string;



                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    // Design rows for IDs not in ManholeMap are ignored; this includes any manhole
                    // already moved to PumpMap, which cannot happen here because pumps are read
                    // afterwards.
                    if (m_pProjectData.ManholeMap.Contains(id))
                    {

                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode node;
                        node = m_pProjectData.ManholeMap[id] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode;
                        node.SetCurrentRecordset(pDesignRs, setOfDesignFieldNames);
                        node.PopulateDesignData();
                    }

                    pDesignRs.MoveNext();

                } while (!pDesignRs.EOF);
            }
            pDesignRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Pumps table and attaches each pump to the manhole named by its ManholeID.
        /// </summary>
        protected virtual void PopulatePumps(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            String description;
            string[] strArray = new string[0];
            description = Syrofen.Support.Support.TextManager.Current["ReadingPumps", strArray];
            m_pStatusManager.AddTask(description, 1);
            m_pStatusManager.IncrementTaskStep();
            DaoRecordset pStructsRs;
            pStructsRs = db.OpenTable("Pumps");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pStructsRs);
            if (!pStructsRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsPump pPump;
                    pPump = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsPump();
                    pPump.SetCurrentRecordset(pStructsRs, setOfFieldNames);
                    pPump.Initialize(68);

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);


                    pPump.BuildUDXData(m_pProjectData, "Pumps", 68);

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    // Pumps whose manhole is not found are read but not stored anywhere.
                    if (m_pProjectData.ManholeMap[pPump.ManholeID] != null)
                    {
                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole extMH = null;
                        extMH = m_pProjectData.ManholeMap[pPump.ManholeID] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole;
                        extMH.ReferencePump = pPump;

                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        // The manhole leaves ManholeMap and is stored in PumpMap under the same
                        // key, carrying its pump. For example, a pump with ManholeID "MH3" moves
                        // manhole "MH3" from ManholeMap to PumpMap["MH3"], with ReferencePump set
                        // to that pump.
                        m_pProjectData.ManholeMap.Remove(pPump.ManholeID);

                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        m_pProjectData.PumpMap.Add(pPump.ManholeID, extMH);
                    }


                    pStructsRs.MoveNext();
                } while (!pStructsRs.EOF);
            }
            pStructsRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Channels table; each valid channel goes into ChannelMap and gets a headwall,
        /// an outfall or an upstream bounding node, plus any injected flow passed to its inlet.
        /// </summary>
        protected virtual void PopulateChannels(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            string description;
            string[] strArray = new string[0];
            description = Syrofen.Support.Support.TextManager.Current["ReadingChannels", strArray];
            m_pStatusManager.AddTask(description, 1);
            m_pStatusManager.IncrementTaskStep();
            DaoRecordset pStructsRs;
            pStructsRs = db.OpenTable("Channels");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pStructsRs);
            if (!pStructsRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel pChannel;
                    pChannel = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel();
                    pChannel.SetCurrentRecordset(pStructsRs, setOfFieldNames);
                    // A row that fails Initialize stops the loop, so that row and all rows after
                    // it are skipped; the recordset is still closed and the task ended.
                    if (!pChannel.Initialize())
                        break;

                    // Channels with a "Not Set" end are skipped after ValidateLink adds a warning.
                    if (ValidateLink(pChannel))
                    {
                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        pChannel.BuildUDXData(m_pProjectData, "Channels", (int)Syrofen.Support.Support.NotificationCategory.Conduit);

                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        m_pProjectData.ChannelMap.Add(pChannel.Name, pChannel);

                        // Add a headwall if needed
                        CheckAndAddHeadwall(pChannel);

                        // Add an outfall if needed
                        CheckAndAddOutfall(pChannel);

                        // Add an upstream transition element with smaller diameter
                        if (!pChannel.HasFreeEnt)
                        {
                            // A link with a free entrance already got its headwall as
                            // UpstreamElement in CheckAndAddHeadwall, so a bounding node is looked
                            // up only for the others.
                            pChannel.UpstreamElement = GetBoundingNode(pChannel, pChannel.UpstreamID, true);
                        }

                        // This runs after UpstreamElement is assigned, so flow reaches the inlet
                        // found by either path.
                        CheckAndAddInjFlow(pChannel);
                    }

                    pStructsRs.MoveNext();
                } while (!pStructsRs.EOF);
            }
            pStructsRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Pipes table into LinkMap with the same per-row steps as channels, but skips a
        /// pipe whose name is already in LinkMap, keeping the first one.
        /// </summary>
        protected virtual void PopulatePipes(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            string description;
            string[] strArray = new string[0];
            description = Syrofen.Support.Support.TextManager.Current["ReadingPipes", strArray];
            m_pStatusManager.AddTask(description, 1);
            m_pStatusManager.IncrementTaskStep();
            Syrofen.Domain.DaoInterop.DaoRecordset pStructsRs;
            pStructsRs = db.OpenTable("Pipes");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pStructsRs);
            if (!pStructsRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsPipe pPipe;
                    pPipe = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsPipe();
                    pPipe.SetCurrentRecordset(pStructsRs, setOfFieldNames);
                    if (!pPipe.Initialize())
                        break;

                    if (ValidateLink(pPipe))
                    {
                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        // Duplicate pipes are dropped before BuildUDXData and before any headwall,
                        // outfall or transition is created for them.
                        if (!m_pProjectData.LinkMap.Contains(pPipe.Name))
                        {
                            if (m_pProjectData == null)
                                m_pProjectData = new InRoadsImportProject(m_pDataSet);

                            pPipe.BuildUDXData(m_pProjectData, "Pipes", (int)Syrofen.Support.Support.NotificationCategory.Conduit);

                            if (m_pProjectData == null)
                                m_pProjectData = new InRoadsImportProject(m_pDataSet);

                            m_pProjectData.LinkMap.Add(pPipe.Name, pPipe);

                            // Add a headwall if needed
                            CheckAndAddHeadwall(pPipe);

                            // Add an outfall if needed
                            CheckAndAddOutfall(pPipe);

                            // Add an upstream transition element with smaller diameter
                            if (!pPipe.HasFreeEnt)
                            {
                                pPipe.UpstreamElement = GetBoundingNode(pPipe, pPipe.UpstreamID, true);
                            }

                            CheckAndAddInjFlow(pPipe);
                        }
                    }

                    pStructsRs.MoveNext();
                } while (!pStructsRs.EOF);
            }
            pStructsRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Culverts table into CulvertMap with the same steps as channels, except that no
        /// injected flow is passed to an upstream inlet.
        /// </summary>
        protected virtual void PopulateCulverts(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            string description;
            string[] strArray = new string[0];
            description = Syrofen.Support.Support.TextManager.Current["ReadingCulverts", strArray];
            m_pStatusManager.AddTask(description, 1);
            m_pStatusManager.IncrementTaskStep();
            Syrofen.Domain.DaoInterop.DaoRecordset pStructsRs;
            pStructsRs = db.OpenTable("Culverts");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pStructsRs);
            if (!pStructsRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert pCulvert;
                    pCulvert = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert();
                    pCulvert.SetCurrentRecordset(pStructsRs, setOfFieldNames);
                    if (!pCulvert.Initialize())
                        break;

                    if (ValidateLink(pCulvert))
                    {
                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        pCulvert.BuildUDXData(m_pProjectData, "Culverts", (int)Syrofen.Support.Support.NotificationCategory.Conduit);

                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        m_pProjectData.CulvertMap.Add(pCulvert.Name, pCulvert);

                        // Add a headwall if needed
                        CheckAndAddHeadwall(pCulvert);

                        // Add an outfall if needed
                        CheckAndAddOutfall(pCulvert);

                        // Add an upstream transition element with smaller diameter
                        if (!pCulvert.HasFreeEnt)
                        {
                            pCulvert.UpstreamElement = GetBoundingNode(pCulvert, pCulvert.UpstreamID, true);
                        }
                    }

                    pStructsRs.MoveNext();
                } while (!pStructsRs.EOF);
            }
            pStructsRs.Close();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Reads the Utilities table into UtilityMap, keeping the first of any duplicate names, and
        /// then builds end nodes for all utilities at once.
        /// </summary>
        protected virtual void PopulateUtilities(Syrofen.Domain.DaoInterop.DaoDatabase db)
        {
            string description;
            string[] strArray = new string[0];
            description = Syrofen.Support.Support.TextManager.Current["ReadingUtilities", strArray];
            m_pStatusManager.AddTask(description, 1);
            m_pStatusManager.IncrementTaskStep();
            DaoRecordset pRs = db.OpenTable("Utilities");
            Syrofen.Support.Support.Hashset setOfFieldNames;
            setOfFieldNames = BuildFieldSet(pRs);
            if (!pRs.EOF)
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities pUtility;
                    pUtility = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities();
                    pUtility.SetCurrentRecordset(pRs, setOfFieldNames);
                    // As with links, a failed Initialize ends the table read at that row.
                    if (!pUtility.Initialize())
                        break;

                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    if (!m_pProjectData.UtilityMap.Contains(pUtility.Name))
                    {
                        if (m_pProjectData == null)
                            m_pProjectData = new InRoadsImportProject(m_pDataSet);

                        m_pProjectData.UtilityMap.Add(pUtility.Name, pUtility);
                    }

                    pRs.MoveNext();
                } while (!pRs.EOF);
            }
            pRs.Close();

            // End nodes are built only after the whole table is read, so that nodes shared between
            // utilities can be merged across all of them.
            BuildUtilityNodeMap();

            m_pStatusManager.EndTask();
        }

        /// <summary>
        /// Visits every utility in map order and gives each one two label numbers: the first gets 1
        /// and 2, the second 3 and 4, and so on, so labels never collide between utilities.
        /// </summary>
        protected virtual void BuildUtilityNodeMap()
        {
            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            IDictionaryEnumerator enumerator = m_pProjectData.UtilityMap.GetEnumerator();
            int count = 1;
            if (enumerator.MoveNext())
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities utilityPipe = enumerator.Value as Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities;
                    AddUtilityNode(utilityPipe, count);
                    // Advances by two because AddUtilityNode uses count and count+1.
                    count = count + 2;
                }
                while (enumerator.MoveNext());
        }

        /// <summary>
        /// Creates nodes at the first and last 3D points of a utility and makes them its upstream
        /// and downstream elements. A new node is reused from UtilityNodeMap when one lies close
        /// enough. The utility needs at least one point; with exactly one, both nodes are built at
        /// that point.
        /// </summary>
        protected virtual void AddUtilityNode(Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities pLink, int count)
        {
            int i;
            int number = pLink.Points3d.Length;
            Syrofen.Support.Support.GeometryPoint3D[] p1 = new Syrofen.Support.Support.GeometryPoint3D[number];
            Syrofen.Support.Support.GeometryPoint3D[] points = new Syrofen.Support.Support.GeometryPoint3D[2];
            string label;
            Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode label1;
            double diameter;

            for (int j = 0; j < pLink.Points3d.Length; ++j)
                p1[j] = new Syrofen.Support.Support.GeometryPoint3D(pLink.Points3d[j].x, pLink.Points3d[j].y, pLink.Points3d[j].z);

            // Only the end points matter; interior points are copied but unused here.
            points[0] = p1[0];
            points[1] = p1[number - 1];

            for (i = 0; i < 2; i++)
            {
                label1 = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode();
                int t = i + count;
                // A utility named "U7" processed with count 3 gets nodes labelled "U7-3" (start)
                // and "U7-4" (end).
                label = pLink.Name + "-" + t.ToString();
                // The node size is YDimension, falling back to XDimension only when YDimension is
                // zero.
                if (pLink.YDimension == 0) diameter = pLink.XDimension;
                else diameter = pLink.YDimension;
                label1.Initialize(label, 3006, points[i], pLink.ElevationPoint, diameter, this.ProjectData.IsMetric);

                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                // The first node ever is added without a proximity check, and Module1.aba is not
                // incremented for it. Later nodes are added, incrementing Module1.aba, only when
                // UtilityNodeExist finds no nearby node.
                if (m_pProjectData.UtilityNodeMap.Count == 0)
                {
                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    m_pProjectData.UtilityNodeMap.Add(label1.Name, label1);
                }
                else if (!UtilityNodeExist(ref label1))
                {
                    if (m_pProjectData == null)
                        m_pProjectData = new InRoadsImportProject(m_pDataSet);

                    m_pProjectData.UtilityNodeMap.Add(label1.Name, label1);
                    Module1.aba++;
                }

                // When UtilityNodeExist matched, label1 now refers to the existing node, so the
                // utility is joined to it rather than to the new, discarded one.
                if (i == 0) pLink.UpstreamElement = label1;
                else if (i == 1) pLink.DownstreamElement = label1;
            }
        }

        /// <summary>
        /// Scans every stored utility node for one within the tolerance of pNode in X, Y and
        /// elevation. On a match it replaces pNode with that node through the ref parameter and
        /// returns true; otherwise pNode is left alone and false is returned.
        /// </summary>
        protected virtual bool UtilityNodeExist(ref Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode pNode)
        {
            if (m_pProjectData == null)
                m_pProjectData = new InRoadsImportProject(m_pDataSet);

            IDictionaryEnumerator iterator = m_pProjectData.UtilityNodeMap.GetEnumerator();

            if (iterator.MoveNext())
            {
                do
                {
                    Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode pNodeAlready;

                    pNodeAlready = iterator.Value as Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode;

                    double distance = Math.Sqrt(Math.Pow(pNodeAlready.X - pNode.X, 2) + Math.Pow(pNodeAlready.Y - pNode.Y, 2) + Math.Pow(pNodeAlready.Elevation - pNode.Elevation, 2));
                    // Squaring the distance gives the squared 3D gap, compared against 0.01, which
                    // equals a gap of at most 0.1 in coordinate units. For example, nodes at
                    // (0,0,0) and (0.06,0.08,0) are 0.1 apart, their squared gap is 0.01, and they
                    // match.
                    if (distance * distance <= 0.01)
                    {
                        // The first match in enumeration order wins, even if a closer node comes
                        // later.
                        pNode = pNodeAlready;
                        return true;
                    }

                } while (iterator.MoveNext());
            }

            return false;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Collects the recordset's column names so element classes, given this set through
        /// SetCurrentRecordset, can tell which fields a table actually has.
        /// </summary>
        protected Syrofen.Support.Support.Hashset BuildFieldSet(Syrofen.Domain.DaoInterop.DaoRecordset recordset)
        {
            Syrofen.Support.Support.Hashset fieldNameList = new Syrofen.Support.Support.Hashset();
            for (int i = 0; i < recordset.FieldCount; i++)
            {
                fieldNameList.Add(recordset.get_Fields((short)i).Name);
            }
            return fieldNameList;
        }

        /// <summary>
        /// A link is valid only when neither end ID is the literal "Not Set"; otherwise a conduit
        /// warning naming the link is added and false is returned, and callers then skip the link.
        /// </summary>
        protected bool ValidateLink(Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink link)
        {
            if (!("Not Set".Equals(link.UpstreamID)) && !("Not Set".Equals(link.DownstreamID)))
            {
                return true;
            }
            else
            {
                // The link name is the single format argument of the InRoadsInvalidBoundingNode
                // message.
                object[] strArray = new object[1] { link.Name };

                if (m_pProjectData == null)
                    m_pProjectData = new InRoadsImportProject(m_pDataSet);

                m_pProjectData.AddNotification(
                    (int)Syrofen.Support.Support.NotificationCategory.Conduit,
                    -1,
                    NotificationLevel.Warning, 
                    "InRoadsInvalidBoundingNode", 
                    "InRoads", 
                    strArray);

                return false;
            }
        }

        #endregion
    }
}
