/*
 * Manages an ordered list of element symbologies and tracks a current Position within it.
 * AddElement appends an entry, makes it current and sets its Active flag from its own visibility
 * and the parent's state. Removal, insertion and moves keep Position and symbology definition
 * membership in step. Six field objects are registered in InitializeSupportedFields, and
 * FieldNamed finds them by name. As a storage element it reports a fixed identity and version and
 * reinitialises its ID counter after reading.
 */
#region Using Directives

using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Mapping.Support
{
	public abstract class ElementSymbologyManager : OrderedElementListManagerBase, IStorageElement
	{
		#region  Member Variables
		/// <summary>
		/// Kept only for subclasses, through the protected SymbologyDefinitionsManager property;
		/// the constructor stores it as given.
		/// </summary>
		SymbologyDefinitionsManager m_symbologyDefinitionsManager;

		/// <summary>
		/// Index of the current element; AddElement sets it to the new entry and
		/// RemoveElementSymbology clamps it, which leaves -1 once the list is empty.
		/// </summary>
		int m_Position;
		#endregion

		#region Constructors
		#region Public
		/// <summary>
		/// Creates new instance
		/// </summary>
		public ElementSymbologyManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
			: base(capacity)
		{
			m_symbologyDefinitionsManager = symbologyDefinitionsManager;
		}
		#endregion
		#endregion

		#region Properties
		#region Public
		public int Position
		{
			get { return m_Position; }
			set { m_Position = value; }
		}

		public HmIDCollection ElementIDs
		{
			get
			{
				// Sized to Count up front; IDs are collected in list order.
				HmIDCollection ids = new HmIDCollection(Count);
				for (int i = 0; i < Count; i++)
				{
					ids.Add(ElementAt(i).ID);
				}
				return ids;
			}
		}
		#endregion

		#region Protected
		protected SymbologyDefinitionsManager SymbologyDefinitionsManager
		{
			get { return m_symbologyDefinitionsManager; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public
		public int GetNewElementID()
		{
			return GetNextID();
		}

		/// <summary>
		/// Removes the supplied item
		/// </summary>
		public void RemoveElementSymbology(ElementSymbology symbology)
		{
			// The index only advances when nothing is deleted, because Delete shifts the next
			// element into slot i; every entry sharing the ID goes, so IDs [4,9,9,2] with 9
			// removed leave [4,2].
			int i = 0;
			while (i < Count)
			{
				if (ElementAt(i).ID == symbology.ID)
				{
					Delete(i);
				}
				else
				{
					++i;
				}
			}
			// Keeps Position in range after removals: with 3 entries left and Position 5, Position
			// becomes 2.
			if (Position >= Count)
			{
				Position = Count - 1;
			}
		}

		public IField FieldNamed(string aname)
		{
			FieldCollection fields = SupportedFields();
			for (int i = 0; i < fields.Count; i++)
			{
				// Case-sensitive match; the first registered field with the name wins, and null is
				// returned when none matches.
				if (fields[i].Name.Equals(aname))
				{
					return fields[i];
				}
			}
			return null;
		}

		public void Add(int index, IElementListManagerElement element)
		{
			Insert(index);
			// The entry that Insert placed at index is detached from all symbology definitions
			// before being overwritten, unless it already carries the supplied element's ID.
			if (element == null || m_elementCollection[index].ID != element.ID)
			{
				((ElementSymbology)m_elementCollection[index]).RemoveFromAllSymbologyDefinitions();
			}
			m_elementCollection[index] = element;
		}

		public void Move(int index, int targetIndex)
		{
			IElementListManagerElement element = ElementAt(index);
			Add(targetIndex, element);
			// Inserting at a lower target shifts the source one slot right. Moving 5 to 2 inserts
			// at 2 and then deletes 6. Moving 1 to 4 deletes 1, which leaves the element at 3.
			if (index > targetIndex)
			{
				index++;
			}
			Delete(index);
		}

		public virtual int AddElement(int aelementTypeID, bool aparentActive)
		{
			int position = Add();
			Position = position;
			ElementSymbology symbology = (ElementSymbology)ElementAt(position);
			symbology.ElementTypeID = aelementTypeID;
			// An entry is only active when it is visible and its parent is active.
			symbology.Active = symbology.Visible && aparentActive;
			return position;
		}

		public virtual int AddElement(int aelementTypeID, bool aparentActive, string defaultLabel)
		{
			// The label is set after the base overload has made the entry current and typed.
			int position = AddElement(aelementTypeID, aparentActive);
			ElementAt(position).Label = defaultLabel;
			return position;
		}

		public int IndexOf(IElementListManagerElement element)
		{
			for (int i = 0; i < Count; i++)
			{
				// Matches by reference, not by ID, so an equal but distinct element returns -1.
				if (ReferenceEquals(ElementAt(i), element))
				{
					return i;
				}
			}
			return -1;
		}

		public bool ContainsElementTypeID(int elementTypeID)
		{
			for (int i = 0; i < Count; i++)
			{
				// Every element must be an ElementSymbology or the cast throws.
				if (((ElementSymbology)ElementAt(i)).ElementTypeID == elementTypeID)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Protected Overrides
		protected override void InitializeNewElement(int position)
		{
		}

		protected override IElementListManagerElement NewElement()
		{
			return null;
		}

		protected override void InitializeSupportedFields()
		{
			// Cleared first so repeated initialisation does not register duplicates; registration
			// order is the order FieldNamed searches.
			SupportedFields().Clear();
			SupportedFields().Add(new ElementSymbologyIDField(this));
			SupportedFields().Add(new ElementSymbologyLabelField(this));
			SupportedFields().Add(new ElementSymbologyVisibleField(this));
			SupportedFields().Add(new ElementSymbologyActiveField(this));
			SupportedFields().Add(new ElementSymbologyElementTypeIDField(this));
			SupportedFields().Add(new ElementSymbologyExpandedField(this));
		}
		#endregion
		#endregion
		#region IStorageElement Members

		public virtual Int32 Id
		{
			get
			{
				return 7;
			}
		}

		public Boolean LazyRead
		{
			get
			{
				return false;
			}
		}

		public String Name
		{
			get
			{
				return ("ElementSymbologyManager");
			}
		}

		public int Version
		{
			get
			{
				return 3;
			}
		}

		public virtual void PostRead()
		{

			// InitializeNextID is deferred until reading has finished and the loaded elements are
			// in place.
			InitializeNextID();
		}


		public virtual void Read(IStorageReadStream astream, Int32 aiVersion)
		{
		}

		public virtual void Write(IStorageWriteStream astream)
		{
		}
		#endregion

	}
}
