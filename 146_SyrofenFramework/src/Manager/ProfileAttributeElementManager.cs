/*
 * Keeps the list of profile chart elements, saves and restores their default settings as a
 * length-prefixed byte file in the user's local settings folder, and reads the element list back
 * from XML storage. Elements call it to find domain element type IDs and shapes through the domain
 * data set, where Point and DirectedNode shapes count as nodes. Cleanup removes entries whose
 * selection set ID no longer exists in the domain data set.
 */
using System;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class ProfileAttributeElementManager : GraphElementManager
	{

        private IProjectManager m_projectManager;

		private const string DEFAULTSETTINGSFILENAME = "DefaultProfileSettings.bin";

		// constructor
		public ProfileAttributeElementManager(int capacity, IProjectManager projectManager, GetDomainDataSetDelegate ddsDelegate) :
			base(capacity, null, ddsDelegate)
		{
            m_projectManager = projectManager;
        }
		
		/// <summary>
		/// Writes a 32-bit length and then the bytes, the layout ReadDefaultSettings expects;
		/// nothing is written when the settings are null or empty, so an earlier file stays in
		/// place.
		/// </summary>
		public override void StoreDefaultSettings(IApplicationDescription description)
		{
			if (DefaultSettings != null && DefaultSettings.Length > 0)
			{
				string str = Path.Combine(description.LocalUserSettingsDirectory, DEFAULTSETTINGSFILENAME);
				// FileMode.Create truncates any earlier file, so shorter settings leave no stale
				// bytes behind.
				using (FileStream fileStream = new FileStream(str, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
				{
					using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
					{
						binaryWriter.Write(DefaultSettings.Length);
						binaryWriter.Write(DefaultSettings, 0, DefaultSettings.Length);
					}
				}
			}
		}

		public override void ReadDefaultSettings(IApplicationDescription description)
		{
			string str = Path.Combine(description.LocalUserSettingsDirectory, DEFAULTSETTINGSFILENAME);
			if (System.IO.File.Exists(str))
			{
				using (FileStream fileStream = new FileStream(str, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					using (BinaryReader binaryReader = new BinaryReader(fileStream))
					{
						// The leading length says how many bytes follow.
						int cb = binaryReader.ReadInt32();
						DefaultSettings = new byte[cb];
						DefaultSettings = binaryReader.ReadBytes(cb);
					}
				}
			}
		}		

		/// <summary>
		/// Collects the positions of entries whose selection set ID is missing from the domain data
		/// set, sorts them, and deletes from the largest value down. For example, positions 1 and 4
		/// are deleted as 4 and then 1.
		/// </summary>
		public void Cleanup()
		{
			HmIDCollection idCol = new HmIDCollection(Count);

			for (int i = 0; i < Count; i++)
			{
				ProfileAttributeElement sel = (ProfileAttributeElement)ElementAt(i);
				if (!DomainDataSet.Exists(sel.ProfileSelectionSetElementId))
				{
					idCol.Add(i);
				}
			}

			idCol.Sort();

			for (int i = idCol.Count - 1; i > -1; i--)
			{
				Delete(idCol[i]);
			}
		}	

		/// <summary>
		/// Returns -1 for zero, negative or unknown IDs, so callers can test for a positive result
		/// before looking up a type manager.
		/// </summary>
		public int DomainElementTypeIdFor(int id)
		{
			if (id <= 0 || !DomainDataSet.Exists(id))
			{
				return -1;
			}

			return DomainDataSet.DomainElementTypeID(id);
		}

		public override int Id
		{
			get { return 19; }
		}

		public bool IsNodeElement(int domainElementTypeId)
		{
			DomainElementShapeType type = GetShapeType(domainElementTypeId);
			return ((type == DomainElementShapeType.Point) || (type == DomainElementShapeType.DirectedNode));
		}

		public DomainElementShapeType GetShapeType(int domainElementTypeId)
		{
			return DomainDataSet.DomainElementManager(domainElementTypeId).DomainElementType().DomainElementShapeType();
		}

		public DomainElementShapeType GetShapeTypeForElementId(int aelementId)
		{
			int domainElementTypeID = DomainDataSet.DomainElementTypeID(aelementId);
			return GetShapeType(domainElementTypeID);
		}
		
		public IModelingElement GetDomainElement(int domainElementId)
		{
			int elementTypeId = DomainElementTypeIdFor(domainElementId);

			if (elementTypeId > 0)
			{
				IDomainElementManager dem = DomainDataSet.DomainElementManager(elementTypeId);
				return dem.Element(domainElementId);
			}

			return null;
		}
		
		public bool IsNodeElementGivenElementId(int domainElementId)
		{
			int elementTypeId = DomainDataSet.DomainElementTypeID(domainElementId);
			DomainElementShapeType type = GetShapeType(elementTypeId);
			return ((type == DomainElementShapeType.Point) || (type == DomainElementShapeType.DirectedNode));
		}

		/// <summary>
		/// Files at version 1 or below leave the list as it is; newer ones replace it completely.
		/// </summary>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			if (aiVersion > 1)
			{
				Elements().Clear();
				IStorageXmlReadStream istorageXmlReadStream = (IStorageXmlReadStream)astream;
				istorageXmlReadStream.NextContentNode();
				// One extra node before the manager's own node is tolerated; a second mismatch
				// throws.
				if (istorageXmlReadStream.Name != Name)
				{
					istorageXmlReadStream.NextContentNode();
					if (istorageXmlReadStream.Name != Name)
					{
						throw new StorageException("Expecting: " + Name);
					}
				}
				int iNumGraphElements = istorageXmlReadStream.ReadIntAttribute("CountOfGraphElements");
				for (int i = 0; i < iNumGraphElements; ++i)
				{
					// The list was cleared above, so ElementAt(i) is the element just added. The
					// file's version is passed on so each element reads only the parts that
					// version holds.
					Add();
					istorageXmlReadStream.NextContentNode();
					if (istorageXmlReadStream.Name != ElementName)
					{
						throw new StorageException("Expecting: " + ElementName);
					}
					((GraphElement)ElementAt(i)).ReadElement(astream, aiVersion);
				}
			}
		}
	
		/// <summary>
		/// Tries the localized prefix followed by 1, 2 and so on until a name is free. With prefix
		/// P and names P1 and P2 taken, the loop stops at 3 and returns P3.
		/// </summary>
		public override string CalcNextUntitledName()
		{
			string str = TextManager.Current["hfm.ProfileAttributeElementManagerNextUntitledNameProfile"];
			int i = 1;

			for (string t = str + (i).ToString(CultureInfo.InvariantCulture); DoesNameExist(t); t = str + (++i).ToString(CultureInfo.InvariantCulture))
			{
			}
			return str + i.ToString(CultureInfo.InvariantCulture);
		}

		public ISelectionSetManager ProfileSelectionSetElementManager
		{
			get
			{
				// Null here makes profile elements skip building their node table.
				if (DomainDataSet == null)
				{
					return null;
				}
				return DomainDataSet.ProfileManager;
			}
		}
	
		public override int Version
		{
			get
			{
                // Handed to ProfileAttributeElement.ReadElement, where every value up to 5 enables
                // more saved parts.
                return 5;
            }
		}

		public override string Name
		{
            get { return "ProfileAttributeElementManager"; }
        }

		protected override IElementListManagerElement NewElement()
		{
			// Passes no selection set; the element gets its selection set ID when it is read from
			// storage.
			return new ProfileAttributeElement(GetNextID(), this, null, DomainDataSet);
		}

		protected override string ElementName
		{
            get { return "ProfileAttributeElement"; }
        }

	}
}
