/*
 * Keeps the list of background layer folders, gives each one a folder id from a running counter,
 * and stores the whole list as a versioned storage element. AddElement creates folders through Add
 * and then labels them, and Assimilate takes in foreign folders under a fresh id; a folder with
 * parent id -2 is the root. Read rebuilds the folders from a stream, reusing the first existing
 * element, and moves the counter past the largest id it read, while Write emits the version 3
 * layout. Label and notes are exposed as editable fields that are built once and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Drawing.Domain
{
	public class BackgroundLayerFolderDefinitionManager : ObjectListManagerBase, IStorageElement
	{
        /// <summary>
        /// Position of the last element added through AddElement.
        /// </summary>
        int m_Position;
        private FieldCollection m_fieldcollection;
        /// <summary>
        /// Next folder id to hand out; GetNextFolderID advances it, and Read or SetNextFolerID
        /// resets it.
        /// </summary>
        private int m_nextFolderId;

        #region Constructors

        public BackgroundLayerFolderDefinitionManager()
        {
        }
        #endregion

        public override Type ElementType
		{
			get
			{
				return typeof(BackgroundLayerFolderData);
			}
		}

		public IField FieldNamed(string aname)
		{
			// Linear search over the cached field list by exact, case-sensitive name; returns null
			// when nothing matches.
			FieldCollection fields = SupportedFields();
			for (int i = 0; i<fields.Count; i++)
			{
				if (fields[i].Name.Equals(aname))
				{
					return fields[i];
				}
			}
			return null;
		}

		public virtual int AddElement(bool aparentActive, string defaultLabel, int parentID)
		{
			// The new element is fetched back by its position and given the caller's label, active
			// flag and parent id.
			int position = Add();
			Position = position;
			BackgroundLayerFolderData folder = ElementAt(position);
            folder.Label = defaultLabel;
            folder.Active = aparentActive;
            folder.ParentID = parentID;
			return position;
		}

		public BackgroundLayerFolderData ElementAt(int position)
		{
			return (BackgroundLayerFolderData)Elements()[position];
		}

		public BackgroundLayerFolderData GetRootElement()
		{
			// Returns the first folder whose ParentID is -2, or null when the list has none.
			for (int i = 0; i < Count; i++)
			{
				if (ElementAt(i).ParentID == -2)
				{
                    return ElementAt(i);
				}
			}
            return null;
		}

        public BackgroundLayerFolderData GetElementById(int id)
        {
            // Id -1, the default parent of a layer, maps to the root folder rather than to a
            // folder id.
            if (id == -1)
            {
                return GetRootElement();
            }
            foreach (BackgroundLayerFolderData bld in Elements())
            {
                if (bld.FolderID == id)
                {
                    return bld;
                }
            }
            return null;
        }

        public void Assimilate(BackgroundLayerFolderData foreignData)
        {
            // The foreign folder gets a fresh id from this manager's counter and is added straight
            // to the list, without the setup AddElement does.
            foreignData.FolderID = GetNextFolderID();
            ListManager.Add(foreignData);
        }

        public int Position
		{
			set
			{
				m_Position = value;
			}
			get
			{
				return m_Position;
			}
		}

        public void SetNextFolerID(int aValue)
        {
            m_nextFolderId = aValue;
        }

		protected override object NewElement(object[] aarrayArgs)
		{
			BackgroundLayerFolderData element = new BackgroundLayerFolderData(GetNextFolderID(), TextManager.Current["hdd.BackgroundLayerFolderDefinitionManagerNewFolderElement"]);
			return element;
		}

		public override FieldCollection SupportedFields()
		{
			// Built on the first request and cached, so later calls return the same label and
			// notes fields.
			if (FieldCollection == null)
			{
				FieldCollection = new FieldCollection(0);
                FieldCollection.Add(NewLabelAttributeModel());
                FieldCollection.Add(NewNotesAttributeModel());
			}
			return FieldCollection;
		}

        int GetNextFolderID()
        {
            // Post-increment: with the counter at 5 this returns 5 and leaves 6 for the next
            // folder.
            return m_nextFolderId++;
        }

        bool DoesNameExist(string aName, IList aElementList)
        {
            // Scans from the start until a label matches, which ends the loop with true; an empty
            // label met first returns false at once. The manager's Count bounds the scan.
            int start = 0;
            bool bFound = false;
            int elemCount = Count;
            while (start < elemCount && bFound == false)
            {
                if (((BackgroundLayerFolderData)aElementList[start]).Label == aName)
                {
                    bFound = true;
                    continue;
                }
                else if (((BackgroundLayerFolderData)aElementList[start]).Label == "")
                {
                    return bFound;
                }
                start++;
            }
            return bFound;
        }

        public string CalcNextUntitledName(string aStartName)
		{
            int val = 1;
            // Numbering starts at 1 and rises until no label matches: with "Folder1" and "Folder2"
            // taken, the start name "Folder" gives "Folder3".
            string newName = aStartName + val.ToString(CultureInfo.InvariantCulture);
            IList intList = Elements();

            while (DoesNameExist(newName, intList))
            {
                newName = aStartName + (++val).ToString(CultureInfo.InvariantCulture);
            }
            return newName;
		}

        FieldCollection FieldCollection
        {
            get
            {
                return m_fieldcollection;
            }
            set
            {
                m_fieldcollection = value;
            }
        }

        IField NewLabelAttributeModel()
        {
            IAttributeDefinition attrDef = new DisconnectedAttributeDefinition(
                "BackgroundLayerFolderData.Label",
                typeof(string),
                "string",
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "label",
                TextManager.Current["category_general"],
                null,
                string.Empty);
            return new ObjectListAttributeModel(attrDef, this, "Label");
        }

        IEditField NewNotesAttributeModel()
        {
            IAttributeDefinition attrDef = new DisconnectedAttributeDefinition(
                "Notes",
                typeof(string),
                "string",
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "notes",
                TextManager.Current["category_general"],
                null,
                string.Empty);
            return new ObjectListAttributeModel(attrDef, this, "Notes");
        }

        #region IStorageAtom Members

        public virtual int Id
        {
            get { return 0; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get
            {
                return "BackgroundLayerFolderDefinitionManager";
            }
        }

        public int Version
        {
            // Write produces this layout; Read also accepts layouts without folder ids (below 2)
            // or without notes (below 3).
            get { return 3; }
        }

        /// <summary>
        /// PostRead
        /// </summary>
        public void PostRead()
        {
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream reader = (IStorageBinaryReadStream)astream;
            int numFolders = reader.ReadInt();

            for (int i = 0; i < numFolders; i++)
            {
                int firstElem = 0;
                int elemCount = Count;
                // The first folder read overwrites element 0 when the list already has one; every
                // later folder is appended with Add.
                if (i == 0 && elemCount > 0)
                {
                    firstElem = 0;
                }
                else
                {
                    firstElem = Add();
                }

                BackgroundLayerFolderData element = ElementAt(firstElem);
                // Streams below version 2 carry no folder id, so ids come from the counter in read
                // order.
                if (aiVersion >= 2)
                {
                    element.FolderID = reader.ReadInt();
                }
                else
                {
                    element.FolderID = GetNextFolderID();
                }
                element.Label = reader.ReadString();
                element.Visible = reader.ReadBoolean();
                element.Active = reader.ReadBoolean();
                element.ParentID = reader.ReadInt();
                element.Index = reader.ReadInt();
                element.Expanded = reader.ReadBoolean();
                element.ElementCount = reader.ReadInt();
                // A negative count is flagged as corrupted data and clamped to 0 rather than
                // rejected.
                if (element.ElementCount < 0)
                {
                    element.IsPersistedDataCorrupted = true;
                    element.ElementCount = 0;
                }

                // Notes default to empty, so older streams don't keep notes from a reused element.
                element.Notes = string.Empty;
                if (aiVersion >= 3)
                {
                    element.Notes = reader.ReadString();
                }
            }

            // The counter moves past the largest id now in the list: ids 0, 3 and 7 give 8, and an
            // empty list gives 0. Older streams skip this step because their ids already came from
            // the counter.
            if (aiVersion >= 2)
            {
                int largetFolderID = -1;
                for (int i = 0; i < Count; i++)
                {
                    if (ElementAt(i).FolderID > largetFolderID)
                        largetFolderID = ElementAt(i).FolderID;
                }
                SetNextFolerID(largetFolderID + 1);
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream writer = (IStorageBinaryWriteStream)astream;
            //write the number of custom folders
            writer.Write(Count);
            // Fields go out in the order Read takes them for version 3, so Read, Write and Version
            // must change together.
            for (int i = 0; i < Count; i++)
            {
                BackgroundLayerFolderData element = ElementAt(i);
                writer.Write(element.FolderID);
                writer.Write(element.Label);
                writer.Write(element.Visible);
                writer.Write(element.Active);
                writer.Write(element.ParentID);
                writer.Write(element.Index);
                writer.Write(element.Expanded);
                writer.Write(element.ElementCount);
                writer.Write(element.Notes);
            }
        }
        #endregion
    }
}
