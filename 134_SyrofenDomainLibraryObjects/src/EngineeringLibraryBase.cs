using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DaoInterop;
using HEL = Syrofen.Support.Library;



namespace Syrofen.Domain.LibraryObjects
{
	#region EngineeringLibraryBase

	/// <summary>Provides base functionality that all EngineeringLibrary types inherit.</summary>
	/// <remarks><para>This class provides methods and properties that would be common access to all the EngineeringLibrary types. There are two advantages to using the 
	/// EngineeringLibraryBase object over just the IEngineeringLibrary interface. The first is that you have access to the IEngineeringLibraryCacheDataBroker which prevents     
	/// unnecessary reads and writes to the underlying storage media. The second are some public methods that make accessing the information easier. For example, having the 
	/// GetEngineeringObject method, which allows you to retrieve the specific IEngineeringReference object using the object's unique guid identifier.</para></remarks>
	/// <seealso cref="Syrofen.Domain.LibraryObjects.IEngineeringLibrary">IEngineeringLibrary Interface</seealso>
	/// <seealso cref="Syrofen.Domain.LibraryObjects.TreeModelingElementsLibrary">TreeModelingElementsLibrary Object</seealso>
	public abstract class EngineeringLibraryBase : IEngineeringLibrary, IProjectWiseEngineeringLibrary, IEngineeringLibraryEx
	{
		#region Abstract Methods that Engineering Libraries Implement

		/// <summary>Returns a new IEngineeringReference object by id.</summary>
		/// <param name="id">Id of a engineering reference.</param>
		/// <returns>Returns a new IEngineeringReference object by id.</returns>
		protected abstract IEngineeringReference NewEngineeringReference(int id);

		/// <summary>Returns a new IEngineeringFolder object by id.</summary>
		/// <param name="id">Id of a folder.</param>
		/// <returns>Returns a new IEngineeringFolder object by id.</returns>
		protected abstract ITreeElement NewEngineeringFolder(int id);

		#endregion Abstract Methods that Engineering Libraries Implement

		private Guid guid = Guid.Empty;
		private IEngineeringLibraryCacheDataBroker cacheBroker;
		private IEngineeringLibraryDataBroker libraryDataBroker;
		private string engineeringLibraryTypeName;

		/// <summary>Initializes a new instance of the EngineeringLibraryBase object.</summary>
		/// <param name="guid">Guid id of the Engineering Library.</param>
		/// <param name="engineeringLibraryTypeName">The type name of the Engineering Library.</param>
		/// <param name="cacheBroker">The Cache Broker associated with the Engineering Library.</param>
		/// <param name="libraryDataBroker">The Data Broker associated with the Engineering Library.</param>
		protected EngineeringLibraryBase(Guid guid, string engineeringLibraryTypeName, IEngineeringLibraryCacheDataBroker cacheBroker, IEngineeringLibraryDataBroker libraryDataBroker)
		{
			// The Guid is fixed at construction and is the only basis for equality and hashing.
			// GetPersistedGuid reads the stored one, which can differ from it.
			this.guid = guid;
			this.engineeringLibraryTypeName = engineeringLibraryTypeName;
			this.cacheBroker = cacheBroker;
			this.libraryDataBroker = libraryDataBroker;
		}

		#region IEngineeringLibrary Members

		/// <summary>
		/// Adds an Engineering Reference.
		/// </summary>
		/// <returns>Returns the id of a new engineering reference.</returns>
		public int Add()
		{
			// Add, Delete and Restore share this check. A read-only library throws
			// NotSupportedException before the broker is touched. Copy and AddFolder do not check
			// IsEditable, so the broker handles them whatever the library's state.
			if (!IsEditable)
				throw new NotSupportedException();
			return EngineeringLibraryDataBroker.AddEngineeringReference();
		}

		/// <summary>
		/// Deletes an engineering reference.
		/// </summary>
		/// <param name="id">Id of the engineering reference.</param>
		public void Delete(int id)
		{
			if (!IsEditable)
				throw new NotSupportedException();
			EngineeringLibraryDataBroker.Delete(id);
		}
		/// <summary>
		/// Returns the FieldCollection of supported fields.
		/// </summary>
		/// <returns></returns>
		public FieldCollection SupportedFields()
		{
			return EngineeringLibraryDataBroker.SupportedFields();
		}


		/// <summary>Returns the count of nodes.</summary>
		public int Count
		{
			get { return EngineeringLibraryDataBroker.GetCount(); }
		}

		/// <summary>Returns always null.</summary>
		public IDomainDataSet DomainDataSet
		{
			// This library type has no domain data set, so this is always null. Callers must not
			// dereference it.
			get { return null; }
		}

		/// <summary>Copies an element.</summary>
		/// <param name="id">The id of the element to copy.</param>
		/// <returns>Returns the id of the copied element.</returns>
		public int Copy(int id)
		{
			return EngineeringLibraryDataBroker.Copy(id);
		}


		/// <summary>Returns an IModelingElement object for the specified element id.</summary>
		/// <param name="id">The id of the element.</param>
		/// <returns>Returns an IModelingElement object for the specified element id.</returns>
		public IModelingElement Element(int id)
		{
			// The broker decides what kind of element each id is. Only references and folders are
			// built. Any other type, including an id the broker does not recognise, throws
			// IndexOutOfRangeException.
			switch (EngineeringLibraryDataBroker.GetLibraryElementType(id))
			{
				case LibraryElementType.EngineeringReference:
					return NewEngineeringReference(id);
				case LibraryElementType.Folder:
					return NewEngineeringFolder(id);
				default:
					throw new IndexOutOfRangeException();

			}
		}

		/// <summary>Returns the specified IField.</summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <returns>Returns the specified IField.</returns>
		public IField ModelingElementField(string fieldName)
		{
			return EngineeringLibraryField(fieldName);
		}


		/// <summary>Returns whether the object exists.</summary>
		/// <param name="id">Id of an object.</param>
		/// <returns>Returns whether the object exists.</returns>
		public bool Exists(int id)
		{
			return EngineeringLibraryDataBroker.Exists(id);
		}

		/// <summary>Returns whether an object exists.</summary>
		/// <param name="guid">Guid of an object.</param>
		/// <returns>Returns whether an object exists.</returns>
		public bool Exists(Guid guid)
		{
			return EngineeringLibraryDataBroker.Exists(guid);
		}

		/// <summary>Returns the type name of the data broker being used.</summary>
        /// <returns>Returns the type name of the data broker being used.</returns>
		public string GetSourceEngineeringLibraryTypeName()
		{
			// This is the type name the storage broker reports. It can differ from
			// EngineeringLibraryTypeName, which is the name given to the constructor.
			return EngineeringLibraryDataBroker.EngineeringLibraryTypeName;
		}

		/// <summary>
		/// Restores an engineering reference.
		/// </summary>
		/// <param name="id">Id of the engineering reference.</param>
		public void Restore(int id)
		{
			if (!IsEditable)
				throw new NotSupportedException();
			EngineeringLibraryDataBroker.Restore(id);
		}
		/// <summary>
		/// Returns modeling elements within file type database.
		/// </summary>
		public ModelingElementCollection Elements()
		{
			// Element is called once for each id. A single id of an unknown type makes the whole
			// call throw, and no partial collection is returned.
			HmIDCollection elementIDs = ElementIDs();
			ModelingElementCollection elements = new ModelingElementCollection(elementIDs.Count);
			for (int i = 0; i < elementIDs.Count; i++)
				elements.Add(Element(elementIDs[i]));
			return elements;
		}

		/// <summary>
		/// Returns Element ID collection for file type database.
		/// </summary>
		public HmIDCollection ElementIDs()
		{
			return EngineeringLibraryDataBroker.GetElementIDs();
		}

		/// <summary>
		/// Returns parent elements only within file type database.
		/// </summary>
		public ModelingElementCollection BaseElements()
		{
			// This uses the same id-to-element rule as Elements, but only for the ids the broker
			// reports as base elements.
			HmIDCollection elementIDs = EngineeringLibraryDataBroker.GetBaseElementIDs();
			ModelingElementCollection elements = new ModelingElementCollection(elementIDs.Count);
			for (int i = 0; i < elementIDs.Count; i++)
				elements.Add(Element(elementIDs[i]));
			return elements;
		}


		/// <summary>
		/// Returns children of element within file type database.
		/// </summary>
		public ModelingElementCollection ChildrenOfElement(int id)
		{
			// An element with no children gives an empty collection. How an unknown id is handled
			// is left to the broker.
			HmIDCollection elementIDs = EngineeringLibraryDataBroker.GetChildrenOfElement(id);
			ModelingElementCollection elements = new ModelingElementCollection(elementIDs.Count);
			for (int i = 0; i < elementIDs.Count; i++)
				elements.Add(Element(elementIDs[i]));
			return elements;
		}

		#endregion
		/// <summary>Returns the guid of the Engineering Library.</summary>
		public virtual Guid Guid
		{
			get { return guid; }
		}
		/// <summary>Gets or sets the label.</summary>
		public virtual string Label
		{
			// Label, Source, Notes and AdditionalInformation are kept in the cache broker under
			// this library's Guid. They are not stored in the data broker, so reading them does
			// not open storage.
			get { return EngineeringLibraryCacheDataBroker.GetLabel(Guid); }
			set { EngineeringLibraryCacheDataBroker.SetLabel(Guid, value); }
		}

		/// <summary>
		/// Gets or sets the source of the Engineering Library.
		/// </summary>
		public string Source
		{
			get { return EngineeringLibraryCacheDataBroker.GetSource(Guid); }
			set { EngineeringLibraryCacheDataBroker.SetSource(Guid, value); }
		}

		/// <summary>
		/// Gets or sets notes about the Engineering Library.
		/// </summary>
		public string Notes
		{
			get { return EngineeringLibraryCacheDataBroker.GetNotes(Guid); }
			set { EngineeringLibraryCacheDataBroker.SetNotes(Guid, value); }
		}

		/// <summary>Gets the type name of the Engineering Library.</summary>
		public string EngineeringLibraryTypeName
		{
			// This returns the name passed to the constructor. It does not consult the broker.
			get { return engineeringLibraryTypeName; }
		}
		/// <summary>Returns the date modified for the Engineering Library.</summary>
		public DateTime DateModified
		{
			get { return EngineeringLibraryDataBroker.GetLibraryDateModified(); }
		}

		/// <summary>Gets whether the Engineering Library is editable.</summary>
		public bool IsEditable
		{
			get { return EngineeringLibraryDataBroker.IsEditable; }
		}

		/// <summary>Returns whether the source of the Engineering Library is available.</summary>
		/// <remarks><para>Returns whether the source of the Engineering Library is available. An example would 
		/// be an XML file, which may not exist on a given drive.</para></remarks>
		/// <returns>Returns whether the source of the Engineering Library is available.</returns>
		public bool IsSourceAvailable()
		{
			return EngineeringLibraryDataBroker.IsSourceAvailable();
		}

		/// <summary>Returns whether the Engineering Library is in ProjectWise.</summary>
		public bool IsInProjectWise
		{
			// A broker type test decides whether this is a ProjectWise library. It guards CheckOut
			// and IsCheckedOut, which cast on the same type.
			get { return (EngineeringLibraryDataBroker is ProjectWiseXmlEngineeringLibraryDataBrokerBase); }
		}

		/// <summary>Returns whether the Engineering Library is enumerable.</summary>
		public bool IsEnumerable
		{
			get { return EngineeringLibraryDataBroker.IsEnumerable; }
		}

		/// <summary>Returns the IEngineeringReference object based on the unique Guid identifier.</summary>
		/// <param name="aguid">The unique Guid identifier of the IEngineeringReference object.</param>
		/// <returns>Returns the IEngineeringReference object based on the unique Guid identifier.</returns>
		public IEngineeringReference GetEngineeringObject(Guid aguid)
		{
			// The Guid is turned into an id, and the result is always built as a reference, never
			// a folder. It is not checked against Exists here.
			int id = EngineeringLibraryDataBroker.GetID(aguid);
			return NewEngineeringReference(id);
		}

		/// <summary>Adds a folder to the Engineering Library.</summary>
		/// <returns>Returns the Id of the folder.</returns>
		public int AddFolder()
		{
			return EngineeringLibraryDataBroker.AddFolder();
		}

		/// <summary>Causes any caching of Engineering Library information to be committed to its underlying media.</summary>
		public void Commit()
		{
			EngineeringLibraryDataBroker.Commit();
		}

		/// <summary>Returns the IField object of the Engineering Library field.</summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <returns>Returns the IField object of the Engineering Library field.</returns>
		public IField EngineeringLibraryField(string fieldName)
		{
			return EngineeringLibraryDataBroker.Field(fieldName);
		}

		/// <summary>Closes the Engineering Library..</summary>
		public void Close(bool allowPrompts)
		{
			// The raw field is used so that closing an unopened library does not open it first,
			// which the EngineeringLibraryDataBroker property would do.
			this.libraryDataBroker.Close(allowPrompts);
		}

		/// <summary>Causes a check to see if a newer version is available.</summary>
		/// <remarks><para>If a check is made and a new version is found, then a prompt is raised, and if the user responses, the current 
		/// version of the library is closed and any versions altered with the engineering library are closed and reopened.</para></remarks>
		/// <returns>Returns whether a new version was found and prompted for close and re-open.</returns>
		public bool ForceCheckIfAvailable()
		{
			// The raw field is used so the check does not force an open.
			return this.libraryDataBroker.ForceCheckIfAvailable();
		}

		/// <summary>Returns the persisted guid of the Engineering Library.</summary>
		public Guid GetPersistedGuid()
		{
			return EngineeringLibraryDataBroker.LoadEngineeringLibraryGuid();
		}
		#region IDisposable Members
		/// <summary>Disposes the Engineering Library.</summary>
		public void Dispose()
		{
			// Disposal goes straight to the broker field and does not trigger an open. The cache
			// broker is not disposed here.
			this.libraryDataBroker.Dispose();
		}
		#endregion
		#region public static bool operator ==(EngineeringLibraryBase firstlibrary,EngineeringLibraryBase secondlibrary)
		/// <summary>The equals sign operator override, to get a fast comparison.</summary>
		/// <param name="firstlibrary">First Library to compare.</param>
		/// <param name="secondlibrary">Second Library to compare.</param>
		/// <returns>Returns whether or not the Engineering Library's are the same.</returns>
		public static bool operator ==(EngineeringLibraryBase firstlibrary, EngineeringLibraryBase secondlibrary)
		{
			// Identical references, including two nulls, are equal before any Guid is read. That
			// keeps null == null true without a NullReferenceException.
			if (ReferenceEquals(firstlibrary, secondlibrary))
				return true;
			// Only one side is null at this point. A null library never equals a live one, even
			// one whose Guid is Guid.Empty.
			if (ReferenceEquals(firstlibrary, null) || ReferenceEquals(secondlibrary, null))
				return false;
			// Identity is the Guid alone. Two instances over different brokers count as the same
			// library when they share a Guid.
			return (firstlibrary.Guid == secondlibrary.Guid);
		}
		#endregion
		#region public static bool operator !=(EngineeringLibraryBase firstlibrary,EngineeringLibraryBase secondlibrary)
		/// <summary>
		/// The not equals sign operator override, to get a fast comparison.
		/// </summary>
		/// <param name="firstlibrary">First Library to compare.</param>
		/// <param name="secondlibrary">Second Library to compare.</param>
		/// <returns>Returns whether or not the Engineering Library's are equal.</returns>
		public static bool operator !=(EngineeringLibraryBase firstlibrary, EngineeringLibraryBase secondlibrary)
		{
			return !(firstlibrary == secondlibrary);
		}
		#endregion
		#region public override bool Equals(object obj)
		/// <summary>The equals method.</summary>
		/// <param name="obj">An object to compare to this instance.</param>
		/// <returns>Returns true if obj and this instance are the same type and represent the same value.</returns>
		public override bool Equals(object obj)
		{
			// Any IEngineeringLibrary with the same Guid is equal, not only
			// EngineeringLibraryBase. A null obj fails the is test, so the result is false.
			if (!(obj is IEngineeringLibrary))
				return false;
			return (Guid == ((IEngineeringLibrary)obj).Guid);

		}
		#endregion
		#region public override int GetHashCode()
		/// <summary>Returns the hash code for this instance.</summary>
		/// <returns>Returns the hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The hash follows the Guid so that it agrees with Equals and ==. The Guid must not
			// change while the instance is a key in a hashed collection.
			return Guid.GetHashCode();
		}
		#endregion
		#region protected string AdditionalInformation {get;set;}
		/// <summary>Gets or sets additional information.</summary>
		protected string AdditionalInformation
		{
			get { return EngineeringLibraryCacheDataBroker.GetAdditionalInfo(Guid); }
			set { EngineeringLibraryCacheDataBroker.SetAdditionalInfo(Guid, value); }
		}
		#endregion

		#region protected IEngineeringLibraryCacheDataBroker EngineeringLibraryCacheDataBroker {get;}
		/// <summary>Gets the cache data broker.</summary>
		protected IEngineeringLibraryCacheDataBroker EngineeringLibraryCacheDataBroker
		{
			get { return cacheBroker; }
		}
		#endregion
		#region protected IEngineeringLibraryDataBroker EngineeringLibraryDataBroker {get;}
		/// <summary>Gets the underlying storage type data broker.</summary>
		protected IEngineeringLibraryDataBroker EngineeringLibraryDataBroker
		{
			get
			{
				// Every member that goes through this property opens the storage broker on first
				// use, so callers never call Open themselves. A failed Open is only traced and the
				// unopened broker is still returned, so the failure shows up later as an error
				// from whatever call comes next.
				if (!libraryDataBroker.IsOpen())
				{
					try
					{
						libraryDataBroker.Open();
					}
					catch (Exception excep)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Debug2, excep.Message);
					}
				}
				return libraryDataBroker;
			}
		}
		#endregion

        #region IProjectWiseEngineeringLibrary  Members

        /// <summary>Tries to get a lock on the file in ProjectWise.</summary>
        /// <returns>Returns true if the file is locked by this machine.</returns>
        public bool CheckOut()
        {
            // This cast throws InvalidCastException unless the broker is a ProjectWise broker.
            // Check IsInProjectWise first. The raw field is used here, so the broker is not opened
            // before the check-out.
            Syrofen.ProjectWiseFacade.Document document = ((ProjectWiseXmlEngineeringLibraryDataBrokerBase)libraryDataBroker).ProjectWiseDocument;
            return document.CheckOut(document.FolderNamePath, document.Name);
        }

        /// <summary>Returns whether the file is locked on this machine.</summary>
        /// <returns>Returns whether the file is locked on this machine.</returns>
        public bool IsCheckedOut()
        {
            // This needs a ProjectWise broker, the same as CheckOut. The raw field is used, so
            // asking about the lock does not open the library.
            return ((ProjectWiseXmlEngineeringLibraryDataBrokerBase)libraryDataBroker).ProjectWiseDocument.IsCheckedOut;
        }

        #endregion

        #region IEngineeringLibraryEx Members

        /// <summary>
        /// Refresh in memory library cache.  mainly used for clear cache after PW version change.
        /// </summary>
        public void Refresh()
        {
            // Refresh is only a close with prompts turned off. The in-memory state is dropped, and
            // the next access through EngineeringLibraryDataBroker sees IsOpen false and opens the
            // broker again. Any pending cached changes are handled by the broker's own Close
            // behaviour.
            this.Close(false);
        }

        #endregion
    }

	/// <summary>Describes a GenericEngineeringFolder.</summary>
	/// <remarks>This is a folder object that can exist in any EngineeringLibrary.</remarks>
	internal sealed class GenericEngineeringFolder : TreeEngineeringElementBase
	{
		/// <summary>
		/// The folder has no behaviour of its own. It depends entirely on the tree element base and
		/// the given broker.
		/// </summary>
		public GenericEngineeringFolder(int id, IModelingElementManager manager, IEngineeringLibraryDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{
		}
	}
	#endregion

	#region EngineeringLibraryEnumeratedMemberBase
	/// <summary>Describes item list data for a Engineering Library.</summary>
	public abstract class EngineeringLibraryEnumeratedMemberBase :EnumeratedMemberBase
	{
		private IEngineeringLibraryDataBroker engineeringLibraryDataBroker;
		/// <summary>Instantiate an instance of EngineeringLiibraryEnumeratedMemberBase.</summary>
		/// <param name="enumeratedTypeMember">The enumerated type member.</param>
		/// <param name="parentAttribute">The parent attribute.</param>
		/// <param name="engineeringLibraryDataBroker">The engineering library data broker.</param>
		public EngineeringLibraryEnumeratedMemberBase(IEnumeratedTypeMember enumeratedTypeMember,IField parentAttribute,IEngineeringLibraryDataBroker engineeringLibraryDataBroker)
			: base(enumeratedTypeMember,parentAttribute, 0)
		{
			this.engineeringLibraryDataBroker = engineeringLibraryDataBroker;
		}
		protected override IField NewField(string attributeTypeName)
		{
			return EngineeringLibraryDataBroker.Field(attributeTypeName);
		}
		/// <summary>Gets the engineering library data broker.</summary>
		protected IEngineeringLibraryDataBroker EngineeringLibraryDataBroker
		{
			get { return engineeringLibraryDataBroker; }
		}
	}
	#endregion

	#region EngineeringLibraryFieldBase
	/// <summary>Describes an EngineeringLibraryFieldBase.</summary>
	/// <remarks/>
	public abstract class EngineeringLibraryFieldBase : EditFieldBase
	{
		private IEngineeringLibraryDataBroker dataBroker;
		/// <summary>Returns the value of an Engineering Library element field.</summary>
		/// <param name="id">The id of the element.</param>
		/// <seealso class='IDataField.GetValue'/>
		public override object GetValue(int id)
		{
			return EngineeringLibraryDataBroker.GetValue(id, Name);
		}

		/// <summary>Sets the value of an Engineering Library element field.</summary>
		/// <param name="id">The id of the element.</param>
		/// <param name="value">The value of the field.</param>
		/// <seealso class='IDataField.SetValue'/>
		public override void SetValue(int id, object value)
		{
			EngineeringLibraryDataBroker.SetValue(id, Name, value);

			// The modified date is stamped after every single-element write. SetValues below does
			// not stamp dates.
			EngineeringLibraryDataBroker.SetDateModified(id, DateTime.Now);
		}

		/// <summary>Returns the entire object of Engineering Library; allows a single call for all elements.</summary>
		/// <seealso class='IDataField.GetValues'/>
		public override IDictionary GetValues()
		{
			return EngineeringLibraryDataBroker.GetValues(Name);
		}

		/// <summary>Allows the setting of the value for the entire Engineering Library; allows a single call for all elements.</summary>
		/// <param name="operation">The type of set operation to be performed.</param>
		/// <param name="value">The value of the field.</param>
		/// <seealso class='IDataField.GetValues'/>
		public override void SetValues(SetValuesOperation operation, object value)
		{
			// This is a bulk write across all elements with no date stamp, unlike SetValue.
			EngineeringLibraryDataBroker.SetValues(Name, operation, value);
		}

		/// <summary>Provides a human readable description of the field.</summary>
		/// <remarks>
		/// <p>If the Engineering Library object is a standard type, then it uses the text manager to retrieve the object.</p>
		/// <p>Otherwise sets or gets the label from the engineering library data broker.</p>
		/// </remarks>
		/// <seealso class='IModelingElement.Label'/>
		public override string Label
		{
			get
			{
				// Labels for standard types are keys into the current TextManager, so they follow
				// the active language. Other field types return the stored label text as it is.
				if (FieldType.IsStandardType)
					return TextManager.Current[base.Label];
				else
					return base.Label;
			}
			// The setter stores the raw value. For standard types the getter treats it as a
			// TextManager key.
			set { base.Label = value; }
		}
		/// <summary>Instantiate an instance of EngineeringLibraryFieldBase.</summary>
		/// <param name="dataBroker">Engineering Library Data Broker.</param>
		/// <param name="fieldType">Type of Engineering Library field type.</param>
		public EngineeringLibraryFieldBase(IEngineeringLibraryDataBroker dataBroker, IFieldType fieldType)
			: base(null, fieldType)
		{
			this.dataBroker = dataBroker;
		}

		/// <summary>Gets the Engineering Library Data Broker.</summary>
		protected IEngineeringLibraryDataBroker EngineeringLibraryDataBroker
		{
			get { return dataBroker; }
		}
		
	}
	#endregion
}
