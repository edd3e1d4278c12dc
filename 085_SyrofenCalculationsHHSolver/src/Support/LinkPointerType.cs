/*
 * Pointer record for one link, with link numbers, a job file offset, upstream, downstream and
 * infiltration hydrograph pointers, link type, diversion and ICPR flags, end node numbers and a
 * CalcPartial flag.
 */
namespace Syrofen.Calculations.HHSolver.Support
{
    using Syrofen.Calculations.HHSolver.Domain;

    public struct LinkPointerType
    {
        public int LinkNum;
        public int IcprLinkNum;
        public int JobFileOffset;
        public int HYGpointerNumUS;
        public int HYGpointerNumDS;
        public int HYGpointerNumINF;
        public LinkType LinkType;
        public int Diversion;
        public int ICPR;
        public int NodeNumUS;
        public int NodeNumDS;
        public bool CalcPartial;
    }
}
