/*
 * Runs the form that imports historical overrides from a SCADA source into the current project. A
 * lazily created import element does the work; it is built with a relative change tolerance shared
 * by every instance of the form. The form creates a SCADA importer from that element, previews
 * either all elements or one list row into a list view editor model, and then imports the elements
 * the list selects. After an import it raises element-modified events, builds localized statistics
 * text and drops the importer, so each import needs a fresh importer. The notifications it
 * collects can feed a notification detail form.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.Application.Import
{
    public class HistoricalOverridesImportFormModel : SyrofenFormModel
    {
        #region Constructors

        public HistoricalOverridesImportFormModel(string name, IApplicationModel applicationModel, IMessageHandler messageHandler) : base(name, applicationModel)
        {
            MessageHandler = messageHandler;
            // The list stays null until DoImport creates it, so UserNotifications and
            // NewUserNotificationDetailEditorFormModel fail if used before an import.
            m_userNotifications = null;
        }
        #endregion

        #region Protected Methods

        protected HistoricalOverridesElementManager NewOverridesManager()
        {
            return new HistoricalOverridesElementManager();
        }

        protected HistoricalOverridesImportEditorModel NewImportEditorModel()
        {
            // Reading HistoricalOverridesImportElement here forces the import element to be
            // created first.
            return new HistoricalOverridesImportEditorModel(SCADANumericPresentationManager, HistoricalOverridesImportElement);
        }

        /// <summary>
        /// Each call builds a new preview model bound to the same import element and list view
        /// editor model as this form.
        /// </summary>
        public HistoricalOverridePreviewUserControlModel NewHistoricalOverridePreviewUserControlModel()
        {
            return new HistoricalOverridePreviewUserControlModel(ApplicationModel, HistoricalOverridesImportElement, HistoricalOverridesListViewEditorModel, SCADANumericPresentationManager);
        }

        protected HistoricalOverridesImportElement NewImportElement()
        {
            // AssociatedProject is cast directly, so it must be an IDomainProject. The tolerance
            // comes from the static field, which carries the last value saved by Ok.
            return new HistoricalOverridesImportElement((IDomainProject)AssociatedProject, ApplicationDescription, RelativeChangeTolerance);
        }

        protected void AfterImport(HistoricalOverridesImportElement importElement, ImportStatistics importStatistics)
        {
            IDictionary<int, HmIDCollection> modifiedElementList = importStatistics.GetModifiedElements();
            // One modified notification goes out per dictionary key, with that key's IDs and an
            // empty second collection, against the current project.
            foreach (KeyValuePair<int, HmIDCollection> kvp in modifiedElementList)
            {
                // send an event notification
                DomainApplicationModel.DomainElementEventChannel.NotifyElementsModified(kvp.Key, kvp.Value, new HmIDCollection(), DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
            }
        }
        #endregion

        #region Public Properties
        public HistoricalOverridesImportEditorModel HistoricalOverridesImportEditorModel
        {
            get
            {
                // Created on first read and reused for the life of the form.
                if (m_historicalOverridesImportEditorModel == null)
                {
                    m_historicalOverridesImportEditorModel = NewImportEditorModel();
                }

                return m_historicalOverridesImportEditorModel;
            }
        }

        public HistoricalOverridesListViewEditorModel HistoricalOverridesListViewEditorModel
        {
            get
            {
                if (m_historicalOverridesListViewEditorModel == null)
                {
                    m_historicalOverridesListViewEditorModel = NewHistoricalOverridesListViewEditorModel();
                }

                return m_historicalOverridesListViewEditorModel;
            }
        }

        public HistoricalOverridesImportElement HistoricalOverridesImportElement
        {
            get { return ImportElement; }
        }

        /// <summary>
        /// Set by InitializeSCADAImporter and cleared after each DoImport, whether the import
        /// succeeds or throws.
        /// </summary>
        public HistoricalOverridesSCADAImporter Importer { get; set; }

        #endregion Public Properties

        #region private methods

        public override void Ok()
        {
            bool warning;
            // The statistics text and warning flag are not used on this path.
            DoImport(out warning);
            // Saving the tolerance in the static property makes it the starting value for import
            // elements built later by any instance of this form.
            RelativeChangeTolerance = ImportElement.RelativeChangeTolerance;
        }

        public string DoImport( out bool warning )
        {
            warning = false;

            // Each import gets a fresh list, so notifications from an earlier run are dropped.
            m_userNotifications = new List<IUserNotification>();

            // The importer must already exist, normally from a preview or from
            // InitializeSCADAImporter; without it the import throws before touching any data.
            if (Importer == null)
            {
                throw new Exception("Call InitializeSCADAImporter before calling DoImport()");
            }

            try
            {
                // The list view decides which SCADA elements are imported.
                HmIDCollection scadaElementIds = HistoricalOverridesListViewEditorModel.GetScadaElementsToImport();
                
                ImportStatistics importStatistics = ImportElement.DoImport( Importer, ApplicationModel, scadaElementIds );

                AfterImport( ImportElement, importStatistics );

                // Minutes come from TotalMinutes with the "0" format, which rounds, and seconds
                // from the Seconds component; for 125 seconds this gives "2" and "5".
                string elapsedTime = TextManager.Current[ "SCADAImportStatistics_ElapsedTime", 
                    importStatistics.ElapsedTime.TotalMinutes.ToString( "0" ), importStatistics.ElapsedTime.Seconds.ToString() ];
                string statsPart1 = TextManager.Current[ "SCADAImportStatistics_Part1",
                    importStatistics.TotalProcessed.ToString(),
                    importStatistics.Imported.Count.ToString(),
                    importStatistics.InvalidContext.Count.ToString(),
                    importStatistics.InvalidData.Count.ToString(),
                    importStatistics.BadQualityData.Count.ToString() ];
                string statsPart2 = TextManager.Current[ "SCADAImportStatistics_Part2",
                    importStatistics.InvalidSignal.Count.ToString(),
                    importStatistics.InactiveElement.Count.ToString(),
                    importStatistics.InvalidTargetElement.Count.ToString(),
                    importStatistics.InactiveTargetElement.Count.ToString(),
                    elapsedTime ];
                // The two localized parts are joined on separate lines.
                string ret = statsPart1 + Environment.NewLine + statsPart2;

                // True when the statistics report any nonzero invalid count.
                warning = importStatistics.HasNonZeroInvalidCount;

                return ret;
            }
            finally
            {
                // Runs on success and on failure, so a second DoImport without a new importer
                // throws.
                Importer = null;
            }
        }

        public void PreviewImport(int position)
        {
            // A new importer is made on every preview and is left in place, so a later Ok can
            // import with it.
            InitializeSCADAImporter();

            // Reached only when the import element returns no importer.
            if (Importer == null)
            {
                throw new Exception("Call InitializeSCADAImporter before calling PreviewImport()");
            }

            // The list row position is mapped to a SCADA element ID, and only that element is
            // previewed and its row updated.
            int scadaElementId = HistoricalOverridesListViewEditorModel.ScadaElementIdAt(position);
            HistoricalOverrideElementInfo scadaElementResults = ImportElement.PreviewImport(Importer, scadaElementId);

            HistoricalOverridesListViewEditorModel.UpdateOverrideElement(scadaElementResults);
        }

        public void PreviewImport()
        {
            InitializeSCADAImporter();

            if (Importer == null)
            {
                throw new Exception("Call InitializeSCADAImporter before calling PreviewImport()");
            }

            // Previews every element and adds the results to the list view.
            List<HistoricalOverrideElementInfo> scadaElementResults = ImportElement.PreviewImport(Importer);

            HistoricalOverridesListViewEditorModel.AddOverrideElements(scadaElementResults);
        }

        public void InitializeSCADAImporter()
        {
            Importer = ImportElement.NewInitializedSCADAImporter();
        }

        /// <summary>
        /// Scans the import element's override entries in order and returns the first with a
        /// matching SCADA element ID, or null when none matches.
        /// </summary>
        public HistoricalOverrideElementInfo GetHistoricalOverrideElement(int scadaElementId)
        {
            // find the override info object with the ScadaElementId
            foreach (HistoricalOverrideElementInfo element in ImportElement.OverrideElements)            
            {
                if (element.ScadaElementID == scadaElementId)
                {
                    return element;
                }
            }

            return null;
        }

        #endregion private methods

        #region public methods

        public IProcessInProgress ImportProgress
        {
            // Null before an importer is initialized, and null again after DoImport finishes.
            get { return Importer; }
        }

        public UserNotificationDetailEditorFormModel NewUserNotificationDetailEditorFormModel()
        {
            IUserNotificationManager userNotificationManagerSnapshot = CurrentProject.UserNotificationManager;
            // The project's notification manager is cleared and refilled with this form's
            // notifications, so its previous contents are replaced.
            userNotificationManagerSnapshot.Clear();
            userNotificationManagerSnapshot.AddRange(UserNotifications);

            StandardUserNotificationUserControlModel sunucm = new StandardUserNotificationUserControlModel(DomainApplicationModel, userNotificationManagerSnapshot, null);
            UserNotificationDetailEditorFormModel unfme = new UserNotificationDetailEditorFormModel(sunucm, userNotificationManagerSnapshot, null);
            // No zoom action is offered from the detail form.
            unfme.ZoomToDelegate = null;

            return unfme;
        }
        #endregion public methods

        #region public properties

        public IUserNotification[] UserNotifications
        {
            // ToArray returns a copy, so callers cannot change the internal list through it.
            get { return m_userNotifications.ToArray(); }
        }

        #endregion public properties

        #region Private methods

        public override string HelpId
        {
            get { return "81230"; }
        }

        private void AddUserNotification(int aintElementId, int aintElementType, string astrMessageKey, NotificationLevel notificationLevel)
        {
            // Adds to the list created by the current DoImport call; every entry carries the same
            // fixed string argument.
            m_userNotifications.Add(new StandardUserNotification(aintElementType, notificationLevel, astrMessageKey, "H.C.EnergyCost.EnergyCostEngine", aintElementId));
        }

        private HistoricalOverridesListViewEditorModel NewHistoricalOverridesListViewEditorModel()
        {
            return new HistoricalOverridesListViewEditorModel(NewOverridesManager(), SCADANumericPresentationManager);
        }

        #endregion Private methods

        #region private properties

        private List<HistoricalOverrideElementInfo> HistoricalOverrides { get; set; }

        private HistoricalOverrideElementInfo HistoricalOverrideElement { get; set; }

        /// <summary>
        /// Static, so the tolerance starts at 0.05 and then persists across form instances in the
        /// process.
        /// </summary>
        private static double m_relativeChangeTolerance = .05;

        private HistoricalOverridesImportElement m_importElement;
        private HistoricalOverridesImportEditorModel m_historicalOverridesImportEditorModel;
        private HistoricalOverridesListViewEditorModel m_historicalOverridesListViewEditorModel;
        private List<IUserNotification> m_userNotifications;

        private HistoricalOverridesImportElement ImportElement
        {
            get
            {
                if (m_importElement == null)
                {
                    m_importElement = NewImportElement();
                }
                return m_importElement;
            }
        }

        private NumericPresentationManager SCADANumericPresentationManager
        {
            get { return CurrentProject.NumericPresentationManager; }
        }

        private IMessageHandler MessageHandler { get; set; }

        private static double RelativeChangeTolerance
        {
            get { return m_relativeChangeTolerance; }
            set { m_relativeChangeTolerance = value; }
        }

        private IProject CurrentProject
        {
            // A direct cast: the application model must be a DomainApplicationModel, or an
            // InvalidCastException is thrown.
            get { return ((DomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject; }
        }

        private UndoManager UndoManager
        {
            get { return ((DomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject.UndoManager; }
        }
        #endregion private properties
    }
}
