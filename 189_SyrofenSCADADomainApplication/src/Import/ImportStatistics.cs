/*
 * Records the outcome of import actions by filing each one in one of eight category lists. A
 * shared master dictionary rejects a second registration of the same action and supplies the total
 * processed count. The internal Add methods fill the lists, and each can write a localized
 * event-log entry when logging was turned on at construction. Query methods then work from the
 * Imported list: they return the distinct target element IDs used for a selection set, those IDs
 * grouped by element type, or the first imported action for each element. Elapsed time,
 * selection-set details and the bad-quality flag are set by the importer during and after the run.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
    {
    public class ImportStatistics
        {
        /// <summary>
        /// These lists and the master dictionary stay null until their property is first read, so
        /// code inside the class goes through the properties rather than the fields.
        /// </summary>
        private IList<ImportActionBase> m_imported;
        private IList<ImportActionBase> m_invalidData;
        private IList<ImportActionBase> m_badQualityData;
        private IList<ImportActionBase> m_invalidSignal;
        private IList<ImportActionBase> m_invalidContext;
        private IList<ImportActionBase> m_inactiveElement;
        private IList<ImportActionBase> m_invalidTargetElement;
        private IList<ImportActionBase> m_inactiveTargetElement;

        /// <summary>
        /// Maps each registered action to its registration position (0, 1, 2, ...). Its keys are
        /// the duplicate guard shared by all eight Add methods, and its Count is TotalProcessed.
        /// </summary>
        private IDictionary<ImportActionBase, int> m_masterList;

        /// <summary>
        /// Statistics built this way never write event-log entries.
        /// </summary>
        public ImportStatistics()
            : this(false)
            {
            }

        /// <summary>
        /// SCADAImporter.DoSCADAImport creates its statistics with logging on. It later overwrites
        /// ElapsedTime and, if a selection set is made, the two selection-set properties, so the
        /// zero and false values set here stand only until then.
        /// </summary>
        public ImportStatistics(bool loggingEnabled)
            {
            LoggingEnabled = loggingEnabled;
            ElapsedTime = new TimeSpan(0, 0, 0);
            SelectionSetCreated = false;
            SelectionSetId = 0;
            SkippedAtLeastOneSignalDueToBadQuality = false;
            }

        /// <summary>
        /// Returns the distinct target element IDs of the imported actions in first-seen order,
        /// using the dictionary only as a set of IDs already added. For example, actions targeting
        /// 12, 7, 12 yield [12, 7], and an empty Imported list yields an empty collection.
        /// SCADAImporter.CreateSelectionSet stores this collection as the new selection set's
        /// members.
        /// </summary>
        public HmIDCollection GetImportedTargetElementIDs()
            {
            IDictionary<int, int> elementIDHash = new Dictionary<int, int>();
            HmIDCollection elementIDs = new HmIDCollection();

            foreach (ImportActionBase importAction in Imported)
                {
                if (!elementIDHash.ContainsKey(importAction.TargetElementInfo.TargetElementID))
                    {
                    elementIDHash.Add(importAction.TargetElementInfo.TargetElementID, 0);
                    elementIDs.Add(importAction.TargetElementInfo.TargetElementID);
                    }
                }

            return elementIDs;
            }

        /// <summary>
        /// The result is keyed by target element type ID; each value holds the distinct element IDs
        /// of that type that received an imported action.
        /// </summary>
        public IDictionary<int, HmIDCollection> GetModifiedElements()
            {
            // I know, harmless Linq query type thing.  It just makes sure an action is only applied once
            // to any given element, so duplicates aren't reported...
            IDictionary<int, ImportActionBase> uniqueModifiedElements = new Dictionary<int, ImportActionBase>();
            // The first action met for an element wins, because Imported keeps registration order.
            foreach (ImportActionBase importAction in Imported)
                {
                if (!uniqueModifiedElements.ContainsKey(importAction.TargetElementInfo.TargetElementID))
                    {
                    uniqueModifiedElements.Add(importAction.TargetElementInfo.TargetElementID, importAction);
                    }
                }

            // The second pass buckets the distinct elements by type, creating a type's collection
            // the first time that type appears. For example, elements 3 and 5 of type 10 and
            // element 8 of type 20 give {10: [3, 5], 20: [8]}.
            IDictionary<int, HmIDCollection> modifiedElements = new Dictionary<int, HmIDCollection>();
            foreach (KeyValuePair<int, ImportActionBase> pair in uniqueModifiedElements)
                {
                ImportActionBase importAction = pair.Value;
                if (!modifiedElements.ContainsKey(importAction.TargetElementInfo.TargetElementTypeID))
                    {
                    modifiedElements.Add(importAction.TargetElementInfo.TargetElementTypeID,
                        new HmIDCollection());
                    }

                modifiedElements[importAction.TargetElementInfo.TargetElementTypeID].Add(importAction.TargetElementInfo.TargetElementID);
                }

            return modifiedElements;
            }

        /// <summary>
        /// When several imported actions target one element, only the earliest in Imported is kept,
        /// keyed by its target element ID.
        /// </summary>
        public IDictionary<int, ImportActionBase> GetModifiedElementActions()
            {
            // I know, harmless Linq query type thing.  It just makes sure an action is only applied once
            // to any given element, so duplicates actions aren't returned...
            IDictionary<int, ImportActionBase> uniqueModifiedElements = new Dictionary<int, ImportActionBase>();
            foreach (ImportActionBase importAction in Imported)
                {
                if (!uniqueModifiedElements.ContainsKey(importAction.TargetElementInfo.TargetElementID))
                    {
                    uniqueModifiedElements.Add(importAction.TargetElementInfo.TargetElementID, importAction);
                    }
                }

            // A new dictionary is built on each call, so changing it does not affect Imported.
            return uniqueModifiedElements;
            }

        internal void AddImported(ImportActionBase importAction)
            {
            // Registration in the master list comes first, so TotalProcessed counts every action
            // filed in any category. An action already registered in any category, not only this
            // one, makes the method throw.
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                Imported.Add(importAction);

                if (LoggingEnabled)
                    {
                    // Only the imported entry logs the target label, the imported value and its
                    // quality; the other categories log just the SCADA element label.
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_Imported", importAction.ScadaElementLabel,
                        importAction.TargetElementInfo.TargetElementLabel, importAction.ImportedValue.ToString(), ScadaSupportLibrary.SignalValueQualityToString(importAction.ImportedQuality)], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        /// <summary>
        /// Uses the same registration and duplicate rule as AddImported, but files the action under
        /// invalid data.
        /// </summary>
        internal void AddInvalidData(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                InvalidData.Add(importAction);

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_InvalidData", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        internal void AddBadQualityData(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                BadQualityData.Add(importAction);
                // Once any action is filed as bad quality, the flag stays true for the rest of the
                // object's life, regardless of the list's later contents.
                SkippedAtLeastOneSignalDueToBadQuality = true;

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_BadQualityData", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        internal void AddInvalidSignal(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                InvalidSignal.Add(importAction);

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_InvalidSignal", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        internal void AddInvalidContext(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                InvalidContext.Add(importAction);

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_InvalidContext", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        internal void AddInactiveElement(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                InactiveElement.Add(importAction);

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_InactiveElement", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        internal void AddInvalidTargetElement(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                InvalidTargetElement.Add(importAction);

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_InvalidTargetElement", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        internal void AddInactiveTargetElement(ImportActionBase importAction)
            {
            if (!MasterList.ContainsKey(importAction))
                {
                MasterList.Add(importAction, MasterList.Count);
                InactiveTargetElement.Add(importAction);

                if (LoggingEnabled)
                    {
                    EventLogger.Instance.LogEvent(TextManager.Current["scadaImportStatistic_InactiveTargetElement", importAction.ScadaElementLabel], false);
                    }
                }
            else
                {
                throw new System.Exception("importAction already added.");
                }
            }

        /// <summary>
        /// Only the four invalid categories count; bad-quality, inactive-element and
        /// inactive-target entries leave this false.
        /// </summary>
        public bool HasNonZeroInvalidCount
            {
            get
                {
                return InvalidContext.Count > 0 || InvalidData.Count > 0 || InvalidSignal.Count > 0 || InvalidTargetElement.Count > 0;
                }
            }

        /// <summary>
        /// Each list property creates its list on first read and then returns the same instance.
        /// Items added directly to that list skip the master dictionary, so they are not in
        /// TotalProcessed and not checked for duplicates.
        /// </summary>
        public IList<ImportActionBase> Imported
            {
            get
                {
                if (m_imported == null)
                    {
                    m_imported = new List<ImportActionBase>();
                    }

                return m_imported;
                }
            }

        public IList<ImportActionBase> InvalidData
            {
            get
                {
                if (m_invalidData == null)
                    {
                    m_invalidData = new List<ImportActionBase>();
                    }

                return m_invalidData;
                }
            }

        public IList<ImportActionBase> BadQualityData
            {
            get
                {
                if (m_badQualityData == null)
                    {
                    m_badQualityData = new List<ImportActionBase>();
                    }

                return m_badQualityData;
                }
            }

        public IList<ImportActionBase> InvalidSignal
            {
            get
                {
                if (m_invalidSignal == null)
                    {
                    m_invalidSignal = new List<ImportActionBase>();
                    }

                return m_invalidSignal;
                }
            }

        public IList<ImportActionBase> InvalidContext
            {
            get
                {
                if (m_invalidContext == null)
                    {
                    m_invalidContext = new List<ImportActionBase>();
                    }

                return m_invalidContext;
                }
            }

        public IList<ImportActionBase> InactiveElement
            {
            get
                {
                if (m_inactiveElement == null)
                    {
                    m_inactiveElement = new List<ImportActionBase>();
                    }

                return m_inactiveElement;
                }
            }

        public IList<ImportActionBase> InvalidTargetElement
            {
            get
                {
                if (m_invalidTargetElement == null)
                    {
                    m_invalidTargetElement = new List<ImportActionBase>();
                    }

                return m_invalidTargetElement;
                }
            }

        public IList<ImportActionBase> InactiveTargetElement
            {
            get
                {
                if (m_inactiveTargetElement == null)
                    {
                    m_inactiveTargetElement = new List<ImportActionBase>();
                    }

                return m_inactiveTargetElement;
                }
            }

        /// <summary>
        /// Counts actions in all eight categories, not just imported ones; for example, 5 imported,
        /// 2 invalid data and 1 inactive element give 8.
        /// </summary>
        public int TotalProcessed
            {
            get { return MasterList.Count; }
            }

        /// <summary>
        /// Set by SCADAImporter to the span between the times taken when its start and finish
        /// messages were issued.
        /// </summary>
        public TimeSpan ElapsedTime { get; internal set; }

        public bool SelectionSetCreated { get; internal set; }

        /// <summary>
        /// Zero until a selection set is created, then the ID of that set.
        /// </summary>
        public int SelectionSetId { get; internal set; }

        public bool SkippedAtLeastOneSignalDueToBadQuality { get; internal set; }

        private IDictionary<ImportActionBase, int> MasterList
            {
            get
                {
                if (m_masterList == null)
                    {
                    m_masterList = new Dictionary<ImportActionBase, int>();
                    }

                return m_masterList;
                }
            }

        /// <summary>
        /// Written only by the constructor, so logging cannot be switched on or off partway through
        /// an import.
        /// </summary>
        private bool LoggingEnabled { get; set; }
        }
    }
