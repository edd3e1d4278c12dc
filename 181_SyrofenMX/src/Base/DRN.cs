/*
 * Collects the integer-coded option sets for drainage data as enums nested in DRN, so callers
 * write DRN.NodeType and the like. These cover computation, flow and time-of-concentration
 * methods, conduit and node shapes, node, pipe and connection kinds, materials, junction losses
 * and inlet location. Each member has an explicit number, so values cast to or from stored
 * integers depend on these numbers staying fixed. A cast from a number that no member holds gives
 * an unnamed value and no error.
 */
namespace Syrofen.MX.Base
{
    public class DRN
    {
        public enum CompMethod
        {
            /// <summary>
            /// Numbering starts at 1, so default(CompMethod), which is 0, matches no member.
            /// </summary>
            ID_COLEBROOKWHITE = 1,
            ID_MANNINGS = 2
        }

        public enum Conduitshape
        {
            ARCH = 0,
            BOX = 1,
            CIRCULAR = 2,
            ELLIPTICAL = 3,
            PIPEARCH = 4,
            SHAPE_IS_DITCH = 5
        }

        public enum ConnectionType
        {
            Pipe = 1,
            PervImperv = 2,
            Gutter = 3
        }

        public enum FlowMethod
        {
            ID_RATIONAL = 0,
            ID_TIMEAREA = 1,
            ID_MODIFIEDRATIONAL = 2
        }

        public enum Hec22Bench
        {
            FULL = 0,
            HALF = 1,
            FLAT = 2
        }

        public enum InletLocation
        {
            OnGrade = 0,
            InSag = 1
        }

        public enum JunctionLoss
        {
            SPECIFIED = 0,
            SELECTED = 1,
            HEC22 = 2
        }

        public enum NodeShape
        {
            CIRCULAR = 1,
            RECTANGULAR = 2
        }

        /// <summary>
        /// Numbers run without a gap from 0 to 18.
        /// </summary>
        public enum NodeType
        {
            OPENCHANNEL_POINT = 0,

            JUNCTION = 1,
            GRATED = 2,

            SIDEENTRY = 3,
            GRATEDSIDEENTRY = 4,

            HEADWALL = 5,
            GULLY = 6,
            BEND = 7,

            SPECIAL = 8,

            DOUBLESIDEENTRY = 9,
            ENDPIPE = 10,
            GULLY_CUSTOM_CONNECT = 11,
            GULLY_225DEG_CONNECT = 12,
            GULLY_450DEG_CONNECT = 13,
            GULLY_900DEG_CONNECT = 14,
            OUTFALL = 15,

            // Kinds the node importer (MXNodeImporter) names that no code above is: junction
            // chambers, drop junctions and interceptor inlets.
            J_CHAMBER = 16,
            J_DROP = 17,
            INTERCEPTOR = 18
        }

        public enum PipeMaterial
        {
            /// <summary>
            /// No member has the value 2.
            /// </summary>
            REINFORCED_CONCRETE = 1,
            PLASTIC = 3,
            CONCRETE = 4,
            PRESTRESSED_CONCRETE = 5,
            VITRIFIED = 6,
            PRECAST_CONCRETE = 7
        }

        public enum PipeType
        {
            SEWER = 0,
            CHANNEL = 1,
            CULVERT = 2
        }

        public enum TcMethod
        {
            AUTO = 0,
            OVERRIDE = 1
        }

        public enum TimeOfConcMethod
        {
            RATIONAL = 0,
            KINEMATICWAVE = 1,
            FRIENDS = 2
        }

        public enum TrueFalse
        {
            /// <summary>
            /// FALSE is 0 and TRUE is 1, the same as converting a bool to an int.
            /// </summary>
            FALSE = 0,
            TRUE = 1
        }
    }
}
