/*
 * Pointer record for one node, with node numbers, a job file offset, hydrograph pointers, node
 * type, diversion, ICPR and outfall flags, a coordinate error code, X, Y and Z coordinates, and
 * CalcPartial.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    using Syrofen.Calculations.HHSolver.Domain;

    public struct NodePointerType
    {
        public int NodeNum;
        public int ICPRnodeNum;
        public int JobFileOffset;
        public int HYGpointerNumUS;
        public int HYGpointerNumDS;
        public int HYGpointerNumINF;
        public NodeType NodeType;
        public int Diversion;
        public int ICPR;
        public int NoOutfall;
        public int CoordError;
        public double Xcoord;
        public double Ycoord;
        public double Zcoord;
        public bool CalcPartial;
    }
}
