/*
 * Reads a PipeNetworks subtree into the dataset. Each PipeNetwork element adds a new
 * PipeNetworkElement and makes it the target of the shared pipe and struct importers. Those
 * importers read the Pipes and Structs children, leaving the reader on an unread node, which the
 * loop handles by skipping its next Read.
 */
using System.Xml;

using Syrofen.Support.LandXML.Data;



namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Summary description for LandXmlPipeNetworkImporter.
	/// </summary>
	public class LandXmlPipeNetworkImporter : LandXmlElementImporter
	{
		/// <summary>
		/// One struct importer and one pipe importer serve every network, and each new network
		/// retargets them.
		/// </summary>
		LandXmlStructImporter m_StructImporter;
		LandXmlPipeImporter m_PipeImporter;
		private string m_NetworkName;

		public LandXmlPipeNetworkImporter(LandXmlDataSet dataSet,LandXmlImporter importer)
			: base(dataSet,importer)
		{
			this.m_PipeImporter = new LandXmlPipeImporter(DataSet,importer);
			m_StructImporter = new LandXmlStructImporter(DataSet,importer);
		
		}

		public string NetworkName
		{
			get { return m_NetworkName; }
			set { m_NetworkName = value; }
		}

		protected override void SetCurrentElement()
		{
		}

		public override void Import(XmlReader reader)
		{
			bool compoundMove = false;				
			// When compoundMove is set, the sub-importer has already advanced the reader, so
			// calling Read again would skip a node.
			while (compoundMove || reader.Read())
			{
				compoundMove = false;
				// With the root at depth 0 and PipeNetworks at depth 1, any depth below 2 means
				// the subtree has ended, and the reader is left on that node.
				if (reader.Depth < 2)
						break;
			
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "PipeNetwork":
							CreateNewPipeNetwork(reader);
							break;
						case "Pipes":
							m_PipeImporter.Import(reader);
							compoundMove = true;
							break;
						case "Structs":
							m_StructImporter.Import(reader);
							compoundMove = true;
							break;
					}
				}
			}
		}	


		private void CreateNewPipeNetwork(XmlReader reader)
		{
			PipeNetworkElement pipeNetwork = new PipeNetworkElement();
			// The network is added to the dataset before any of its attributes are read.
			DataSet.AddPipeNetwork(pipeNetwork);	

			// The Units element is fetched when the network is created, so it reflects what has
			// been imported up to this point.
			pipeNetwork.SetUnitsElement((UnitsLandXmlElement)DataSet.GetElement("Units"));

			SetCurrentElement(pipeNetwork);
			
			SetAttributeValue(reader,"name");
			m_StructImporter.SetCurrentNetworkElement(pipeNetwork);
			m_PipeImporter.SetCurrentNetworkElement(pipeNetwork);
        }
	
	}
}
