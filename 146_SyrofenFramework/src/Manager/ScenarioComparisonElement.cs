/*
 * Holds one saved comparison between two scenarios, identified by their ids, together with a label
 * and an expanded flag, and stores them as XML attributes through the storage stream interfaces.
 * Write emits Id, Label, ScenarioID1, ScenarioID2 and Expanded, and Read takes them back under the
 * same names, with a default for any attribute that is absent. The owning manager sets Id and
 * Version before calling Read, so the element's current Id becomes the fallback when the Id
 * attribute is missing.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
{
    public class ScenarioComparisonElement : IStorageElement
    {

        #region Constructors

        public ScenarioComparisonElement() { }

        #endregion

        #region Properties

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value;}
        }

        public int ScenarioID1
        {
            get { return m_scenarioID1;}
            set { m_scenarioID1 = value; }
        }

        public int ScenarioID2
        {
            get { return m_scenarioID2; }
            set { m_scenarioID2 = value; }
        }

        public bool Expanded
        {
            get { return m_boolExpanded;}
            set { m_boolExpanded = value; }
        }

        #endregion

        #region IStorageElement Members

        public int Id
        {
            get { return m_intId; }
            set { m_intId = value; }
        }

        /// <summary>
        /// Nothing is left to do after reading, because every property is filled directly from an
        /// attribute.
        /// </summary>
        public void PostRead()
        {
        }

        public int Version
        {
            get { return m_intVersion; }
            set { m_intVersion = value; }
        }

        public bool LazyRead
        {
            get { return false; }
        }
        
        #endregion

        #region Serialization

        public void Write(IStorageWriteStream astream)
        {
            // Both Write and Read cast to the XML stream variants, so a stream that does not
            // implement them makes the cast throw InvalidCastException.
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;
            writeStream.WriteAttribute("Id", Id);
            writeStream.WriteAttribute("Label", Label);
            writeStream.WriteAttribute("ScenarioID1", ScenarioID1);
            writeStream.WriteAttribute("ScenarioID2", ScenarioID2 );
            writeStream.WriteAttribute("Expanded", Expanded);
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;
            // If the stream has no Id attribute, the Id already set on the element is kept. The
            // other attributes default to an empty label, scenario ids of 0 and a collapsed state.
            int oldId = Id;
            Id = readStream.ReadIntAttribute("Id",oldId);
            Label = readStream.ReadStringAttribute("Label", string.Empty);
            ScenarioID1 = readStream.ReadIntAttribute("ScenarioID1",0);
            ScenarioID2 = readStream.ReadIntAttribute("ScenarioID2",0);
            Expanded = readStream.ReadBooleanAttribute("Expanded",false); 
        }

        #endregion

        #region INamable Members

        /// <summary>
        /// Name is the same fixed string for every instance and is unrelated to Label.
        /// </summary>
        public string Name
        {
            get { return "ScenarioComparisonElement"; }
        }
        #endregion

        #region Index

        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }

        #endregion

        #region Fields

        private string m_stringLabel = string.Empty;
        private int m_scenarioID1;
        private int m_scenarioID2;
        /// <summary>
        /// -1 marks an element that has no id yet; the manager's Write replaces a negative id with
        /// the element's list position before saving.
        /// </summary>
        private int m_intId = -1;
        private int m_intVersion = 1;
        private bool m_boolExpanded;
        private int m_index;

        #endregion

    }
}
