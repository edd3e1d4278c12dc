/*
 * Keeps one animation settings entry per scenario ID and persists them as XML. Read takes the
 * ScenarioCount attribute and walks that many content nodes, turning each into a
 * ScenarioAnimationSettingsElement stored under its ID; Write emits the count, then one
 * ScenarioSettings element per map entry. SetScenarioSettings replaces any entry under the same
 * ID, AddScenarioSettings only fills an absent one, and GetScenarioSettings returns null for
 * unknown IDs. All of them share one map that is created on first use.
 */
using System;
using System.Collections;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Stores the settings for each scenario in a collection of ScenarioAnimationSettingsElements. They
    /// are stored in a Hash Table, so each scenario may only have one entry stored.
    /// </summary>
    public class ScenarioAnimationSettingsStorageElement : StorageElementBase
    {
        IHmIDToObjectDictionary m_scenarioMap;

        /// <summary>
        /// Constructor
        /// </summary>
        public ScenarioAnimationSettingsStorageElement()
        {
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;

            int count = xmlReadStream.ReadIntAttribute("ScenarioCount");

            for (int i = 0; i < count; i++)
            {
                // When no further content node exists the iteration reads nothing, but the loop
                // still runs through the remaining count.
                if (xmlReadStream.NextContentNode() == true)
                {
                    int scenarioID = xmlReadStream.ReadIntAttribute("ScenarioID", 0);
                    int timeStepIndex = xmlReadStream.ReadIntAttribute("TimeStepIndex", 0);
                    int incrementIndex = xmlReadStream.ReadIntAttribute("IncrementIndex", 0);

                    // Entries with an ID of zero or below, including ones lacking the attribute,
                    // are dropped. A repeated ID overwrites the earlier entry, and entries already
                    // in the map before Read stay unless replaced.
                    if (scenarioID > 0)
                    {
                        SetScenarioSettings(new ScenarioAnimationSettingsElement(scenarioID, timeStepIndex, incrementIndex));
                    }
                }
            }

            return;
        }
        
        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;

            xmlWriteStream.WriteAttribute("ScenarioCount", ScenarioMap.Count);

            IDictionaryEnumerator enumerator = ScenarioMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // The map is private and filled only with ScenarioAnimationSettingsElement
                // instances, so this cast matches every stored value.
                ScenarioAnimationSettingsElement settings = (ScenarioAnimationSettingsElement)enumerator.Value;

                xmlWriteStream.WriteStartElement("ScenarioSettings");

                xmlWriteStream.WriteAttribute("ScenarioID", settings.ScenarioID);
                // ActiveTimeStep is written under the TimeStepIndex name, which Read passes back
                // as the element's time step argument.
                xmlWriteStream.WriteAttribute("TimeStepIndex", settings.ActiveTimeStep);
                xmlWriteStream.WriteAttribute("IncrementIndex", settings.IncrementIndex);

                xmlWriteStream.WriteEndElement();
            }
        }
        
        public void SetScenarioSettings(ScenarioAnimationSettingsElement settings)
        {
            // Indexer assignment adds or replaces, so the latest settings for an ID win.
            ScenarioMap[settings.ScenarioID] = settings;
        }

        public void SetScenarioSettings(int scenarioID, int timeStepIndex, int incrementIndex)
        {
            SetScenarioSettings(new ScenarioAnimationSettingsElement(scenarioID, timeStepIndex, incrementIndex));
        }

        public void AddScenarioSettings(int scenarioID)
        {
            // Existing settings are kept; a new scenario starts at time step 0 and increment index
            // 0.
            if (!ScenarioMap.Contains(scenarioID))
            {
                ScenarioMap.Add(scenarioID, new ScenarioAnimationSettingsElement(scenarioID, 0, 0));
            }
        }

        public ScenarioAnimationSettingsElement GetScenarioSettings(int scenarioID)
        {
            if (!ScenarioMap.Contains(scenarioID))
                return null;

            return (ScenarioAnimationSettingsElement)ScenarioMap[scenarioID];
        }

        public override int Id
        {
            get { return 28; }
        }

        public override string Name
        {
            get
            {
                return "ScenarioAnimationSettingStorageElement";
            }
            // Any assigned name is discarded, so Name stays fixed.
            set
            {
            }
        }

        public override int Version
        {
            get { return 1; }
        }

        private IHmIDToObjectDictionary ScenarioMap
        {
            get
            {
                // Created on first access, so Read, Write and the lookups never see a null map.
                if (m_scenarioMap == null)
                {
                    m_scenarioMap = new HmIDToObjectHashtable();
                }

                return m_scenarioMap;
            }
        }
    }
}
