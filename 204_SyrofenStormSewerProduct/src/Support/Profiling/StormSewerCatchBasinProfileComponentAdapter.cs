/*
 * Adapts a catch basin node to a profile view, turning its RENDATIA-in and RENDATIA-out results
 * into points appended to the caller's area and line collections. The full constructor forwards
 * every unit and digit setting. The short one passes no settings element and uses feet, CFS and
 * foot-per-foot units with zero decimal digits. ApplyRendatiaPointsAtTime first picks which result
 * belongs on each side, then writes the points at the left and right ends of the component.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
	public class StormSewerCatchBasinProfileComponentAdapter : CatchBasinProfileComponentAdapter
	{
		#region Constructors

		public StormSewerCatchBasinProfileComponentAdapter(
			ProfileSettingsElement aprofileSettingsElement,
			int elementId,
			IDomainProject domainProject,
			INodeResultProfileAdapter resultProfileAdapter,
			double aleftStation,
			int apreviousElementId,
			int anextElementId,
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
			Unit astationUnit, int astationDecimalDigits,
			Unit aelevationUnit, int aelevationDecimalDigits,
			Unit adischargeUnit, int adischargeDecimalDigits,
			Unit aslopeUnit, int aslopeDecimalDigits,
			Unit ariseUnit, int ariseDecimalDigits)
			: base(
				aprofileSettingsElement,
				elementId,
				domainProject,
				resultProfileAdapter,
				aleftStation,
				apreviousElementId,
				anextElementId,
				elementIdToStationDataMap,
				astationUnit, astationDecimalDigits,
				aelevationUnit, aelevationDecimalDigits,
				adischargeUnit, adischargeDecimalDigits,
				aslopeUnit, aslopeDecimalDigits,
				ariseUnit, ariseDecimalDigits)
		{
		}

		/// <summary>
		/// Use this overload when no settings element is available; the display units and decimal
		/// digits are fixed to the values passed below.
		/// </summary>
		public StormSewerCatchBasinProfileComponentAdapter(
			int elementId,
			IDomainProject domainProject,
			INodeResultProfileAdapter resultProfileAdapter,
			double aleftStation,
			int apreviousElementId,
			int anextElementId,
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
			: base(null,
					elementId,
					domainProject,
					resultProfileAdapter,
					aleftStation,
					apreviousElementId,
					anextElementId,
					elementIdToStationDataMap,
					Unit.Feet, 0,
					Unit.Feet, 0,
					Unit.CFS, 0,
					Unit.FootPerFoot, 0,
					Unit.Feet, 0)
		{
		}
		#endregion Constructors

		#region IProfilePointAdapter Overrides

		/// <summary>
		/// The RENDATIA is drawn across the catch basin. Area points are capped at TopElevation so the
		/// filled area never rises above the structure, while line points keep the computed values.
		/// </summary>
		public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
		{
			// An inactive element adds no points at all.
			if (IsActive(DomainElement.Id))
			{
				IUnitizedField rendatiaInField = GetHydraulicGradeLineInField();

				// Without an RENDATIA-in result field there is nothing to draw, so no points are added.
				if (rendatiaInField == null)
				{
					return;
				}
				double rendatiaInValue = GetUnitizedFieldValue(rendatiaInField, DomainElement.Id, ProfileUnitType.Elevation);

				IUnitizedField rendatiaOutField = GetHydraulicGradeLineOutField();
				double rendatiaOutValue = GetUnitizedFieldValue(rendatiaOutField, DomainElement.Id, ProfileUnitType.Elevation);

				// A NaN on either side means no reliable level to draw, so both collections are
				// left unchanged.
				if (double.IsNaN(rendatiaInValue) || double.IsNaN(rendatiaOutValue))
				{
					return;
				}

				var isLeftToRight = IsFlowLeftToRight();
				// The XOR puts the out value on the left when exactly one of LeftIsUpstream and
				// adaptersAreLeftToRight is true. For example, if both are true, the XOR is false,
				// so the in value goes left and the out value goes right.
				var leftRENDATIAValue = (LeftIsUpstream ^ adaptersAreLeftToRight) ? rendatiaOutValue : rendatiaInValue;
				var rightRENDATIAValue = (LeftIsUpstream ^ adaptersAreLeftToRight) ? rendatiaInValue : rendatiaOutValue;
				// The side assignment is reversed once more when flow does not run left to right,
				// so the final order depends on all three flags.
				SwapOnCondition(!isLeftToRight, ref leftRENDATIAValue, ref rightRENDATIAValue);

				var topElevation = TopElevation;
				// Each end is capped at TopElevation for the area path only. For example, a left
				// value of 105 with a top of 102 gives a start point of 102.
				double startPointValue = ((leftRENDATIAValue <= topElevation) ? leftRENDATIAValue : topElevation);
				double endPointValue = ((rightRENDATIAValue <= topElevation) ? rightRENDATIAValue : topElevation);

				// The offset is where the RENDATIA crosses the top elevation. Only a positive offset
				// adds an extra area point at TopElevation.
				var intersectXOffset = FindXOffsetForRENDATIAIntersectWithTopElevation(topElevation, Length, leftRENDATIAValue, rightRENDATIAValue);

				// Under HEC-22 third edition structure loss mode, both ends are rebuilt from the
				// out RENDATIA plus the entrance loss. The additional structure losses go only on the
				// side whose RENDATIA is higher.
				if (HasHEC22ThirdEditionResults() && IsRENDATIAStructureLossMode())
				{
					var totalRendatia = Hec22TotalAdditionalStructureLossesField.GetDoubleValue(DomainElement.Id);
					var entranceLoss = Hec22EntranceLossField.GetDoubleValue(DomainElement.Id);
					// The left end gets the extra structure losses when its value is above the
					// right end's; otherwise the right end gets them. For example, an out value of
					// 100, an entrance loss of 0.5 and total losses of 1.2, with left 101 above
					// right 100.5, give rendatia1 = 101.7 and rendatia2 = 100.5.
					var rendatia1 = leftRENDATIAValue <= rightRENDATIAValue ? rendatiaOutValue + entranceLoss : rendatiaOutValue + entranceLoss + totalRendatia;
					var rendatia2 = leftRENDATIAValue > rightRENDATIAValue ? rendatiaOutValue + entranceLoss : rendatiaOutValue + entranceLoss + totalRendatia;

					if (TopElevation < rendatia1)
					{
						// Points sit 0.001 inside each station and are rounded to 5 places, so
						// they stay strictly inside the component's span.
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), TopElevation));
					}
					else
					{
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), rendatia1));
					}
					// The line point keeps the uncapped value, so the line may rise above the top
					// while the area does not.
					linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), rendatia1));

					if (intersectXOffset > 0)
					{
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + intersectXOffset, 5), TopElevation));
					}

					if (TopElevation < rendatia2)
					{
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), TopElevation));
					}
					else
					{
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), rendatia2));
					}
					linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), rendatia2));
				}
				else
				{
					//Added this code to make sure the area path does not go above the top of the catch basin...
					areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), startPointValue));

					if (intersectXOffset > 0)
					{
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + intersectXOffset, 5), TopElevation));
					}

					linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.LeftStation + 0.001, 5), leftRENDATIAValue));

					// When both stations are equal within the tolerance
					// MathLibrary.EqualsWithinPercent applies with .0001, only the left-end points
					// are added.
					if (!MathLibrary.EqualsWithinPercent(ProfileComponent.RightStation, ProfileComponent.LeftStation, .0001))
					{
						areaPointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), endPointValue));
						linePointCollection.Add(new GeometryPoint(Math.Round(ProfileComponent.RightStation - 0.001, 5), rightRENDATIAValue));
					}
				}
			}
		}
		#endregion
	}
}
