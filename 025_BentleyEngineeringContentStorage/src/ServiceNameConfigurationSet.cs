using System;
using System.Windows.Forms;


using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.Oracle;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Schema;



namespace Bentley.EngineeringContent.StorageConfiguration.Oracle
{
/// <summary>
/// Configuration set for ECOracleRelationalStorageSession
///   VersionName          (30 chars)
///   VersionDescription   (1000 chars)
///   UserName             (30 chars)
///   ServiceName
/// </summary>
public class ServiceNameConfigurationSet : ConfigurationSet
{
    /// <summary>
    /// Null means not connected. GetPermanentStorageSession and ECSchemaUpdater refuse to work
    /// until Connect has succeeded.
    /// </summary>
    private ServiceNameEditControl  m_serviceNameConnectControl;
    private ECOracleRelationalStorageSession m_relationalSession;

    /// <summary>
    /// Constructor for ServiceNameConfigurationSet.
    /// </summary>
    public ServiceNameConfigurationSet()
    {
        // A single editor is built and bound to this set for its lifetime. EditorViewer hands out
        // this same instance.
        m_serviceNameConnectControl = new ServiceNameEditControl
            (this, EditControlFieldAccessEnum.AllUpdateable, 
            ConnectButtonModeEnum.Test);
        
        m_relationalSession = null;
        // Fixed at construction. The ConfigurationSetType setter throws, so this value cannot
        // change.
        m_type = "OracleServiceName";
    }

    /// <summary>
    /// Configuration set type
    /// </summary>
    public override string ConfigurationSetType
    {
        get { return m_type;  }
        set 
        {
            String msg = StringResourceManager.LocalizedString.GetString("SetTypeNotSupported");
            throw new NotImplementedException(msg);
        }
    }

    /// <summary>
    /// Version name maximum length
    /// </summary>
    public override int VersionNameMaxLength
    {
        get { return 30; }
    }

    /// <summary>
    /// Version description maximum length
    /// </summary>
    public override int VersionDescriptionMaxLength
    {
        get { return 1000; }
    }

    /// <summary>
    /// User control for editing this configuration.
    /// </summary>
    public override IConfigurationSetUserControl EditorViewer
    {
        get
        {
            // Refreshes the boxes from the set's current properties, so changes made to the set
            // since the editor was built show up.
            m_serviceNameConnectControl.Synchronize();
            return m_serviceNameConnectControl;
        }
    }

    /// <summary>
    /// Checks if the configuration set can apply
    /// the specific set of properties without error.
    /// </summary>
    public override void Validate()
    {
        // Checks run in order and the first failure throws. A null value counts the same as an
        // empty one. The password is not checked here.
        if (Name == null || Name.Equals(String.Empty))
        {
            throw ( new Exception(StringResourceManager.LocalizedString.GetString("PleaseProvideConfigSetName")) );
        }

        // A name such as "A#1" is rejected.
        if (Name.IndexOf( '#' ) >= 0)
        {
            throw ( new Exception(StringResourceManager.LocalizedString.GetString("NameContainsIllegalCharacter") +
                                       " '#'") );
        }

        if (ServiceName == null || ServiceName.Equals(String.Empty))
        {
            throw ( new Exception(StringResourceManager.LocalizedString.GetString("PleaseProvideServiceName")) );
        }
        if (UserName == null || UserName.Equals(String.Empty))
        {
            throw ( new Exception(StringResourceManager.LocalizedString.GetString("PleaseProvideUserName")) );
        }
    }

    /// <summary>
    /// Test connects this configuration set with the provided authentication info.
    /// </summary>
    public override void TestConnect( string password )
    {
        // Opens a throwaway session and releases it at once. m_relationalSession is not touched,
        // so an existing connection stays as it was.
        try
        {
            // attempt to connect to the database based on connection parameters
            ECOracleRelationalStorageSession tempSession = new ECOracleRelationalStorageSession( UserName, password, ServiceName );
            tempSession.ReleaseResources();
        }
        catch( Exception e )
        {
            String msg = StringResourceManager.LocalizedString.GetString("DatabaseConnectFailed");
            // The localized text is formatted with the inner message as argument 0. The original
            // exception is kept as InnerException.
            String msg2 = String.Format(msg, e.Message );
            throw new ApplicationException( msg2, e );
        }
    }

    /// <summary>
    /// Gets a permanent storage session which corresponds to this IECConfigurationSet.
    /// </summary>
    /// <param name="ecSchema">Schema of the storage session.</param> 
    public override IECObjectToPermanentStorage GetPermanentStorageSession( IECSchema ecSchema )
    {
        // make sure this config set object is connected
        if (m_relationalSession == null)
        {
            String msg = StringResourceManager.LocalizedString.GetString("NoConnectionExists");
            throw ( new Exception(msg) );
        }

        // Each call builds a new wrapper over the same shared session.
        IECObjectToPermanentStorage storageSession =
            new ECObjectToRelationalStorage(ecSchema, m_relationalSession);

        return ( storageSession );
    }

    /// <summary>
    /// Gets an updatable schema updater session which corresponds to this IECConfigurationSet.
    /// </summary>
    public override IECSchemaUpdater ECSchemaUpdater
    {
        get 
        {
            // make sure this config set object is connected
            if (m_relationalSession == null)
            {
                String msg = StringResourceManager.LocalizedString.GetString("NoConnectionExists");
                throw ( new Exception(msg) );
            }

            IECSchemaUpdater   schemaUpdater =
                new ECSchemaUpdater(m_relationalSession);

            return ( schemaUpdater );
        }
    }


    /// <summary>
    /// Connects to the permanent storage defined by the Properties of this IECConfigurationSet
    /// using the supplied password for the user of this configuration set.
    /// </summary>
    /// <param name="password">Password of the configured user.</param> 
    public override void Connect( string password )
    {
        // disconnect from current connection (this will first check to make sure connection is active ...
        ReleaseConnection();

        // and then reconnect with new settings
        try
        {
            // ReleaseConnection has already run, so if this throws the set is left disconnected
            // rather than on its old session.
            m_relationalSession = new ECOracleRelationalStorageSession( UserName, password, ServiceName );
        }
        catch( Exception e )
        {
            String msg = StringResourceManager.LocalizedString.GetString("DatabaseConnectFailed");
            String msg2 = String.Format(msg, e.Message);
            throw new ApplicationException (msg2, e);
        }
    }

    /// <summary>
    /// Connection string for this ECConfigurationSet.
    /// </summary>
    public override string ConnectionString
    {
        get
        {
            // Only the service name is included; user and password are not part of it.
            string connectionString = ServiceName;

            return ( connectionString );
        }
    }

    /// <summary>
    /// Releases the connection held by this IECConfigurationSet.
    /// </summary>
    public override void ReleaseConnection()
    {
        if (m_relationalSession != null)
        {
            m_relationalSession.ReleaseResources();
            // Cleared so a second release does nothing, and later session requests report that no
            // connection exists.
            m_relationalSession = null;
        }
    }
    /// <summary>
    /// Service Name property for the connection parameters.
    /// </summary>
    public String ServiceName
    {
        // Yields null when the stored value is not a string. Validate treats that as missing.
        get { return (ConnectionParameters["ServiceName"] as String); }
        set 
        {
            // Remove comes before Add so that setting the value again replaces it rather than
            // adding the same key twice.
            ConnectionParameters.Remove("ServiceName");
            ConnectionParameters.Add("ServiceName",value);
        }
    }
}





}
