/*
 * A stored row linking a scenario ID to a symbology definition ID. Read and Write cast the stream
 * to its XML form and exchange both IDs as attributes of a ViewIndex element. The label is held
 * only in memory and is not written.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
namespace Syrofen.Mapping.Support
{
    public class ViewAssociationsElementManagerElement : ElementListManagerElementBase, IStorageAtom, INamable
	{
		public ViewAssociationsElementManagerElement(int id, IElementListManager manager)  : base(id, manager)
		{
		}
        
        #region Properties

        public override string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }
        
        public int ScenarioID
        {
            set { m_scenarioId = value; }
            get { return m_scenarioId; }
        }

        public int SymbologyDefinitionID
        {
            set { m_symbologyDefinitionId = value; }
            get { return m_symbologyDefinitionId; }
        }
        #endregion
		#region Storage
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			// The cast throws InvalidCastException for a stream that is not the XML kind.
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

			m_symbologyDefinitionId = stream.ReadIntAttribute("SymbologyDefinitionId");
			// The attribute names must match those written in Write.
			m_scenarioId = stream.ReadIntAttribute("ScenarioId");
		}
		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteStartElement("ViewIndex");
			stream.WriteAttribute("SymbologyDefinitionId", m_symbologyDefinitionId);
			stream.WriteAttribute("ScenarioId", m_scenarioId);
			stream.WriteEndElement();
		}
		#endregion

		#region INamable Members

		public string Name
		{
			// The same fixed name is shared by every instance.
			get { return "ViewAssociationsManager"; }
		}

		#endregion

        #region Private

        private string  m_stringLabel = string.Empty;
        private int     m_scenarioId;
        private int     m_symbologyDefinitionId;
        #endregion
	}
}
