namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using System;
	using Syrofen.Support.Storage;

	#region BASE READERWRITER
	/// <summary>
	/// Base for every energy-cost record. The key is the pair of the offset-adjusted id and the
	/// element type, so the same numeric id can appear in different record types.
	/// </summary>
	public abstract class EnergyCostRecordReaderWriterBase : IStorageElement
	{
		#region Fields
		/// <summary>
		/// Should always have an id.  Makes deletion predictable
		/// </summary>
		protected int m_intId = 0;
		private IStorageManager m_storageManager;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public EnergyCostRecordReaderWriterBase(int aintId)
		{
			this.m_intId = aintId;
		}

		/// <summary>
		/// Used to instantiate the object when calling
		/// StorageManager.Read()
		/// </summary>
		public EnergyCostRecordReaderWriterBase(IStorageManager storageManager)
		{
			// The cast throws InvalidCastException for any manager that is not an
			// EnergyCostResultStorageElementManager.
			StorageManager = (EnergyCostResultStorageElementManager)storageManager;
		}
		#endregion

		#region Properties

		protected EnergyCostResultStorageElementManager StorageManager
		{
			// Every getter for a record goes through this property. It is null when the object was
			// built with only an id.
			get { return m_storageManager as EnergyCostResultStorageElementManager; }
			set { m_storageManager = value; }
		}

		/// <summary>
		/// The storage manager for this object to use.  Full qualified, public implementation of protected member in deriving class otherwise.
		/// </summary>
		IStorageManager IStorageElement.StorageManager
		{
			get { return m_storageManager; }
			// A manager of a different type is stored as null through this setter, and it does not
			// throw.
			set { m_storageManager = value as EnergyCostResultStorageElementManager; }
		}

		public int DomainElementId
		{
			// This is the storage id including any offset, not the raw domain index.
			get { return (int)m_intId; }
		}

		/// <summary>
		/// This class' unique key.  Full qualified, public implementation of protected member in deriving class otherwise.
		/// </summary>
		StorageKeyBase IStorageElement.Key
		{
			get
			{
				// A new key is built on each access from the current m_intId. The Get methods
				// change m_intId before reading, so they change the key as well.
				return new EnergyCostStorageKey(m_intId, StorageElementType);
			}
		}

		/// <summary>
		/// StorageElement's isRemovable.  Full qualified, public implementation of protected member in deriving class otherwise.
		/// </summary>
		bool IStorageElement.StorageElementIsRemovable
		{
			// Results records are never reported as removable.
			get { return false; }
		}


		/// <summary>
		/// StorageElement's default storage type.  Full qualified, public implementation of protected member in deriving class otherwise.
		/// </summary>
		StorageElementType IStorageElement.DefaultStorageType
		{
			get { return new StorageElementType((int)StorageElementType); }
		}

		protected abstract EnergyCostStorageElementType StorageElementType { get; }

		#endregion

		#region Methods
		/// <summary>
		/// subType is ignored. CheckId has an empty body.
		/// </summary>
		protected void CheckRecordType(EnergyCostStorageElementType subType, int id)
		{
			this.CheckId(id);
		}

		/// <summary>
		/// Default mapping is the identity. Subclasses that add an offset must also pass unshifted
		/// ids to their own Get methods.
		/// </summary>
		protected virtual int GetStorageElementId(int elementId)
		{
			return elementId;
		}
		#endregion

		#region IStorage Members

		/// <summary>
		/// StorageElement's read method.  Full qualified, public implementation of protected member in deriving class otherwise.
		/// </summary>
		void IStorageElement.Read(IStorageReadStream stream, int iVersion)
		{
			Read(stream, iVersion);
		}
		/// <summary>
		/// StorageElement's write method.  Full qualified, public implementation of protected member in deriving class otherwise.
		/// </summary>
		void IStorageElement.Write(IStorageWriteStream stream)
		{
			Write(stream);
		}

		/// <summary>
		/// Read is expected to be defined in all deriving classes.
		/// </summary>
		public abstract void Read(IStorageReadStream astream, int aiVersion);

		/// <summary>
		/// Write is expected to be defined in all deriving classes.
		/// </summary>
		public abstract void Write(IStorageWriteStream astream);

		/// <summary>
		/// Abstract to allow Full qualified, public implementation of protected member in deriving class.
		/// </summary>
		public abstract int Version { get; }

		#endregion

		#region Shared Methods
		private void CheckId(int objId)
		{
		} //CheckId()
		#endregion
	}
	#endregion
}
