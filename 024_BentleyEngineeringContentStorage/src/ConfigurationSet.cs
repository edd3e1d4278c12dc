using System;
using System.Collections;
using System.Reflection;
using System.Resources;

namespace Bentley.EngineeringContent.StorageConfiguration
{
	#region supporting definitions

    /// <summary>
    /// methods by which IConfigurationSetUserControl, IConfigurationSets, and IConfigurationSetsUserControl
    /// instances notify other objects of some condition or event.
    /// </summary>
	public delegate void ConnectEventHandler(object eventGenerator, Exception ex);	// test message is just throwing exceptions on error
	public delegate void TestEventHandler(object eventGenerator, Exception ex);		// test message is just throwing exceptions on error
	public delegate void PasswordChangedEventHandler(object eventGenerator);
	public delegate void SelectedSetChangedHandler(object eventGenerator);

	/// <summary>
	/// EditControlFieldAccessEnum defines the types of access that a UI edit control has to the properties
    /// of an IConfigurationSet or IConfiguratonSetUserControl.
	/// </summary>
	public enum EditControlFieldAccessEnum
	{
		AllReadOnly,
		AllUpdateable,
		NameReadOnly,
		Disabled
	}

	/// <summary>
	/// ConnectButtonModeEnum is used by ConfigurationSetUserControl to control whether the
    /// Connect button invokes a options/.config file "test connection" behavior versus
    /// a real-time database "connect" behavior
	/// </summary>
	public enum ConnectButtonModeEnum
	{
		Test,
		Connect
	}

	/// <summary>
	/// ConfigSetPurposeEnum is used to help control the behavior of IConfigurationSets instances.
    /// The "purpose" of the configuration set is to indicate the functional role/purpose for which
    /// connections to some datasource are to be made.
    /// <value>SchemaHandling</value> appropriate for gathering datasource connection information that
    /// is to be used for schema import/export to database.
    /// <value>DataHandling</value> appropriate for gathering datasource connection information that
    /// is to be used for data import/export to database.
	/// </summary>
	public enum ConfigSetPurposeEnum
	{
		SchemaHandling = 0,
		DataHandling = 1
	}
	#endregion supporting definitions

	#region interfaces

    /// <summary>
    /// IConfigurationSet defines the interface for a class that encapsulates useful information
    /// about a "source/target" to which a connection is to be made. The interface provides the
    /// properties needed to uniquely identify the active GenerativeComponents MicroStation DGN
    /// or XM configuration file or an active database connection.
    /// </summary>
	public interface IConfigurationSet
	{
		string UserName{set; get;}			// database user name for connection (obsolete)
		string Name {set;get;}				// "common user name" for this DB config-file/connection
		string Key{set; get;}				// unique ID for this configuration set
		string ConfigurationSetType {set;get;}	// "value" from the Generator.xml config file Type 

		string Description{set;get;}		// string description of reason for existence, use, etc.
        /// <summary>
        /// ADO.NET connection parameters required to connect to this source
        /// </summary>
		System.Collections.IDictionary ConnectionParameters { get; }
        /// <summary>
        /// absolute path and file name of the master ECSchema to which this datasource obeys.
        /// </summary>
		string MasterECSchemaPath{set;get;}
        /// <summary>
        /// absolute path and file name of the master GenerativeSchema XML file for this datasource.
        /// </summary>
		string MasterGGSchemaPath{set;get;}

		System.Collections.IList WorkspaceNames {get;}

		void Clear();	// clear all properties, release connection and session objects and all that.

        /// <summary>
		/// EditorViewer is a factory function that creates a UI control that can be used
        /// to edit the properties defined by the IConfigurationSet interface.
        /// </summary>
		IConfigurationSetUserControl EditorViewer { get;}

        /// <summary>
        /// Validate - verifies that property settings are reasonable and the instance is in a valid state
        /// for subsequent use. Typically, this check is conducted before parameters are stored in persistent
        /// storage, and before an attempt is made to connect to the database. 
        /// </summary>
		void Validate();		// verify that property settings are reasonable
        /// <summary>
        /// TestConnect attempts to establish a connection using the defined IConfigurationSet.
        /// An exception is thrown if the connection cannot be established; otherwise, the connection
        /// is released and no action is taken.
        /// </summary>
		void TestConnect(string password);	
        /// <summary>
        /// Connect attempts to establish a connection using the defined IConfigurationSet.
        /// An exception is thrown if the connection cannot be established; otherwise, the connection
        /// is established and held by other code maintained in calling subsystems.
        /// </summary>
        void Connect(string password);		// attempt to connect to target
        /// <summary>
        /// ReleaseConnection is used to free / resource consumption by the DB connection established
        /// by an IConfigurationSet instance. Connections are often not closed when an exception occurs,
        /// leaving some DB connection objects left in an "open" state.
        /// </summary>
		void ReleaseConnection();

		Storage.IECObjectToPermanentStorage GetPermanentStorageSession(ECObjects.Schema.IECSchema ecSchema);
		
		Schema.IECSchemaUpdater ECSchemaUpdater {get;}

        /// <summary>
        /// IntendedPurposeForConnections is a read/write property that is required by some IConfigurationSet
        /// instances in order to properly connect to the underlying database. The purpose/use of the
        /// configuration set is a data attribute of the connections made by IConfigurationSet objects.
        /// For example, there are instances of IConfigurationSet which refer to Oracle databases that support various
        /// architectural devices, most notably schema-based archtecture and a data (content)-based architecture.
        /// Proper linkage with particular DB types requires one or the other of these is defined by an IConfigurationSet.
        /// </summary>
		ConfigSetPurposeEnum IntendedPurposeForConnections{get;set;}

        /// <summary>
        /// ConnectionString is a read-only property that creates a .NET interpretable code string that
        /// defines the ADO.NET connection constructor call and connection parameters for underlying DB
        /// channels. Some of this code is UI influenced and the typical ADO.Net connection string
        /// utilities fail -- some non-SQLServer code channels can't exploit the ADO.NET connection string infrastructure
        /// without collisions that break Olectra calls on Oracle.
        /// </summary>
		string ConnectionString{get;}

		/// <summary>
		/// A negative value means version support is off and the related UI is hidden.
		/// </summary>
		int VersionNameMaxLength {get;}			// used to control UI. If < 0, VM support is disabled
		int VersionDescriptionMaxLength {get;}	// used to control UI. If < 0, VM support is disabled
	}

    /// <summary>
    /// IConfigurationSetUserControl defines the interface for a UI control that displays and edits
    /// the properties of a single IConfigurationSet instance.
    /// </summary>
   public interface IConfigurationSetUserControl : System.Windows.Forms.IContainerControl
    {
        /// <summary>
        /// FieldAccess is a read/write property that regulates the read/write state of the IConfigurationSetUserController
        /// property. By setting FieldAccess, (in particular to a requested state of Disabled) all edit controls are disabled
        /// in the UI
        /// </summary>
		EditControlFieldAccessEnum FieldAccess {get; set;}	// control''s edit mode

        /// <summary>
        /// BoundConfigurationSet is the IConfigurationSet instance which the IConfigurationSetsUserControl is bound to and
        /// maintains property values for.
        /// </summary>
		IConfigurationSet BoundConfigurationSet { get; }	// returned instance of IConfigurationSet

		event ConnectEventHandler AttemptedConnection;	// connection attempted. passes optional exception
		event ConnectEventHandler AttemptedTestConnection;	// connection attempted. passes optional exception
		event PasswordChangedEventHandler PasswordChanged;	// notify owner that password changed

		// for validation in the owning user interface, deal with password string in memory until committed to database
		string Password {get; set;}
		string UserName {get; set;}		// valid database username

		// in order to revise database content with .config files, must enable connections to .config files
		ConnectButtonModeEnum ConnectButtonMode {get;set;}	// call the button "Test" or "Connect"
		void TestConnect();
		void Connect();

	    System.Drawing.Size PreferredSize {get;}

	    void FixTabStops();
	}

    /// <summary>
    /// IConfigurationSets defines the interface for list aggregator to the set of IConfigurationSet instances
    /// for which a UI can be created.
    /// </summary>
	public interface IConfigurationSets:ICollection, IList		// managed collection of ConfigurationSets derived from IConfigurationSet
	{
		ConfigSetPurposeEnum IntendedPurposeForConnections{set;get;}

		IConfigurationSetsUserControl EditorViewer{get;}	// factory method constructs a UI over itself/contents
	}

    /// <summary>
    /// IConfigurationSetsUserControl defines the interface for a UI control derived class that
    /// handles the assembly of pairs of UI edit elements and switching among IConfigurationSet instances.
    /// Instances of IConfigurationSet in the IConfigurationSets collection are given cross reference
    /// to some particular IConfigurationSetUserControl derived object. The IConfigurationSetsUsrControl
    /// displays a selector with the available IConfigurationSet instances. Upon a request to change the
    /// displayed configuration set, a selector by which one of an IConfigurationSets collection's
    /// ConfigurationSet's may be chosen by the user.
    /// </summary>
	public interface IConfigurationSetsUserControl: System.Windows.Forms.IContainerControl	// display selector control and "current" IConfigurationSetUserControl
	{
		EditControlFieldAccessEnum FieldAccess {get;set;}

		IConfigurationSets BoundConfigurationSets {get;}		// returned instance of IConfigurationSet

        /// <summary>
        /// ConnectButtonMode controls whether the IConfigurationSet-bound UI "Connect" button performs
        /// a test-connect, required for revising .config files, versus a real-time/active connection to
        /// a database; (appropriate for updating databases with ECObjects/work space structure).
        /// </summary>
		ConnectButtonModeEnum ConnectButtonMode {get;set;}	// call the button "Test" or "Connect" with these semantics; forward to all editor controls

		IConfigurationSetUserControl SelectedUserControl {get;}	// returns the currently selected IConfigUserControl
		IConfigurationSet SelectedConfigurationSet {get;}
		event SelectedSetChangedHandler SelectedSetChanged;		// notify owner that the selected IConfigurationSet has changed

		/// <summary>
		/// The selector is exposed so that ConfigurationSets can keep its items in step with the
		/// collection on Add and Remove.
		/// </summary>
		System.Windows.Forms.ComboBox ConfigSetSelector {get;}	// so that we can be "reached into" the container for sub-stuff

		void SelectConfigurationSetByName(string configSetName);	// used when rendering controls and authoring code needs to preselect the displayed control

	    System.Drawing.Size PreferredSize {get;}
	}

	#endregion interfaces

	#region base class implementations

	/// <summary>
	/// base class that others can build on for IConfigurationSet interface implementation.
	/// Contains basic elements of public/protected properties in a "generic" IConfigurationSet
	/// relevant to any type of data source(s) (files, databases, etc.).
	/// Contains basic element of methods relevant to Clear(), Description, etc. -- a "generic" IConfigurationSet
	/// </summary>
	public class ConfigurationSet:IConfigurationSet
	{
		#region class/instance members

		protected string m_name;					// name by which this set, e.g. configuration set, refers to itself
		protected string m_type;					// type (as defined by user configuration schema) of data source set
		protected string m_key;						// key based on creation of system level Guid that uniquely identifies object
		protected string m_description;				// descriptive text about the intended use of this config set
		protected Hashtable m_connectionParameters;		// in common connect terms, keys of ConnectionString elements
		protected string m_masterECSchemaPath;			// path to master GBC ECSchema XML file
		protected string m_masterGGSchemaPath;			// path to master GennerativeSchema XML file
		protected ArrayList m_workspaceNames;				// includes at least the master file here
		protected ConfigSetPurposeEnum m_intendedPurpose;	// used, when .config defines multiple certifiable servers

		#endregion class/instance members

		#region class/instance constructors

		public ConfigurationSet()
		{
			// The "D" format yields 32 hex digits in hyphenated groups, for example 8-4-4-4-12
			// characters, which keeps the key unique per instance and suitable as a dictionary
			// key.
			m_key = System.Guid.NewGuid().ToString("D");
			m_name = string.Empty;
			m_description = string.Empty;
			m_connectionParameters = new Hashtable();
			m_masterECSchemaPath = string.Empty;
			m_masterGGSchemaPath = string.Empty;
			m_workspaceNames = new ArrayList();
			m_intendedPurpose = ConfigSetPurposeEnum.SchemaHandling;
		}

		#endregion class/instance constructors

		#region interface IConfigurationSet implementation

		/// <summary>
		/// The selector combo shows items through ToString, so the Name string is the text the user
		/// picks from. An empty name shows as a blank row.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		public virtual ConfigSetPurposeEnum IntendedPurposeForConnections
		{
			get{return m_intendedPurpose;}
			set{m_intendedPurpose = value;}
		}

        /// <summary>
        /// Name property provides the local public/registered part of the value of "UserName"
        /// as well as a name by which the application user can refer to this IConfigSet instance.
        /// </summary>
		public virtual string Name
		{get{return m_name;} set{m_name=value;}}

        /// <summary>
        /// Key provides a GUID key so that IConfigSet instances can be uniquely identified.
        /// </summary>
		public virtual string Key
		{get{return m_key;} set{m_key=value;}}

        /// <summary>
        /// Description is a read-write property that can convey printable text about the IConfigSet instance.
        /// Typical use would convey comments, use restrictions, or other descriptive information.
        /// Implemented as UI text field.
        /// </summary>
		public virtual string Description
		{get{return m_description;} set{m_description=value;}}

        /// <summary>
        /// ConnectionParameter stores a list of ADO.NET structured name/value pairs which collectively
        /// describe how to connect to the host data resource.
        /// </summary>
		public virtual IDictionary ConnectionParameters
		{get{return m_connectionParameters;}}

        /// <summary>
        /// MasterECSchemaPath specifies an absolute path and file name where the master ECSchema for this DB connection
        /// may be found. The schema referenced at this location<mignt need some preprocessing required by some types of
        /// DB connections. Particularly, Oracle DB connections should have fully qualified schema class and property
        /// names.
        /// </summary>
		public virtual string MasterECSchemaPath
		{get{return m_masterECSchemaPath;} set{m_masterECSchemaPath = value;}}

        /// <summary>
        /// MasterGGSchemaPath specifies an absolute path and file name string where the master GG_InternalSchema.xml GenerativeSchema
        /// file for DB connections to use can be found.
        /// </summary>
		public virtual string MasterGGSchemaPath
		{get{return m_masterGGSchemaPath;} set{m_masterGGSchemaPath = value;}}

        /// <summary>
        /// WorkspaceNames maintains a list of ECWorkspace names which have explicit/friendly-name style aliases for
        /// ECSchema, GenerativeSchema, and/or DB structure of some particular DB connection.
        /// </summary>
		public virtual IList WorkspaceNames
		{get{return m_workspaceNames;}}

		/// <summary>
		/// clear all the properties to their "null/empty" state
		/// </summary>
		public virtual void Clear()
		{
			Name = string.Empty;
			Description = string.Empty;
			ConnectionParameters.Clear();
			MasterECSchemaPath = string.Empty;
			MasterGGSchemaPath = string.Empty;
			// The workspace list is replaced, not cleared, so an IList a caller got earlier from
			// WorkspaceNames keeps its old names and is no longer this set's list.
			m_workspaceNames = new ArrayList();
			// The base ReleaseConnection throws NotImplementedException, so Clear on a plain
			// ConfigurationSet throws after the fields are already reset.
			ReleaseConnection();
		}

        /// <summary>
        /// ConfigurationSetType determines the type of DB handler the IConfigurationSet should interact with for
        /// the connections it describes. Strings like "OracleVM", "OracleSchemaBased", "SqlServer" need to be
        /// set so that ConfigurationSet object understand how to understand the content and behavior of the
        /// selected database for raising schema.
        /// </summary>
        public virtual string ConfigurationSetType{get{return m_type;} set{m_type = value;}}

        /// <summary>
        /// VersionNameMaxLength controls the maximum length for a name of a VM database "version" when a particular
        /// DB connection supports such a capability.
        /// </summary>
		public virtual int VersionNameMaxLength {get{throw new NotImplementedException("VersionNameMaxLength");} }

        /// <summary>
        /// VersionDescriptionMaxLength limits the length of the description of a VM database "version" when the
        /// DB type supports versioning.
        /// </summary>
		public virtual int VersionDescriptionMaxLength {get{throw new NotImplementedException("VersionDescriptionMaxLength");} }

        /// <summary>
        /// Connect to some specific IConfigurationSet-described database structure for schema/database raising.
        /// </summary>
		public virtual void Connect(string password)
		{throw new NotImplementedException();}

        /// <summary>
        /// ECSchemaUpdater is a class which is a delegate owned by each IConfigurationSet instance that handles
        /// raising schema for the data source described by the IConfigurationSet.
        /// </summary>
		public virtual Schema.IECSchemaUpdater ECSchemaUpdater
		{get {throw new NotImplementedException();}}
		
		public virtual string ConnectionString
		{get{throw new NotImplementedException();}}

        /// <summary>
        /// default UserControl instance --- OVERIDE in derived class with methods as appropriate.
        /// </summary>
        public virtual IConfigurationSetUserControl EditorViewer
        {get{throw new NotImplementedException();}}

        /// <summary>
        /// GetPermanentStorageSession creates an instance of the interface IECObjectToPermanentStorage appropriate
        /// for the type of database/datasource described by the IConfigurationSet.
        /// </summary>
		public virtual Storage.IECObjectToPermanentStorage GetPermanentStorageSession(ECObjects.Schema.IECSchema ecSchema)
		{throw new NotImplementedException();}

        /// <summary>
        /// ReleaseConnection is used to free resource consumption by the DB active connection structures that
        /// may or may not have been released back to their native DBMS environment when a data/DB transfer
        /// operation failed before completion.
        /// </summary>
		public virtual void ReleaseConnection()
		{throw new NotImplementedException();}

        /// <summary>
        /// TestConnect is used where the UI control is required to edit .config files for databases and test a
        /// connection, but not actually update databases, e.g., the WorkspaceManager component.
        /// </summary>
		public virtual void TestConnect(string  password)
		{throw new NotImplementedException();}

        /// <summary>
        /// Validate assesses the "overall" contents of the IConfigurationSet structure to "make sure" the
        /// fields are in a consistent state. Typically invoked as a last step before persisting content to
        /// either .config or a database, or before attempting to utilize the current values in an IConfigurationSet
        /// instance to connect.
        /// </summary>
		public virtual void Validate()
		{throw new NotImplementedException();}

		#endregion interface IConfigurationSet implementation

		#region utilities and supporting services

		/// <summary>
        /// ReplaceIllegalPathCharacters globally substitutes X for characters that cannot participate in .config file
        /// names.
		/// </summary>
		static public string ReplaceIllegalPathCharacters(string sourceFileName)
		{
			string legalFileOut;

			// get rid of ugly characters first
			legalFileOut = sourceFileName.Replace("@", "_at_");
			// The named replacements run before the invalid-character pass, so these four
			// characters become readable tokens, for example "a@b:c" becomes "a_at_b_on_c". A null
			// sourceFileName throws here.
			legalFileOut = legalFileOut.Replace(":", "_on_");
			legalFileOut = legalFileOut.Replace("/", "_fwdslsh_");
			legalFileOut = legalFileOut.Replace("\\", "_bckslsh_");
			// replace & troublesome remaining ugly stuff
			char[] xChars = System.IO.Path.InvalidPathChars;
			// Each remaining invalid path character becomes an underscore. Characters only invalid
			// in file names, such as '*' or '?', are not in this list and pass through.
			foreach(char ugly in xChars)
				legalFileOut = legalFileOut.Replace(ugly, '_');

			return legalFileOut;
		}

		#endregion utilities and supporting services
		#region properties

        /// <summary>
        /// UserName is used to retain the database connection if required by the IConfigSet type.
        /// </summary>
		public string UserName
		{
			get{
				// The "as" cast returns null when the key is missing or its value is not a string.
				string userName = ConnectionParameters["UserName"] as string; //common element across different db connection types
				return userName;}
			set{
				// Hashtable.Remove ignores a missing key, so Remove followed by Add replaces the
				// value without a duplicate-key exception. Assigning null stores a null value
				// under the key.
				ConnectionParameters.Remove("UserName");	// not really thorough since we don't know ContainsKey("UserName") works for all connection factories
				ConnectionParameters.Add("UserName",value);
			}
		}

		#endregion properties
	}


	/// <summary>
	/// ConfigurationSets provides a strongly typed collection of ConfigurationSet objects. Use this
	/// class to maintain a list of available ConfigurationSet instances.
	/// </summary>
	public class ConfigurationSets:ArrayList, IConfigurationSets
	{
		#region class/instance members

		protected ConfigSetPurposeEnum m_intendedPurpose = ConfigSetPurposeEnum.SchemaHandling;	// used, when .config defines multiple certifiable servers

		protected IConfigurationSetsUserControl m_editorViewer;

	    #endregion class/instance members

		#region class/instance construction

		/// <summary>
		/// The default of zero gives an empty ArrayList with default capacity growth.
		/// </summary>
		public ConfigurationSets():this(0)
		{}
		
		/// <summary>
		/// The editor control is built over this collection while it is still empty, so its combo
		/// starts empty and is filled only through Add. Its constructor's Debug.Assert on Count
		/// &gt; 0 therefore fails in debug builds for every new collection.
		/// </summary>
		public ConfigurationSets(int count):base(count)
		{
			//create a selector and display a control for displaying/editing the currently selected item
			m_editorViewer = new ConfigurationSetsUserControl(this, EditControlFieldAccessEnum.AllUpdateable, ConnectButtonModeEnum.Test);
		}

		#endregion class/instance construction

		#region interface IConfigurationSets

		/// <summary>
		/// EditorViewer returns a ConfigurationSetsUserControl that may be used to display all the UI aspects of the
        /// ConfigurationSets instance.
		/// </summary>
		public virtual IConfigurationSetsUserControl EditorViewer{ get{return m_editorViewer;}}

		/// <summary>
		/// IntendedPurposeForConnections controls how the UI control renders its controls to edit arguments of *ConfigSet instances.
        /// The setting impacts how underlying ConfigSet structures are created by Add(object ConfigSet) overriden method, the behavior
        /// of connect/Test button rendering, and the visibility of some property controls.
		/// </summary>
		public ConfigSetPurposeEnum IntendedPurposeForConnections
		{
			get{return m_intendedPurpose;}
			set
				{
					m_intendedPurpose = value;	// behavior 1: store this object for new instances created by Add(object)
					// The loop casts every element to ConfigurationSet, so a collection holding
					// other IConfigurationSet types throws here; the stored purpose is assigned
					// first and is kept even if the loop fails.
					foreach(ConfigurationSet cfgSet in this)
						cfgSet.IntendedPurposeForConnections = value;	// behavior 2: cause existing instances to behave differently
				}
		}

		#endregion interface IConfigurationSets

		#region interface ICollection override

		/// <summary>
		/// Add avoids behavior in the ArrayList class that limits addition of objects to be of type ConfigurationSet only.
        /// (Internally the instance hopes for an instance of ConfigurationSet, but any works.)
		/// </summary>
		/// <param name = "newConfigSet">newConfigSet is any type, however, subsequent property references assume that the object
		/// derives from the IConfigurationSet interface.
		public override int Add(object newConfigSet)
		{
			try{
				// base.Add runs first, so if any selector update below throws, the item is already
				// in the list but is not shown in the combo, and the caller sees only the wrapped
				// ApplicationException.
				int indexOfAdded = base.Add(newConfigSet);

					// sync up the selector control that may be bound to m_boundConfigurationSets and our collection of sets.
				m_editorViewer.ConfigSetSelector.Enabled = true;
				m_editorViewer.ConfigSetSelector.Items.Add(newConfigSet);
				// Selecting index 0 raises SelectedIndexChanged when the index actually moves,
				// which rebuilds the editor panel. On the first Add this sets the first set as
				// current; on later Adds the index is usually already 0, so no event fires.
				m_editorViewer.ConfigSetSelector.SelectedIndex = 0;

				// override base behavior; selected displayed UI control
				foreach(ConfigurationSet cfgSet in m_editorViewer.ConfigSetSelector.Items)
				{
					if(string.Compare(cfgSet.Name, "Oracle Service Name") == 0)
					{
						m_editorViewer.ConfigSetSelector.SelectedItem = cfgSet;
						break;
					}
				}
				
				return indexOfAdded;

			}
			catch(Exception caught)
			{
			 // The resource text is used as a format string with the caught message as argument
			 // {0}; a resource without a placeholder just drops the message.
			 string addCfgSetFailed = StringResourceManager.LocalizedString.GetString("UnableToAddCfgSet");
				addCfgSetFailed = string.Format(addCfgSetFailed, caught.Message);
				throw new ApplicationException(addCfgSetFailed);
			}
		}

		/// <summary>
		/// Remove handles the edits required to the ConfigSetSet selector and logic that displays currently selected set UI.
		/// </summary>
		/// <param name = "cfgSet">cfgSet parameter should be some type derived from ConfigurationSet; perhaps it's cast to IConfigurationSet before calling Remove(object). 
		public override void Remove(object cfgSet)	// required to update the selector combo when content changes. 
		{
			try{
					// ArrayList.Remove does nothing when the item is absent, so the combo removal
					// below runs either way and the two lists stay matched.
					base.Remove(cfgSet);	// implictly, the count should be reduced.

					m_editorViewer.ConfigSetSelector.Items.Remove(cfgSet);
					// With no sets left the selector is disabled; otherwise the first remaining
					// set is selected, so the displayed editor never refers to a removed set.
					if(m_editorViewer.ConfigSetSelector.Items.Count == 0)
						m_editorViewer.ConfigSetSelector.Enabled = false;
					else
						m_editorViewer.ConfigSetSelector.SelectedIndex = 0;
				
			}
			catch(Exception caught)
			{
				string notRemoved = StringResourceManager.LocalizedString.GetString("UnableToRemoveCfgSet");
				notRemoved = string.Format(notRemoved, caught.Message);
				throw new ApplicationException(notRemoved);
			}
		}

		#endregion interface ICollection override
	}

	/// <summary>
	/// This class implements a UI control that handles the selection of an IConfig)SetS_collection member for which a set of editor controls are presented.
	///		ConfigurationSets instance helps display a list of IConfigurationSet editor controls.
	/// Supports edit of a list of database source/access comfiguration for which connections may be made
	/// to a database for either import of back up a schema for "source code control" or export data to
	/// or from the GbcGenerative database.
    /// 
    /// This class is used as the "... More Details" section [mostly] in the UI that supports editing or interrogating
    /// registry.user.config setups for active MicroStation/GO/GC/GenC session datasources, and or sources
    /// for ".servers" file directed session loadup. When "activated":
    /// UI Standalone when invoked with a single *.servers parameter: Means display all/pick only
    /// for this one .config file; initially display and edit the source in the 1st entry.
    /// UI embedded when invoked in MicroStation with nothing passed in the .servers parameter:
    /// display all/pick server source for the active session
    /// 
    /// When "activated" include the behavior for reviewing the following context introduced sources
    /// 1) registry directed behavior -- which registry? is registry key for "this" MSTN version
    /// 2) user.config directed behavior -- mine from the AppData/Bentley/MSTN.*/*.config file.
    /// 3) .servers file directed MSTN startup behavior -- defined in MSTN startup from command/parameter line
    ///
    /// MicroStation-centric view of update of each parameter context:
    /// read order: 1) Active settings of each of the contexts implies 2 XM calls to read
    /// servers file then registry. (most important to least important)
    /// write order: 1) user editor in UI will be editing one of these and "save"
    /// sets active settings and potentially : a) registry, b) .config. c) *.servers context
    /// Features of .config file: any number of source/access entries; when xml written, set
    /// names must be unique; options: make them the same name/use format "name ([server name])";
    /// or could expose selection in the UI. Leave as is. Otherwise, if not unique, the Dictionary
    /// fails when setting up entries and ECAwareness context.
    ///
    /// GPlatform-centric descriptions of these features:
    /// 1) Subordinate Instance of IConfigurationSet - an implementation that understands how to interro/update 1
    /// user.config like entry structure in MicroStation .NET. A Dictionary of IConfigurationSet instances are maintained
    /// as a list from which selection and other editing actions are defined.
    /// A master interface, implemented by ConfigurationSets, allows processing batches of
    /// IConfigurationSet instances.
    ///
    /// Users may want to:
    /// write order: 1) user editor in UI will be editing. and "save" sets active settings and potentially" :
    ///              a) registry
    ///              b) .config
    ///              c) *.servers context
    /// </summary>
	public class ConfigurationSetsUserControl:System.Windows.Forms.UserControl, IConfigurationSetsUserControl
	{
		#region control designer variables
		#endregion Control designer variables

		#region class/instance variables
		protected EditControlFieldAccessEnum m_fieldAccess;
		/// <summary>
		/// Held by reference; editor access and button mode changes are forwarded to every set in
		/// it.
		/// </summary>
		protected IConfigurationSets m_boundConfigurationSets;	// accepted optionally in prefered constructor
		protected ConnectButtonModeEnum m_connectButtonMode;

		private System.Windows.Forms.Panel ConfigSetContainerPanel;
		private System.Windows.Forms.Panel ComboBoxPanel;
		private System.Windows.Forms.ComboBox ConfigSetCombo;
		private System.Windows.Forms.Label SelectedSetLabel;

		protected IConfigurationSet m_selectedConfigurationSet;		// this this for editor automation :-)

		public event SelectedSetChangedHandler SelectedSetChanged;	// used to notify UI client that ConfigSetCombo.SelectIndex has changed

        private System.Drawing.Size m_preferredSize;
        #endregion class/instance variables

		#region initialization/shutdown
		private void InitializeComponent()
		{
			this.ConfigSetContainerPanel = new System.Windows.Forms.Panel();
			this.ComboBoxPanel = new System.Windows.Forms.Panel();
			this.SelectedSetLabel = new System.Windows.Forms.Label();
			this.ConfigSetCombo = new System.Windows.Forms.ComboBox();
			this.ComboBoxPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ConfigSetContainerPanel
			// 
			this.ConfigSetContainerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ConfigSetContainerPanel.Location = new System.Drawing.Point(0, 48);
			this.ConfigSetContainerPanel.Name = "ConfigSetContainerPanel";
			this.ConfigSetContainerPanel.Size = new System.Drawing.Size(296, 304);
			this.ConfigSetContainerPanel.TabIndex = 1;
			// 
			// ComboBoxPanel
			// 
			this.ComboBoxPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.SelectedSetLabel,
																						 this.ConfigSetCombo});
			this.ComboBoxPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ComboBoxPanel.Name = "ComboBoxPanel";
			this.ComboBoxPanel.Size = new System.Drawing.Size(296, 48);
			this.ComboBoxPanel.TabIndex = 0;
			// 
			// SelectedSetLabel
			// 
			this.SelectedSetLabel.Location = new System.Drawing.Point(8, 14);
			this.SelectedSetLabel.Name = "SelectedSetLabel";
			this.SelectedSetLabel.Size = new System.Drawing.Size(56, 24);
			this.SelectedSetLabel.TabIndex = 1;
			this.SelectedSetLabel.Text = "Set:";
			this.SelectedSetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ConfigSetCombo
			// 
			this.ConfigSetCombo.Location = new System.Drawing.Point(77, 12);
			this.ConfigSetCombo.Name = "ConfigSetCombo";
			this.ConfigSetCombo.Size = new System.Drawing.Size(211, 21);
			this.ConfigSetCombo.TabIndex = 0;
			this.ConfigSetCombo.SelectedIndexChanged += new System.EventHandler(this.ConfigSetCombo_SelectedIndexChanged);
			// 
			// ConfigurationSetsUserControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ConfigSetContainerPanel,
																		  this.ComboBoxPanel});
			this.Name = "ConfigurationSetsUserControl";
			this.Size = new System.Drawing.Size(296, 352);
			this.ParentChanged += new System.EventHandler(this.CheckForEmptyList);
			this.ComboBoxPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Runs on every ParentChanged, so the combo panel is hidden whenever fewer than two sets
		/// exist at that moment. Nothing else sets Visible back to true, so a later Add does not
		/// show the panel again until the parent changes.
		/// </summary>
		private void CheckForEmptyList(object sender, EventArgs e)
		{
			// if the list of connection sets has one or fewer elements, then remove the combo box.
			// there is no need for initial display choice through a 1-long element list :-)
			// Also we can never give it back.
			bool hasList = this.ConfigSetCombo.Items.Count >= 2;
			this.ComboBoxPanel.Visible = hasList;
		}

		/// <summary>
		/// ordinary constructor. Configuration set selector combo is populated by ... Add(object IConfigurationSet) calls.
		/// </summary>
		public ConfigurationSetsUserControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Create a IConfigurationSetsUserControl using the items in IList to bind the control.
		/// </summary>
		/// <param name = "configSets">List of configuration sets whose state is examined to help the editing process on this window.</param>
		public ConfigurationSetsUserControl(IConfigurationSets configSets, EditControlFieldAccessEnum fieldAccess, ConnectButtonModeEnum connectButtonMode)
		{
			InitializeComponent();
		
			m_fieldAccess = fieldAccess;
			m_boundConfigurationSets = configSets;
			m_connectButtonMode = connectButtonMode;

			// create a collection that users a control over to populate the combo box items per each config sytem entry
			// Check the count after populating the combo so we can ask whether there are two or more items :-)
			ConfigSetCombo.Items.Clear();
			ConfigurationSet preferredDefault = null;
			// Iterating a null configSets throws here, before the null check further down, so this
			// constructor needs a non-null collection. Every element must also be a
			// ConfigurationSet.
			foreach(ConfigurationSet cfgSet in configSets)
			{
				if(string.Compare(cfgSet.Name, "Oracle Service Name") == 0)
				{
					preferredDefault = cfgSet;
				}

				ConfigSetCombo.Items.Add(cfgSet);
			}	// begin display of the 1st element of this selector's coll
			// One set leaves the combo disabled but still selected, so its editor is shown; zero
			// sets select nothing and the container panel stays empty.
			bool gotSet0 = configSets.Count > 0;
			bool isCombo = configSets.Count > 1;
			ConfigSetCombo.Enabled = isCombo;
			if(gotSet0)
				if(preferredDefault != null)
					ConfigSetCombo.SelectedItem = preferredDefault;
				else
					ConfigSetCombo.SelectedIndex = 0;
			if(configSets != null)
				System.Diagnostics.Debug.Assert(configSets.Count > 0);

            // The size set by InitializeComponent is captured here, so PreferredSize is 296 x 352
            // unless the designer values change.
            m_preferredSize = this.Size;
		}
		#endregion initialization/shutdown

		#region internal event response

		/// <summary>
		/// react to events declared in the UI context to update the UI to the properties stored in the selected
		/// IConfigurationSet instance in this IConfigurationSetsUserControl
		/// </summary>
		private void ConfigSetCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedItem is null when the selection is cleared, such as after Items.Clear, and
			// then the EditorViewer access throws NullReferenceException.
			IConfigurationSet configSet = (IConfigurationSet)ConfigSetCombo.SelectedItem;
			m_selectedConfigurationSet = configSet;
			// Each set supplies its own editor control, and the base ConfigurationSet throws
			// NotImplementedException here, so only derived sets that override EditorViewer can be
			// selected.
			IConfigurationSetUserControl editorViewer = configSet.EditorViewer;
			editorViewer.FieldAccess = this.FieldAccess;

			System.Windows.Forms.Control editorControl = editorViewer as System.Windows.Forms.Control;
            // Controls.Clear detaches the previous editor without disposing it, so the same
            // instance can be reattached when its set is chosen again.
            ConfigSetContainerPanel.Controls.Clear();
            ConfigSetContainerPanel.Controls.Add(editorControl);
			// Dock is set after the control is added, so it fills the panel that already holds it;
			// FixTabStops then runs on the control as laid out.
			editorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			((Bentley.EngineeringContent.StorageConfiguration.IConfigurationSetUserControl)editorControl).FixTabStops();

			if(SelectedSetChanged != null)
				SelectedSetChanged(this);
		
		}

		#endregion internal event response
		#region interface IConfigurationSetsUserControl implementation

		/// <summary>
		///  Get the combo box control that selects the current IConfigurationSetUserControl. See IConfigurationSetsUserControl. 
		/// </summary>
		public System.Windows.Forms.ComboBox ConfigSetSelector {get{return ConfigSetCombo;}}

		/// <summary>
		/// Read/write access to controls of the collection of this class.
		/// </summary>
		public EditControlFieldAccessEnum FieldAccess
		{
			get { return m_fieldAccess;}
			set
			{
				m_fieldAccess = value; // save the state in our member too
				// The new access is pushed to every set's editor, not only the displayed one. Sets
				// that return no editor, or a null bound collection, throw here.
				foreach(ConfigurationSet singleSet in m_boundConfigurationSets)
				{	
					IConfigurationSetUserControl singleControl = singleSet.EditorViewer;
					singleControl.FieldAccess = value;
				}
			}
		}
		

		/// <summary>
		/// Link to container of ConfigurationSets instances to this UI object while it's collecting user values.
		/// </summary>
		public IConfigurationSets BoundConfigurationSets
		{
			get{return m_boundConfigurationSets;}
		}

		/// <summary>
		/// Because of the enable/disable of database version control options, there is a need for a ConfigSets-wide view and control even in the midst
		/// of a single ConfigSUserControl edit action.
		/// </summary>
		public ConnectButtonModeEnum ConnectButtonMode
		{
			get{return m_connectButtonMode;}
			set
			{
				m_connectButtonMode = value;

				// Forwarded to every editor so that switching sets keeps the same Test or Connect
				// behavior.
				foreach(ConfigurationSet singleSet in m_boundConfigurationSets)
				{
					IConfigurationSetUserControl singleControl = singleSet.EditorViewer;
					singleControl.ConnectButtonMode = value;
				}
			}
		}

		/// <summary>
		/// Get the current IConfigurationSetUserControl
		/// </summary>
		public IConfigurationSetUserControl SelectedUserControl
		{
			get
			{
				// Before any selection m_selectedConfigurationSet is null and this throws
				// NullReferenceException.
				return m_selectedConfigurationSet.EditorViewer;
			}
		}

		/// <summary>
		/// Get the current IConfigurationSet
		/// </summary>
		public IConfigurationSet SelectedConfigurationSet
		{
			get
			{
				return m_selectedConfigurationSet;
			}
		}

		/// <summary>
		/// Among the list of child control IConfigurationSetUserControl instances, select the one with the indicated Name property.
		/// It possible several posts share the same name, e.g. default vs. unnamed.
		/// </summary>
		/// <param name = "configSetName">configSetName is presently used to make the most active server config set the presentation default on display.</param>
		public void SelectConfigurationSetByName(string configSetName)
		{
			// Matching is exact and case-sensitive, and only the first match is selected. With no
			// match the current selection is kept and nothing is raised.
			foreach(IConfigurationSet candidate in BoundConfigurationSets)
				if(candidate.Name == configSetName)
				{
					ConfigSetCombo.SelectedItem = candidate;	// this does an event toss through the viewers until the active IConfigurationSet is
					break;										// displayed. Then exiting the loop "removes" ConfigSetCombo ref, not culling it from collection.
				}
		}	// end SelectConfigurationSetByName(string configSetName)
  
		/// <summary>
		/// In the context of abandoning UI interactive edit UI management in this component, this provides a property that
		/// can be checked by an authoring application that decides to bring up more editing screens.
		/// </summary>
		public System.Drawing.Size PreferredSize { get { return m_preferredSize; } }
			
		#endregion interface IConfigurationSetsUserControl implementation
	}

	#endregion base class implementations

	#region resource string retrieval

	internal class StringResourceManager
	{
		static private ResourceManager m_stringResourceManager = null;

        /// <summary>
        /// LocalizedString enables access to localized text strings used in exception thrown by IConfigurationSet derived
        /// classes. 
        /// </summary>
		static public ResourceManager LocalizedString
		{
			get
			{
				// Lazy creation with no locking; two threads could each build a ResourceManager,
				// but both load the same resources, so either result serves.
				if( m_stringResourceManager == null)
				{
					Assembly workingAssembly = Assembly.GetAssembly(typeof(StringResourceManager));
					// The base name must match the embedded LocalizableStrings resource in this
					// assembly, or GetString throws MissingManifestResourceException.
					m_stringResourceManager =	new ResourceManager("Bentley.EngineeringContent.StorageConfiguration.LocalizableStrings", workingAssembly);
				}
				return m_stringResourceManager;
			}
		}

		static public string NullArgText
		{ get {return LocalizedString.GetString("NullArg");}}

		static public string NullEmptyArgText
		{ get{return LocalizedString.GetString("NullEmptyArg");}}
	}

	#endregion resource string retrieval

}	// end namespace Bentley.EngineeringContent.StorageConfiguration
