// Stand-in for the native half of this mixed-mode module: the global functions of the C++/CLI
// Module1 and GeometryConverter's SDO_GEOMETRY half, which read and build SDO_GEOMETRY objects in
// OCI's object cache over a live connection. There is no Oracle server or OCI client here (see
// OCI.StandIn.cs): no SDO_GEOMETRY is ever built or read, and each such call refuses with the
// stand-in's SQLException. The plain helpers (table names, sub-feature keys) do their real work.
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.Oracle;
using Bentley.Ogc.Geometry;

internal static unsafe class Module1
{
    /// <summary>Frees a native array of the OCI half; none is ever allocated here.</summary>
    internal static void bxp(void* block)
    {
    }

    /// <summary>
    /// Prepares a statement over a connection (SQLWrapper's native CreateStatement); there is no
    /// connection here, so it refuses as the OCI half does with no server.
    /// </summary>
    internal static Statement* bmh(Connection* connection, char* statement)
    {
        throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
    }

    /// <summary>Releases a statement made by bmh; as none is ever made, there is nothing to release.</summary>
    internal static void bmi(Connection* connection, Statement* statement)
    {
    }

    /// <summary>
    /// Splits "OWNER.TABLE" into the table name (returned) and its owner (qualifier). A name without
    /// an owner keeps the qualifier it was given.
    /// </summary>
    internal static string UnqualifyTable(string tableName, ref string qualifier)
    {
        int dot = tableName.LastIndexOf('.');
        if (dot < 0)
        {
            return tableName;
        }
        qualifier = tableName.Substring(0, dot);
        return tableName.Substring(dot + 1);
    }

    /// <summary>
    /// Gives a struct value its parent's key values as its sub-feature keys: the properties of the
    /// struct class's foreign key(s), in order.
    /// </summary>
    internal static void bnq(IECStructValue structInstance, IECNamedValueContainer parent, IList<string> pkValues)
    {
        IList<ForeignKeyPropertyNameList> foreignKeys;
        if (!KeyConstraintHelper.TryGetForeignKeyPropertyNames(structInstance.ClassDefinition, out foreignKeys))
        {
            return;
        }
        foreach (ForeignKeyPropertyNameList names in foreignKeys)
        {
            for (int index = 0; index < names.Count && index < pkValues.Count; ++index)
            {
                IECPropertyValue keyValue = structInstance.FindPropertyValue(names[index], true, false, false);
                if (null != keyValue)
                {
                    keyValue.StringValue = pkValues[index];
                }
            }
        }
    }
}

namespace Bentley.EngineeringContent.Storage.Oracle
{
    /// <summary>GeometryConverter's SDO_GEOMETRY half (OCI object cache); refuses, as no connection exists.</summary>
    public partial class GeometryConverter
    {
        private unsafe Connection* m_nativeConnection;

        public GeometryConverter()
        {
        }

        public unsafe void SetConn(Connection* connection)
        {
            m_nativeConnection = connection;
        }

        public unsafe SDO_GEOMETRY_TYPE* ConstructSDOGeometry(IOgcGeometry ogcGeom, int srid, int numDimensions)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }

        public unsafe SDO_GEOMETRY_TYPE* Construct3dBoundingBox(IOgcPoint lowerLeft, IOgcPoint upperRight, int srid)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }

        public unsafe IOgcGeometry ConstructIOgcGeometry(SDO_GEOMETRY_TYPE* sdoGeom)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }
    }

    /// <summary>The native copy of an SDO_GEOMETRY into the wrapper; there is none to copy here.</summary>
    public partial class SDOGeometryWrapper
    {
        internal unsafe SDOGeometryWrapper(SDO_GEOMETRY_TYPE* geometry, GeometryConverter converter)
        {
            throw new SQLException(SQLWrapper.NoServer, SQLException.NoListener);
        }
    }
}
