/*
 * Finds the slope at which one barrel of a conduit carries its share of the discharge at a given
 * velocity. CalculateSlopeForVelocity splits the conduit's discharge across its barrels and writes
 * that per-barrel flow into the conduit's section. It then casts the section to the concrete type
 * named by ConduitShape and calls that type's CalculateSlopeGivenVelocity. It returns -1 when the
 * per-barrel flow is too small and NaN for shapes it does not handle, so callers must check for
 * both before treating the result as a slope.
 */
using Syrofen;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Calculations.GVFSolver.Design {
	/// <summary>
	/// Holds no state, so one instance can serve any number of conduits.
	/// </summary>
	public class ConduitSlopeCalculator {

		public ConduitSlopeCalculator() {
		}

		public double CalculateSlopeForVelocity(GVFConduit conduit, double velocity) {
			// Per-barrel discharge: for example 6.0 over 3 barrels gives 2.0, and that is the flow
			// each section case below is solved for.
			double barDischarge = conduit.Discharge/conduit.NumOfBarres;
			// Flows under 1e-05 return the sentinel -1 instead of a slope; 0.00003 over 4 barrels
			// is 0.0000075 and stops here, before the section is changed.
			if (barDischarge< 1e-05) {
				return - 1;
			}
			// This value stays on the section object after the method returns, so later readers of
			// FlowDischarge see the per-barrel flow rather than the total.
			conduit.ConduitSection.FlowDischarge = barDischarge;

			double slope;
			// Each case casts ConduitSection to the class matching ConduitShape, and if the
			// section is of another type the cast throws InvalidCastException, which only the
			// circular case catches. Argument order differs by shape: box passes span before rise,
			// ellipse and modified basket handle pass rise before span, irregular sections pass
			// widths and elevations, and pipe arch passes its geometry first with roughness and
			// velocity after.
			switch (conduit.ConduitShape) {
                case ConduitShapeEnum.BasketHandleConduitType:
					slope = ((BasketHandleTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.BoxConduitType:
					slope = ((BoxSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Span, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
				case ConduitShapeEnum.CatenaryConduitType:
					slope = ((CatenaryArchTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.CircularConduitType:
					// Any exception in the circular case, whether from the cast or from the slope
					// solution, becomes NaN; the other shapes let exceptions reach the caller.
					try {
						slope = ((CircularSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					} catch {
						return double.NaN;
					}
					break;
                case ConduitShapeEnum.EggConduitType:
					slope = ((EggTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.EllipseConduitType:
					slope = ((EllipseSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, conduit.ConduitSection.Span, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.GothicConduitType:
					slope = ((GothicTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.HorseshoeConduitType:
					slope = ((HorseshoeTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    slope = ((IrregularClosedSection)conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, ((IrregularClosedSection)conduit.ConduitSection).Widths, ((IrregularClosedSection)conduit.ConduitSection).Elevations, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.ModBasketHandleConduitType:
					slope = ((ModifiedBasketHandleSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, conduit.ConduitSection.Span, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.PipeArchConduitType:
					slope = ((PipeArchSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Rise, conduit.ConduitSection.Span, ((PipeArchSection) conduit.ConduitSection).FlowArea, ((PipeArchSection) conduit.ConduitSection).BottomRadiusInFeet, ((PipeArchSection) conduit.ConduitSection).BottomDistanceInFeet, ((PipeArchSection) conduit.ConduitSection).CornerRadiusInFeet, ((PipeArchSection) conduit.ConduitSection).TopRadiusInFeet, conduit.ConduitSection.Roughness, velocity, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.SemiCircularConduitType:
					slope = ((SemiCircularTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
                case ConduitShapeEnum.SemiEllipseConduitType:
					slope = ((SemiEllipticalTableBasedSection) conduit.ConduitSection).CalculateSlopeGivenVelocity(conduit.ConduitSection.Roughness, velocity, conduit.ConduitSection.Rise, barDischarge, conduit.ConduitSection.KinematicViscosity, conduit.ConduitSection.FrictionMethod);
					break;
				// Any ConduitShapeEnum value not listed above returns NaN, the same result a
				// failed circular case gives.
				default:
					return double.NaN;
			}
			
			return slope;
		}
    }
}
