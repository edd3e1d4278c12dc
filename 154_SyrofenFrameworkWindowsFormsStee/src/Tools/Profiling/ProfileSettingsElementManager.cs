/*
 * Keeps the list of profile settings records, stores them as XML and hands out the record for a
 * given profile element ID. Write emits a manager node that carries the record count and then one
 * child node per record. Read clears the list and adds one record per counted child node, and each
 * record reads its own content. GetProfileSettings returns the matching record, or appends a new
 * record that is stamped with the requested ID.
 */
using System;
using System.Xml.XPath;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;

namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
	public class ProfileSettingsElementManager : ElementListManagerBase, IStorageElement
	{

		#region IStorageElement Members

		/// <summary>
		/// Fixed storage identity: Id 10, the name "ProfileSettingsElementManager" and version 2;
		/// Read passes the version it receives on to each record.
		/// </summary>
		public virtual int Id
		{
			get
			{
				return 10;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return "ProfileSettingsElementManager";
			}
		}

		public int Version
		{
			get
			{
				return 2;
			}
		}

		public void PostRead()
		{
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			// Clearing first makes a read replace the list instead of adding to it, and keeps
			// record indexes in step with iElement below.
			Elements().Clear();

			IStorageXmlReadStream rs = (IStorageXmlReadStream)astream;
			rs.NextContentNode();
			// Accepts the manager node either at the first content node or at the one after it,
			// and throws if neither matches.
			if (rs.Name != "ProfileSettingsElementManager")
			{
				rs.NextContentNode();
				if (rs.Name != "ProfileSettingsElementManager")
				{
					throw new StorageException("Expecting: ProfileSettingsElementManager");
				}
			}
			
			int count = rs.ReadIntAttribute("CountOfProfileSettingsElements");
			for (int iElement = 0; iElement < count; iElement++)
			{
				// The record is added before its node is checked, so ElementAt(iElement) refers to
				// the record just created for this node.
				Add();
				rs.NextContentNode();
                if (rs.Name != "ProfileSettingsElement")
                {
                    throw new StorageException("Expecting: ProfileSettingsElement");
                }
                ((ProfileSettingsElement)ElementAt(iElement)).ReadElement(astream, aiVersion);
			}
		}

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream ws = (IStorageXmlWriteStream)astream;
			ws.WriteStartElement("ProfileSettingsElementManager");

			// The count is written first because Read uses it to decide how many
			// ProfileSettingsElement nodes to read.
			ws.WriteAttribute("CountOfProfileSettingsElements", Count);

			foreach(IElementListManagerElement aelement in Elements())
            {
				ProfileSettingsElement profileSettingsElement = (ProfileSettingsElement)aelement;
				ws.WriteStartElement("ProfileSettingsElement");
				profileSettingsElement.WriteElement(astream);
				ws.WriteEndElement();
            }

			ws.WriteEndElement(); //"ProfileSettingsElementManager" 
        }

		#endregion
		/// <summary>
		/// Constructor which initializes list with maximum 100 settings records
		/// </summary>
		public ProfileSettingsElementManager() : base(100)
		{
		}

        /// <summary>
        /// Treats the last record in the list as the current one and returns null when the list is
        /// empty.
        /// </summary>
        public ProfileSettingsElement CurrentElement
        {
            get
            {
                if (Count == 0)
                {
                    return null;
                }
                return (ProfileSettingsElement)ElementAt(Count - 1);
            }
        }

		public ProfileSettingsElement GetProfileSettings(int profileElementID)
		{
			ProfileSettingsElement profileSettings = null;
			bool isListComplete = false;
			// The loop has no break, so if two records share an ID the last one wins.
			foreach(ProfileSettingsElement iterateElement in Elements())
			{
				if (iterateElement.ProfileElementID == profileElementID)
				{
					profileSettings = iterateElement;
					isListComplete = true;
				}
			}

			if (isListComplete == false)
			{
				// Stamping the new record with the ID means that later calls with the same ID find
				// it instead of adding another one.
				Add();
				CurrentElement.ProfileElementID = profileElementID;
				profileSettings = CurrentElement;
			}

			return profileSettings;
		}

        protected override void InitializeNewElement(int position)
        {
			//intentionally left blank
        }

		protected override void InitializeSupportedFields()
		{
			//intentionally left blank
        }

        protected override Syrofen.Framework.Manager.IElementListManagerElement NewElement()
        {
            // Each new record gets the next ID from the base list and a reference back to this
            // manager.
            return new ProfileSettingsElement(GetNextID(), this);
        }
	}

	/// <summary>
	/// Holds the user-defined station for one element: its ID, whether a user-defined station
	/// applies, and the station value; all three are fixed at construction.
	/// </summary>
	public class ProfileUserDefinedStationData
	{
		public ProfileUserDefinedStationData(int elementId, bool isUserDefinedStation, double userDefinedStation)
		{
			m_elementId = elementId;
			m_isUserDefinedStation = isUserDefinedStation;
			m_userDefinedStation = userDefinedStation;
		}

		public int ElementID
		{
			get { return m_elementId; }
		}

		public bool IsUserDefinedStation
		{
			get { return m_isUserDefinedStation; }
		}

		public double UserDefinedStation
		{
			get { return m_userDefinedStation; }
		}

		#region Declarations
		private int m_elementId;
		private bool m_isUserDefinedStation;
		private double m_userDefinedStation;
		#endregion
	}
}
