/*
 * Extends the time of concentration collection with one typed creation method per method kind, so
 * callers get the specific interface and can set its inputs, rather than the base ITcMethod that
 * AddTcMethod returns.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for the Time of Concentration Factory.
  /// </summary>
  public interface ITimeOfConcentrationFactory : ITimeOfConcentrationCollection
  {
    ITR55SheetFlowTcMethod AddTR55SheetFlow();
    ITR55ShallowConcTcMethod AddTR55ShallowConc();
    ITR55ChannelFlowTcMethod AddTR55ChannelFlow();
    /// <summary>
    /// The two Kirpich variants share one return interface, so the method called, not the type,
    /// tells them apart.
    /// </summary>
    IKirpichTcMethod AddKirpichPA();
    IKirpichTcMethod AddKirpichTN();
    IKinematicTcMethod AddKinematicWave();
    IFAATcMethod AddFAA();
    IBransbyWilliamsTcMethod AddBransbyWilliams();
    ICarterTcMethod AddCarter();
    IEspeyWinslowTcMethod AddEspeyWinslow();
    IEaglesonTcMethod AddEagleson();
    IFriendsTcMethod AddFriends();
    IWallingfordTcMethod AddWallingford();
    IKerbyHathawayTcMethod AddKerbyHathaway();
    ILengthAndVelocityTcMethod AddLengthVelocity();
    IUserDefinedTcMethod AddUserDefined();
    IHec22SheetTcMethod AddHec22SheetTcMethod();
    IHec22ShallowConcTcMethod AddHec22ShallowConcTcMethod();
    ISCSLagTcMethod AddSCSLag();
  }
}
