/*
 * Defines the callback type that returns an IHydrograph for an owner, an id and a HYGnum.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public delegate Syrofen.Calculations.HHSolver.Domain.IHydrograph GetHydrographDelegate(System.Int32 ownerID, System.Int32 id, System.Int32 HYGnum);
}
