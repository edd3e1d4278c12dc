/*
 * Defines a set of integer counters with one property per calculation category, plus a class that
 * implements it. IncrementCountFor maps a CalculationType to its counter and adds one; the
 * constructor zeroes every counter through Initialize. Five counters (nPond, nReach, nSCSuh,
 * nSBUH, nAddLink) have no case in the switch and change only through their setters.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support
{
  /// <summary>
  /// This interface has the same name as the one it extends, one namespace up. Inside this
  /// namespace the simple name resolves to this one, so the base must be fully qualified.
  /// </summary>
  public interface ICalculationTypeConfiguration : Syrofen.Calculations.HHSolver.Domain.ICalculationTypeConfiguration
  {
    int nVolume { get; set; }
    int nOutlet { get; set; }
    int nTc { get; set; }
    int nChannel { get; set; }
    int nCN { get; set; }
    int nC { get; set; }
    int nHydrograph { get; set; }
    int nRoute { get; set; }
    int nNetwork { get; set; }
    int nOther { get; set; }
    int nPond { get; set; }
    int nReach { get; set; }
    int nSCSuh { get; set; }
    int nSBUH { get; set; }
    int nLID { get; set; }
    int nAddLink { get; set; }

    void IncrementCountFor( CalculationType calculationType );
  }

  public class CalculationTypeConfiguration : ICalculationTypeConfiguration
  {
    #region Constructors

    public CalculationTypeConfiguration()
    {
      Initialize();
    }

    #endregion

    #region ICalculationTypeConfiguration Members

    /// <summary>
    /// On a new instance, calling this twice with CalculationType.C leaves nC at 2 and every other
    /// counter at 0.
    /// </summary>
    public void IncrementCountFor( CalculationType calculationType )
    {
      // Unassigned and NetworkElements are listed but change nothing. Any CalculationType value
      // not named here also passes through with no effect.
      switch( calculationType )
      {
        case CalculationType.C:
          this.nC++;
          break;
        case CalculationType.Channel:
          this.nChannel++;
          break;
        case CalculationType.CN:
          this.nCN++;
          break;
        case CalculationType.LID:
          this.nLID++;
          break;
        case CalculationType.Hydrograph:
          this.nHydrograph++;
          break;
        case CalculationType.Network:
          this.nNetwork++;
          break;
        case CalculationType.Other:
          this.nOther++;
          break;
        case CalculationType.Outlet:
          this.nOutlet++;
          break;
        case CalculationType.Route:
          this.nRoute++;
          break;
        case CalculationType.Tc:
          this.nTc++;
          break;
        case CalculationType.Volume:
          this.nVolume++;
          break;
        case CalculationType.Unassigned:
          break;
        case CalculationType.NetworkElements:
          break;
      }
    }

    public int nVolume { get; set; }
    public int nOutlet { get; set; }
    public int nTc { get; set; }
    public int nChannel { get; set; }
    public int nCN { get; set; }
    public int nC { get; set; }
    public int nHydrograph { get; set; }
    public int nRoute { get; set; }
    public int nNetwork { get; set; }
    public int nOther { get; set; }

    /// <summary>
    /// Apart from nLID, the counters in this group are never incremented by IncrementCountFor;
    /// callers must set them directly.
    /// </summary>
    public int nPond { get; set; }
    public int nReach { get; set; }
    public int nSCSuh { get; set; }
    public int nSBUH { get; set; }
    public int nLID { get; set; }
    public int nAddLink { get; set; }

    #endregion

    /// <summary>
    /// Sets all sixteen counters to zero. Int auto-properties already start at zero, so this only
    /// makes the starting state explicit.
    /// </summary>
    private void Initialize()
    {
      nVolume = 0;
      nOutlet = 0;
      nTc = 0;
      nChannel = 0;
      nCN = 0;
      nC = 0;
      nHydrograph = 0;
      nRoute = 0;
      nNetwork = 0;
      nOther = 0;
      nPond = 0;
      nReach = 0;
      nSCSuh = 0;
      nSBUH = 0;
      nLID = 0;
      nAddLink = 0;
    }
  }
}
