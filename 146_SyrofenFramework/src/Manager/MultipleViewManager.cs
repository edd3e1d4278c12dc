/*
 * Stores a document's multiple-view settings. Two flags say whether a scenario or a symbology
 * definition applies to the current view only. For each platform type there is a list of views,
 * each holding a scenario ID and a symbology definition ID. Write puts the flags and the platform
 * count on the current XML element and adds one child per platform, with one child per view; Read
 * walks the same layout back. Callers can register their own per-platform data object through
 * SetMultipleViewDataInterfaceForPlatform, but Read fills only the built-in container and creates
 * one when a platform has no entry.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using System.Collections.Generic;

namespace Syrofen.Framework.Manager
{
    public class MultipleViewManager : IStorageElement, IStorageAtom, INamable
    {
        /// <summary>
        /// These constants are the Read defaults used when an attribute is absent.
        /// </summary>
        public const bool DEFAULT_APPLY_SCENARIO_TO_CURRENT_VIEW_ONLY = false;
        public const bool DEFAULT_APPLY_SYMBOLOGY_DEFINITION_TO_CURRENT_VIEW_ONLY = false;

        private bool m_applyScenarioToCurrentViewOnly;
        private bool m_applySymbologyDefinitionToCurrentViewOnly;
        /// <summary>
        /// Holds one entry per platform type. Write emits every entry, whether it is a built-in
        /// container or an object a caller registered.
        /// </summary>
        private Dictionary<PlatformType, IPlatformSpecificMultipleViewData> m_platformTypeToMultipleViewDataMap = new Dictionary<PlatformType, IPlatformSpecificMultipleViewData>();

        public MultipleViewManager()
        {
            
        }

        #region IStorageAtom Members

        public int Id
        {
            get { return (int)Syrofen.Framework.Application.SettingsFileId.MultipleViewManager; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 1; }
        }

        public string Name
        {
            get { return "MultipleViewManager"; }
        }

        public bool ApplyScenarioToCurrentViewOnly
        {
            get { return m_applyScenarioToCurrentViewOnly; }
            set { m_applyScenarioToCurrentViewOnly = value; }
        }

        public bool ApplySymbologyDefinitionToCurrentViewOnly
        {
            get { return m_applySymbologyDefinitionToCurrentViewOnly; }
            set { m_applySymbologyDefinitionToCurrentViewOnly = value; }
        }

        public void PostRead()
        {
            
        }

        /// <summary>
        /// Expects the stream to be on the node that carries the flag attributes. With no
        /// platforms, the stream is not advanced.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;

            m_applyScenarioToCurrentViewOnly = readStream.ReadBooleanAttribute("ApplyScenarioToCurrentViewOnly", DEFAULT_APPLY_SCENARIO_TO_CURRENT_VIEW_ONLY);
            m_applySymbologyDefinitionToCurrentViewOnly = readStream.ReadBooleanAttribute("ApplySymbologyDefinitionToCurrentViewOnly", DEFAULT_APPLY_SYMBOLOGY_DEFINITION_TO_CURRENT_VIEW_ONLY);

            int numberOfPlatformTypes = readStream.ReadIntAttribute("NumberOfPlatformTypes", 0);

            // Moves to the first platform node only when at least one platform is stored.
            if (numberOfPlatformTypes > 0)
            {
                readStream.NextContentNode();
            }

            for (int platformTypeIndex = 0; platformTypeIndex < numberOfPlatformTypes; platformTypeIndex++)
            {
                PlatformType platformType = (PlatformType)readStream.ReadIntAttribute("PlatformType", (int)Syrofen.Framework.Support.PlatformType.Unknown);

                int numberOfViews = readStream.ReadIntAttribute("NumberOfViews", 0);

                // Existing built-in data is cleared before loading, so the file's views replace it
                // rather than extend it. A caller-registered object is not filled, and its views
                // in the file are stepped over.
                IPlatformSpecificMultipleViewData platformSpecificMultipleViewData = GetOrCreateMultipleViewData(platformType);

                {
                    if (platformSpecificMultipleViewData is PlatformSpecificMultipleViewDataContainer)
                    {
                        ((PlatformSpecificMultipleViewDataContainer)platformSpecificMultipleViewData).ClearData();
                    }
                }

                if (numberOfViews > 0)
                {
                    readStream.NextContentNode();
                }

                for (int viewIndex = 0; viewIndex < numberOfViews; viewIndex++)
                {
                    // Views are appended in file order. Missing IDs default to -1.
                    int index = readStream.ReadIntAttribute("Index", viewIndex);

                    int scenarioId = readStream.ReadIntAttribute("ScenarioID", -1);
                    int symbologyDefinitionId = readStream.ReadIntAttribute("SymbologyDefinitionID", -1);

                    {
                        if (platformSpecificMultipleViewData is PlatformSpecificMultipleViewDataContainer)
                        {
                            ((PlatformSpecificMultipleViewDataContainer)platformSpecificMultipleViewData).AddViewData(scenarioId, symbologyDefinitionId);
                        }
                    }

                    readStream.NextContentNode();
                }

                // Advances past this platform's node before the next platform is read.
                readStream.NextContentNode();
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;

            // No start element is written here, so these attributes go on whatever element the
            // caller has open.
            writeStream.WriteAttribute("ApplyScenarioToCurrentViewOnly", m_applyScenarioToCurrentViewOnly);
            writeStream.WriteAttribute("ApplySymbologyDefinitionToCurrentViewOnly", m_applySymbologyDefinitionToCurrentViewOnly);
            writeStream.WriteAttribute("NumberOfPlatformTypes", PlatformTypeToMultipleViewDataMap.Count);
            
            foreach (KeyValuePair<PlatformType, IPlatformSpecificMultipleViewData> keyValuePair in PlatformTypeToMultipleViewDataMap)
            {
                writeStream.WriteStartElement("PlatformSpecificMultipleViewData");

                {
                    writeStream.WriteAttribute("PlatformType", (int)keyValuePair.Key);
                    
                    // Each view's IDs are fetched from the data object by index, from 0 up to
                    // GetViewCount minus 1.
                    int defaultViewCount = keyValuePair.Value.GetViewCount();

                    writeStream.WriteAttribute("NumberOfViews", defaultViewCount);

                    for (int viewIndex = 0; viewIndex < defaultViewCount; viewIndex++)
                    {
                        writeStream.WriteStartElement("ViewSpecificData");

                        {
                            int scenarioId;
                            int symbologyDefinitionId;

                            keyValuePair.Value.GetViewData(viewIndex, out scenarioId, out symbologyDefinitionId);

                            writeStream.WriteAttribute("Index", viewIndex);

                            writeStream.WriteAttribute("ScenarioID", scenarioId);
                            writeStream.WriteAttribute("SymbologyDefinitionID", symbologyDefinitionId);

                        }

                        writeStream.WriteEndElement();
                    }

                }

                writeStream.WriteEndElement();
            }
        }

        #endregion

        /// <summary>
        /// Replaces the data object for a platform and returns the object it replaced, or null if
        /// there was none. For example, registering B where A was stored returns A.
        /// </summary>
        public IPlatformSpecificMultipleViewData SetMultipleViewDataInterfaceForPlatform(PlatformType platformType, IPlatformSpecificMultipleViewData data)
        {
            IPlatformSpecificMultipleViewData platformSpecificMultipleViewData = null;
            
            if (PlatformTypeToMultipleViewDataMap.ContainsKey(platformType))
            {
                platformSpecificMultipleViewData = PlatformTypeToMultipleViewDataMap[platformType];
            }

            PlatformTypeToMultipleViewDataMap[platformType] = data;
            return platformSpecificMultipleViewData;
        }

        private Dictionary<PlatformType, IPlatformSpecificMultipleViewData> PlatformTypeToMultipleViewDataMap
        {
            get { return m_platformTypeToMultipleViewDataMap; }
        }

        /// <summary>
        /// Guarantees Read a data object for the platform by creating an empty built-in container
        /// when none exists.
        /// </summary>
        private IPlatformSpecificMultipleViewData GetOrCreateMultipleViewData(PlatformType platformType)
        {
            if (!PlatformTypeToMultipleViewDataMap.ContainsKey(platformType))
            {
                PlatformTypeToMultipleViewDataMap[platformType] = new PlatformSpecificMultipleViewDataContainer(platformType);
            }

            return PlatformTypeToMultipleViewDataMap[platformType];
        }

        /// <summary>
        /// Keeps two parallel lists with one entry per view. AddViewData and ClearData always
        /// change both lists together, so one index addresses the same view in each.
        /// </summary>
        private class PlatformSpecificMultipleViewDataContainer : IPlatformSpecificMultipleViewData
        {
            private PlatformType m_platformType;
            private List<int> m_scenarioIdList = new List<int>();
            private List<int> m_symbologyDefinitionIdList = new List<int>();

            public PlatformSpecificMultipleViewDataContainer(PlatformType platformType)
            {
                m_platformType = platformType;
            }
            
            public PlatformType GetPlatformType()
            {
                return m_platformType;
            }

            public int GetViewCount()
            {
                // The scenario list's length serves as the view count because both lists grow
                // together.
                return ScenarioIDList.Count;
            }

            /// <summary>
            /// An index outside 0 to GetViewCount minus 1 makes the List indexer throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            public void GetViewData(int viewIndex, out int scenarioId, out int symbologyDefinitionId)
            {
                scenarioId = ScenarioIDList[viewIndex];
                symbologyDefinitionId = SymbologyDefinitionIDList[viewIndex];
            }

            public void AddViewData(int scenarioId, int symbologyDefinitionId)
            {
                ScenarioIDList.Add(scenarioId);
                SymbologyDefinitionIDList.Add(symbologyDefinitionId);
            }

            public void ClearData()
            {
                ScenarioIDList.Clear();
                SymbologyDefinitionIDList.Clear();
            }

            private List<int> ScenarioIDList
            {
                get { return m_scenarioIdList; }
            }

            private List<int> SymbologyDefinitionIDList
            {
                get { return m_symbologyDefinitionIdList; }
            }
        }
    }
}
