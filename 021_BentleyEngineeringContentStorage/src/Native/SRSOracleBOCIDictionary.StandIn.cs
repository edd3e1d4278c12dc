// Stand-in for the native half of SRSOracleBOCIDictionary (the C++/CLI members that read Oracle's
// MDSYS coordinate-system tables over the dictionary's OCI connection). There is no Oracle server
// or OCI client here (see OCI.StandIn.cs): every lookup prepares its query through the managed
// CreateStatement, which refuses (ApplicationException with OCI's "no server" text), so no WKT,
// datum, unit or ellipsoid code is ever read.
using Bentley.Ogc;

namespace Bentley.EngineeringContent.Storage.Oracle
{
    public partial class SRSOracleBOCIDictionary
    {
        public override string GetWKTFromSRID(string SRID)
        {
            RunLookup("SELECT WKTEXT FROM MDSYS.CS_SRS WHERE SRID = :1");
            return null;
        }

        public override bool IsDatumKnown(string datumCode)
        {
            RunLookup("SELECT DATUM_ID FROM MDSYS.SDO_DATUMS WHERE DATUM_ID = :1");
            return false;
        }

        protected override IOgcUnit LoadDistanceUnit(string pi_Code)
        {
            RunLookup("SELECT UOM_ID, CONVERSION_FACTOR FROM MDSYS.SDO_DIST_UNITS WHERE UOM_ID = :1");
            return null;
        }

        protected override IOgcUnit LoadAngleUnit(string pi_Code)
        {
            RunLookup("SELECT UOM_ID, CONVERSION_FACTOR FROM MDSYS.SDO_ANGLE_UNITS WHERE UOM_ID = :1");
            return null;
        }

        protected override void LoadEllipsoidCodeCache()
        {
            RunLookup("SELECT ELLIPSOID_ID, ELLIPSOID_NAME FROM MDSYS.SDO_ELLIPSOIDS");
        }

        /// <summary>Prepares and releases the query; preparing refuses, as no connection exists.</summary>
        private unsafe void RunLookup(string sql)
        {
            Statement* statement = CreateStatement(sql);
            TerminateStatement(statement);
        }
    }
}
