using Syrofen.Calculations.GVFSolver.Design;

namespace Syrofen.Calculations.Melrevik
{
    /// <summary>
    /// The design warning codes the engine data reader, their only caller, turns into notifications. The
    /// velocity and slope codes are the ones 084's designer gives (DesignWarningTypes); the other codes, which
    /// 084's designer never gives, share no value with its codes.
    /// </summary>
    public static class Design_GVFWarningTypes
    {
        public const int GVFW_MINSLOPE = (int)DesignWarningTypes.MismatchMinSlope;
        public const int GVFW_MINVEL = (int)DesignWarningTypes.MismatchMinVelocity;
        public const int GVFW_MAXVEL = (int)DesignWarningTypes.MismatchMaxVelocity;

        public const int GVFW_FROUDE = 100101;
        public const int GVFW_MAXDEPTH = 100102;
        public const int GVFW_MINDEPTH = 100103;
        public const int GVFW_MINSTARTDEPTH = 100104;
        public const int GVFW_NON_EXISTENT_PIPE = 100105;
        public const int GVFW_UNREFERENCED_ELEVATION = 100106;
        public const int GVFW_USE_DESIGN_FREEBOARD = 100107;
        public const int GVFW_PCT_CAP_EXCEEDED = 100108;
        public const int GVFW_INLET_NET_INFLOW = 100109;
        public const int GVFW_DES_MAXSHIELDS = 100110;
        public const int GVFW_EXCEEDED_ASSIMPTOTIC_SLOPE = 100111;
        public const int GVFW_BELOW_NORMAL_DEPTH_LINE = 100112;
        public const int GVFW_COMPOUND_DISCH_WGD = 100113;
        public const int GVFW_COMPOUND_SPD_WGD = 100114;
        public const int GVFW_PS_WS_INCONSISTENT = 100115;
        public const int GVFW_MINADCOV = 100116;
        public const int GVFW_EXCEED_MAXSURFACE_SLOPE = 100117;
        public const int GVFW_DES_OVERWIDE = 100118;
        public const int GVFW_OVERSTEEP = 100119;
        public const int GVFW_USE_CATFLOW = 100120;
    }
}
