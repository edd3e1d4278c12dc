using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Form types of a routed reach's channel section: a channel given as a table, an irregular
    /// cross-section, a circular (pipe) section, or none.
    /// </summary>
    public enum RtRouteChannelTypes
    {
        RtChnNone = DataType.FRMNONE,
        RtChnChannel = DataType.FRMCHNTBL,
        RtChnXSection = DataType.FRMCHNIRREG,
        RtChnSemiCircular = DataType.FRMCHNCIR
    }
}
