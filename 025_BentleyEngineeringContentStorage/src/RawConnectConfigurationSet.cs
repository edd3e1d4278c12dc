using System;
using System.Data;
using System.Windows.Forms;

using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.Oracle;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;

using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Schema;

namespace Bentley.EngineeringContent.StorageConfiguration.Oracle
{
	/// <summary>
	/// This class represents the configuration data for the ECOracleRelationalStorageSession
	/// storage session.
	/// </summary>

	public class RawConnectConfigurationSet : ConfigurationSet
	{
		private RawConnectEditControl m_rawConnectControl;
		private ECOracleRelationalStorageSession m_relationalSession;

		public RawConnectConfigurationSet() : base()
		{
			// The control's constructor calls Synchronize, which reads this set's name,
			// description, host, port, service and user name. m_type is assigned only after that
			// call returns.
			m_rawConnectControl = new RawConnectEditControl(
				this, EditControlFieldAccessEnum.AllUpdateable, ConnectButtonModeEnum.Test);

			m_relationalSession = null;
			m_type = "OracleRawConnect";
		}

		/// <summary>
		/// The type of this configuration set.  The type cannot be changed.
		/// </summary>
		public override string ConfigurationSetType
		{
			get
			{
				return m_type;
			}
			set
			{
				// The type is fixed by the constructor, so this setter always throws.
				string msg = StringResourceManager.LocalizedString.GetString(
					"SetTypeNotSupported");

				throw new NotImplementedException (msg);
			}
		}

		/// <summary>
		/// The maximum length of a version name.
		/// </summary>
		public override int VersionNameMaxLength
		{
			get
			{
				return 30;
			}
		}

		/// <summary>
		/// The maximum length of a version description.
		/// </summary>
		public override int VersionDescriptionMaxLength
		{
			get
			{
				return 1000;
			}
		}

		/// <summary>
		/// Returns the control used to edit and view this configuration set, synchronized
		/// with the current values.
		/// </summary>
		public override IConfigurationSetUserControl EditorViewer
		{
			get
			{
				// The control is refreshed on every access, so values set through properties since
				// the last refresh are shown.
				m_rawConnectControl.Synchronize();
				return m_rawConnectControl;
			}
		}

		/// <summary>
		/// This method validates the control.  If all (required) fields are okay, then
		/// return true, otherwise throw a descriptive exception.
		/// </summary>
		public override void Validate()
		{
			// The checks run in this order and stop at the first failure, so only one message is
			// shown. Only null or empty values fail, which means whitespace-only values pass. The
			// password is not checked here.
			if (Name == null || Name.Equals(String.Empty))
			{
				string msg = StringResourceManager.LocalizedString.GetString(
					"PleaseProvideConfigSetName");

				throw new Exception (msg);
			}

			if (Name.IndexOf('#') >= 0)
			{
				string tmpMsg = StringResourceManager.LocalizedString.GetString(
					"NameContainsIllegalCharacter");
				string msg = tmpMsg + " '#'";

				throw new Exception (msg);
			}

			if (Host == null || Host.Equals(String.Empty))
			{
				string msg = StringResourceManager.LocalizedString.GetString(
					"PleaseProvideHostName");

				throw new Exception (msg);
			}

			if (Port == null || Port.Equals(String.Empty))
			{
				string msg = StringResourceManager.LocalizedString.GetString(
					"PleaseProvidePort");

				throw new Exception (msg);
			}

			if (RemoteServiceName == null || RemoteServiceName.Equals(String.Empty))
			{
				string msg = StringResourceManager.LocalizedString.GetString(
					"PleaseProvideRemoteServiceName");

				throw new Exception (msg);
			}

			if (UserName == null || UserName.Equals(String.Empty))
			{
				string msg = StringResourceManager.LocalizedString.GetString(
					"PleaseProvideUserName");

				throw new Exception (msg);
			}

		}

		/// <summary>
		/// Open a connection with the parameters set.  This is a test connection and
		/// the connection is released immediately.  If successful, nothing is returned.
		/// </summary>
		public override void TestConnect(string password)
		{
			string connectString = GenerateConnectString();

			try
			{
				ECOracleRelationalStorageSession session =
					new ECOracleRelationalStorageSession(UserName, password, connectString);

				// The session is released as soon as it opens. An exception from the constructor
				// or from ReleaseResources is reported in the same way as a failed login.
				session.ReleaseResources();
			}
			catch (Exception e)
			{
				string msg0 = StringResourceManager.LocalizedString.GetString(
					"DatabaseConnectFailed");

				// The localized text needs a {0} placeholder for the inner message. The original
				// exception is kept as InnerException.
				string msg = string.Format(msg0, e.Message);

				throw new ApplicationException (msg, e);
			}
		}

		/// <summary>
		/// Open a Connection with the parameters set.
		/// </summary>
		public override void Connect(string password)
		{
			string connectString = GenerateConnectString();

			// Any held session is released before the new one opens, so at most one session is
			// ever held. If the new login then fails, the old session is already gone and no
			// connection remains.
			ReleaseConnection();

			try
			{
				m_relationalSession = new ECOracleRelationalStorageSession(
					UserName, password, connectString);
			}
			catch (Exception e)
			{
				string msg0 = StringResourceManager.LocalizedString.GetString(
					"DatabaseConnectFailed");

				string msg = string.Format(msg0, e.Message);

				throw new ApplicationException (msg, e);
			}
		}

		/// <summary>
		/// Return a storage session to the underlying connection.  The caller
		/// is responsible for releasing the session after use.  An EC schema
		/// must be specified for the storage session.
		///
		/// The storage session returned will be after calling Connect().
		/// </summary>
		public override IECObjectToPermanentStorage GetPermanentStorageSession(
			IECSchema ecSchema)
		{
			if (m_relationalSession == null)
			{
				string msg = StringResourceManager.LocalizedString.GetString(
					"NoConnectionExists");

				throw new Exception (msg);
			}

			// Every storage object built here shares the one held session. A later
			// ReleaseConnection or Connect releases the session underneath it too.
			IECObjectToRelationalStorage storageSession =
				new ECObjectToRelationalStorage(
					ecSchema, m_relationalSession);

			return storageSession;
		}

		/// <summary>
		/// Return the storage session that can be used to update EC schemas.  The caller
		/// is responsible for releasing the session after use.
		///
		/// The storage session returned will be after calling Connect().
		/// </summary>
		public override IECSchemaUpdater ECSchemaUpdater
		{
			get
			{
				if (m_relationalSession == null)
				{
					string msg = StringResourceManager.LocalizedString.GetString(
						"NoConnectionExists");

					throw new Exception (msg);
				}

				// Like the storage sessions, the updater shares the held session and is affected
				// by a later ReleaseConnection or Connect.
				IECSchemaUpdater schemaUpdater = new ECSchemaUpdater(
					m_relationalSession);

				return schemaUpdater;
			}
		}

		/// <summary>
		/// Generate and return a connect string for the underlying connection.  The
		/// connection does not have to exists.  The connect string can be used later
		/// when opening storage sessions.
		/// </summary>
		public override string ConnectionString
		{
			get
			{
				return GenerateConnectString();
			}
		}

		private string GenerateConnectString()
		{
			string connectString0 =
				"(DESCRIPTION = " +

				"(ADDRESS_LIST = " +
				"(ADDRESS = (PROTOCOL = TCP)(HOST = {0})(PORT = {1}))" + // Host, Port
				")" +

				"(CONNECT_DATA = " +
				"(SERVICE_NAME = {2})" + // Database
				")" +

				")";

			// Values are inserted as typed, and Port is never checked to be numeric. A null value
			// formats as empty text. For example, Host "dbsrv", Port "1521" and service "ORCL"
			// give "(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = dbsrv)(PORT
			// = 1521)))(CONNECT_DATA = (SERVICE_NAME = ORCL)))".
			string connectString = String.Format(
				connectString0, Host, Port, RemoteServiceName);

			return connectString;
		}

		/// <summary>
		/// If connect has been called, then this method will release
		/// the connection manually.
		/// </summary>
		public override void ReleaseConnection()
		{
			if (m_relationalSession != null)
			{
				m_relationalSession.ReleaseResources();
				m_relationalSession = null;
			}
		}

		public string Host
		{
			set
			{
				// Removing first means an existing entry is replaced rather than added a second
				// time.
				ConnectionParameters.Remove("Host");
				ConnectionParameters.Add("Host", value);
			}
			get
			{
				// A missing key gives null, and Validate reports null as a missing value.
				string value = ConnectionParameters["Host"] as string;
				return value;
			}
		}
		public string Port
		{
			set
			{
				ConnectionParameters.Remove("Port");
				ConnectionParameters.Add("Port", value);
			}
			get
			{
				string value = ConnectionParameters["Port"] as string;
				return value;
			}
		}
		public string RemoteServiceName
		{
			set
			{
				ConnectionParameters.Remove("RemoteServiceName");
				ConnectionParameters.Add("RemoteServiceName", value);
			}
			get
			{
				string value = ConnectionParameters["RemoteServiceName"] as string;
				return value;
			}
		}
	}
}
