using System;
using System.Collections;
using System.Xml;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Summary description for LandXmlImporter.
	/// </summary>
	public class LandXmlImporter
	{
		private LandXmlWatershedImporter m_WatershedImporter; 
		private LandXmlPipeNetworkImporter m_NetworkImporter;
		private LandXmlDataSet m_DataSet;
		private LandXmlProjectImporter m_ProjectImporter;
		private LandXmlUnitsImporter m_UnitsImporter;
		private XmlReader m_Reader;
        private ArrayList m_notifs = new System.Collections.ArrayList();

		public LandXmlImporter()
		{
		}

		public LandXmlDataSet Import(string fileName)
		{
			m_DataSet = new LandXmlDataSet();
			InitializeReader(fileName);
			ReadData();
			Validate();

			return m_DataSet;
		}

		private void InitializeImporters()
		{
		}


		private void InitializeReader(string fileName)
		{
			XmlTextReader textReader = new XmlTextReader(fileName);
			// No external resolver is set, so referenced DTDs and entities are not fetched while
			// reading.
			textReader.XmlResolver = null;
			m_Reader = textReader;
		}


		/// <summary>
		/// Reads the file element by element, handing each recognised section to its importer. When
		/// an importer returns having already advanced the reader onto the next node, compoundMove
		/// skips the next Read so that node is not passed over.
		/// </summary>
		private void ReadData()
		{
			bool compoundMove = false;

			try
			{		
				while (compoundMove || m_Reader.Read())
				{
					compoundMove = false;
					if (m_Reader.NodeType == XmlNodeType.Element)
						compoundMove = ImportElement(m_Reader.Name);
				}
			}
			catch
			{
				// Any failure while reading, whatever its cause, is replaced by one localised
				// import-failed message, so the original exception is not passed on.
				throw new System.Exception(TextManager.Current["LandXml.error.ImportFailed"]);
			}
			finally
			{
				// The reader is closed whether or not the import succeeded.
				m_Reader.Close();
			}
		}


		/// <summary>
		/// Returns True if the Reader needs to skip a read at the end of the reader.  This typically
		/// happens when a move is made to the next end node (not a child node).
		/// </summary>
		/// <param name="label"></param>
		/// <returns></returns>
		private bool ImportElement(string label)
		{
			switch (label)
			{
				case "Imperial":
					UnitsImporter.Import(m_Reader);
					return false;
				case "Metric":
					UnitsImporter.Import(m_Reader);
					return false;
				case "Project":
					ProjectImporter.Import(m_Reader);
					return false;
				case "PipeNetworks":
					NetworkImporter.Import(m_Reader);
					return true;
				case "Watersheds":
					WatershedImporter.Import(m_Reader);
					return true;
				default:
					return false;
			}
		}
	

		private LandXmlProjectImporter ProjectImporter
		{
			get
			{
				if (m_ProjectImporter == null)
					m_ProjectImporter = new LandXmlProjectImporter(m_DataSet,this);

				return m_ProjectImporter;
			}
		}

		private LandXmlUnitsImporter UnitsImporter
		{
			get
			{
				if (m_UnitsImporter == null)
					m_UnitsImporter = new LandXmlUnitsImporter(m_DataSet,this);

				return m_UnitsImporter;
			}
		}

		private LandXmlPipeNetworkImporter NetworkImporter
		{
			get
			{
				if (m_NetworkImporter == null)
					m_NetworkImporter = new LandXmlPipeNetworkImporter(m_DataSet,this);

				return m_NetworkImporter;
			}
		}

		private LandXmlWatershedImporter WatershedImporter
		{
			get
			{
				if (m_WatershedImporter == null)
					m_WatershedImporter = new LandXmlWatershedImporter(m_DataSet,this);

				return m_WatershedImporter;
			}
		}

		public System.Collections.ArrayList Notifications
		{
			get {return m_notifs;}
		}

		/// <summary>
		/// Given the imported LandXml, this method validates
		/// that all data has been imported land xml files
		/// do not require all data, so the files returned could
		/// conceivably be an empty or dummy network.  In this case there is
		/// no error in importing the land xml file, but there
		/// is a message to the user saying that there was no network
		/// information found and no network imported.
		/// </summary>
		public void Validate()
		{
			// The network importer is created only when a PipeNetworks element is met, so a null
			// importer means the file had no network section. This adds an error notification
			// rather than throwing, and the partly filled dataset is still returned.
			if (m_NetworkImporter == null)
			{
				StandardUserNotification note =new StandardUserNotification(
					-1,
					NotificationLevel.Error,
					Syrofen.Support.User.MessageKeys.LANDXMLNoPipeNetwork.ToString(),
					"LandXmlImportValidation",
					-1, 
					((int)Syrofen.Support.User.MessageKeys.LANDXMLNoPipeNetwork).ToString());

			Notifications.Add(note);
			}
		}
	}
}
