using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// The values of the Oracle login (HmOracleConnectionForm): the connection given as an Oracle
    /// easy-connect string ("host:port/service", or the service name alone), the user, the password
    /// and whether only the user's own tables are listed. Its callers are the Oracle source and the
    /// model builder windows.
    /// </summary>
    public class HmOracleConnectionFormModel
    {
        public HmOracleConnectionFormModel(string userName, string password, string connectionInfoString, bool allowHostChanges, bool retrieveOnlyUserTables)
        {
            UserName = userName;
            Password = password;
            AllowHostChanges = allowHostChanges;
            RetrieveOnlyUserTables = retrieveOnlyUserTables;
            ConnectionInfoString = connectionInfoString;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RetrieveOnlyUserTables { get; set; }

        /// <summary>False when only the password is asked for (the connection is that of an existing link).</summary>
        public bool AllowHostChanges { get; private set; }

        public bool UseOnlyServiceName { get; set; }
        public string HostName { get; set; }
        public int Port { get; set; }
        public string ServiceName { get; set; }

        /// <summary>
        /// The easy-connect string of host, port and service, or the service name alone; setting it
        /// splits it back into its parts.
        /// </summary>
        public string ConnectionInfoString
        {
            get
            {
                if (UseOnlyServiceName)
                    return ServiceName;
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1}/{2}", HostName, Port, ServiceName);
            }
            set
            {
                string text = (value ?? string.Empty).Trim();
                if (text.StartsWith("//"))
                    text = text.Substring(2);
                int slash = text.IndexOf('/');
                if (slash < 0)
                {
                    UseOnlyServiceName = true;
                    HostName = string.Empty;
                    Port = 0;
                    ServiceName = text;
                    return;
                }
                UseOnlyServiceName = false;
                ServiceName = text.Substring(slash + 1);
                string hostPort = text.Substring(0, slash);
                int colon = hostPort.LastIndexOf(':');
                int port = 0;
                if (colon >= 0)
                {
                    int.TryParse(hostPort.Substring(colon + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out port);
                    hostPort = hostPort.Substring(0, colon);
                }
                HostName = hostPort;
                Port = port;
            }
        }

        /// <summary>Logs on with the values entered and gives the error text when that fails.</summary>
        public bool TestConnection(out string errorMessage)
        {
            return HmOracleExternalDatabaseType.TestConnection(UserName, Password, ConnectionInfoString, out errorMessage);
        }

        /// <summary>
        /// Inside a GIS or CAD host the Oracle storage assembly is not found by the host's probing, so
        /// it is loaded from beside the model builder.
        /// </summary>
        public void LoadAssemblies(bool isPlatformArcGISOrAutoCAD)
        {
            if (!isPlatformArcGISOrAutoCAD)
                return;
            string folder = Path.GetDirectoryName(typeof(HmOracleConnectionFormModel).Assembly.Location);
            string path = Path.Combine(folder, "Bentley.EngineeringContent.Storage.Oracle.dll");
            if (File.Exists(path))
                Assembly.LoadFrom(path);
        }
    }
}
