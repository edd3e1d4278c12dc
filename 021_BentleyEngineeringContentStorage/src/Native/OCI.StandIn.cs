// Stand-in for the native half of this mixed-mode module: Oracle's OCI client (the OCI handles, the
// SDO_GEOMETRY object type and the maker's native SQLWrapper over them), which is linked natively and
// talks to an Oracle server that these machines don't run. No server is reached: every connection is
// refused with an SQLException saying so, and as no connection is ever handed out, the statement and
// geometry calls that need one refuse the same way.
using System;

namespace Bentley.EngineeringContent.Storage.Oracle
{
    /// <summary>OCI's opaque handles and records; none is ever handed out here.</summary>
    public struct Connection { }
    public struct OCIEnv { }
    public struct OCIError { }
    public struct OCISvcCtx { }
    public struct OCIType { }
    public struct OCIColl { }
    public struct OCINumber { }
    public struct SDO_GEOMETRY_TYPE { }

    /// <summary>The native error of the OCI half, carrying its text and code.</summary>
    public partial class SQLException : Exception
    {
        /// <summary>ORA-12541: the text OCI gives when no listener answers.</summary>
        internal const int NoListener = 12541;

        internal SQLException(string text, int errorCode) : base(text)
        {
            m_text = text;
            m_errorCode = errorCode;
        }

        internal unsafe SQLException(OCIError* err)
            : this(SQLWrapper.NoServer, NoListener)
        {
        }
    }

    /// <summary>The native connection and statement calls over OCI.</summary>
    internal static unsafe class SQLWrapper
    {
        internal const string NoServer = "ORA-12541: no Oracle server is reachable here (the OCI client is not available)";

        /// <summary>Would log on to the server named by the connect string; there is none, so it refuses.</summary>
        internal static Connection* CreateConnection(char* userName, char* password, char* connectString)
        {
            throw new SQLException(NoServer + " (" + new string(connectString) + ")", SQLException.NoListener);
        }

        internal static Statement CreateStatement(Connection* connection, char* sql)
        {
            throw new SQLException(NoServer, SQLException.NoListener);
        }

        internal static void TerminateStatement(Connection* connection, Statement statement)
        {
            throw new SQLException(NoServer, SQLException.NoListener);
        }

        internal static void TerminateConnection(Connection* connection, uint mode)
        {
            // No connection was ever made, so none is held.
        }
    }

    /// <summary>The native statement: bound and run over a connection, of which there is none.</summary>
    internal unsafe partial class Statement
    {
        public void BindStream(uint paramIndex, int type, uint length, void* streamHandle)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }

        public void SetValue(uint paramIndex, byte[] val)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }

        public void SetValue(uint paramIndex, string val)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }
    }
}
