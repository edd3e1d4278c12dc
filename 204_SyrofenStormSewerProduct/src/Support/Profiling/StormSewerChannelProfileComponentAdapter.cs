/*
 * Adapts a storm sewer link to a profile view, drawing its RENDATIA as line points along the
 * link's sections and as area points held under the crown line. ApplyRendatiaPointsAtTime hands
 * off to the base class when a time-variant sectional result exists. Otherwise
 * GetConduitLinkRENDATIAData supplies section distances and values from GVF profile results, a
 * SWMM result connection, or CSD in, middle and out results. The section data is then turned to
 * match the previous element and mapped onto stations. GetRENDATIAIn and GetRENDATIAOut cache
 * their fields in two members. The base overrides ask for four ground points per link and read
 * them from the active terrain model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.CivilStorm.Calculations;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
	public class StormSewerChannelProfileComponentAdapter : ChannelProfileComponentAdapter
	{
		#region Constructors

		public StormSewerChannelProfileComponentAdapter(
			ProfileSettingsElement aprofileSettingsElement,
			int domainElementId,
			IDomainProject aproject,
			ILinkResultProfileAdapter resultProfileAdapter,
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
				domainElementId,
				aproject,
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
		/// Passes no settings element, and fixed feet, CFS and foot-per-foot units with zero
		/// decimal digits.
		/// </summary>
		public StormSewerChannelProfileComponentAdapter(
			int domainElementId,
			IDomainProject aproject,
			ILinkResultProfileAdapter resultProfileAdapter,
			double aleftStation,
			int apreviousElementId,
			int anextElementId,
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
			: base(null, 
					domainElementId, 
					aproject, 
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

		public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
		{
			// The sectional time-variant value is read only for active elements. A collection
			// found at this time step lets the base overload draw everything.
			var sectionalResultField = (IResultTimeVariantField)GetResultField("SectionsResults", "SectionalLinkResults");
			ICollectionFieldListManager sectionValuesCollection = null;
			if (IsActive(DomainElement.Id))
			{
				sectionValuesCollection = sectionalResultField.GetValue(DomainElement.Id, ActiveScenarioID, atime) as ICollectionFieldListManager;
			}

			if (sectionValuesCollection != null)
			{
				base.ApplyRendatiaPointsAtTime(atime, areaPointCollection, linePointCollection);
				return;
			}

			double[] sectionLengths;
			double[] sectionHGLs;
			int sectionStartNodeIDFromResultFile;
			GetConduitLinkRENDATIAData(atime, out sectionLengths, out sectionHGLs, out sectionStartNodeIDFromResultFile);

			// Missing or empty section data draws nothing.
			if (sectionLengths == null || sectionHGLs == null || sectionLengths.Length == 0)
				return;

			//Handle rendatia at ends if rendatia is NaN
			if (sectionHGLs.Length == 2)
			{
				// Only the two-point case is repaired: if either end is NaN, both ends are
				// replaced by the bounding in and out results.
				if (double.IsNaN(sectionHGLs[0]) || double.IsNaN(sectionHGLs[1]))
				{
					sectionHGLs[0] = GetRENDATIAIn();
					sectionHGLs[1] = GetRENDATIAOut();
				}
			}
			double currentX = 0;
			double currentY = 0;
			double finalStation = 0;
			// This ratio maps physical section distances onto signed station distances. For
			// example, a signed length of -200 over a physical length of 200 gives -1, so a
			// section at 50 lands at LeftStation - 50.
			double currentConvertedSectionLength = SignedLength / Length_Physical;
			// Section data runs in the profile's direction when its start node is the previous
			// element in the profile.
			bool sectionDataIsSameDirection = (PreviousElementID == sectionStartNodeIDFromResultFile);

			// With an outfall before the link, a conduit reported as the start node is also
			// treated as the same direction.
			if(DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == (int)DomainElementType.OutfallElementManager)
			{
				if (DomainElementManager.DomainDataSet.DomainElementTypeID(sectionStartNodeIDFromResultFile) == (int)DomainElementType.ConduitElementManager)
					sectionDataIsSameDirection = true;
			}
			else if(DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == (int)DomainElementType.Headwall)
			{
				// A headwall before the link counts the same way only when its boundary type is
				// PondInlet and the reported start node is a conduit.
				var boundaryType = DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
				var headwallBoundaryType = (Syrofen.NetworkBuilder.HeadwallNetworkConnectionType)(int)boundaryType.GetValue(PreviousElementID); 
				if (headwallBoundaryType == Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.PondInlet && DomainElementManager.DomainDataSet.DomainElementTypeID(sectionStartNodeIDFromResultFile) == (int)DomainElementType.ConduitElementManager)
					sectionDataIsSameDirection = true;
			}

			if (!sectionDataIsSameDirection)
				ReverseSectionData(sectionLengths, sectionHGLs);

			bool isStartNodeLeft = IsStartNodeLeft;
			// These two values hold the top elevations at the left and right ends, not RENDATIA
			// results. The slope is their drop per signed unit length, used to interpolate the
			// crown. For example, tops of 110 and 108 over a signed length of 100 give a slope of
			// 0.02.
			double leftRENDATIAValue = (isStartNodeLeft ? UpstreamTopElevation : DownstreamTopElevation);
			double rightRENDATIAValue = (isStartNodeLeft ? DownstreamTopElevation : UpstreamTopElevation);
			double slope = (leftRENDATIAValue - rightRENDATIAValue) / SignedLength;
			double prevY = 0;
			double prevX = 0;
			bool startNewSection = false;
			for (int i = 0; i < sectionLengths.Length; i++)
			{
				double convertedSectionLength = sectionLengths[i] * currentConvertedSectionLength;
				currentX = ProfileComponent.LeftStation + convertedSectionLength;
				// These two lines clamp each station to 0.001 inside the component's ends,
				// whichever way its stations run.
				currentX = Math.Max(Math.Min(ProfileComponent.LeftStation, ProfileComponent.RightStation) + 0.001, currentX);
				currentX = Math.Min(Math.Max(ProfileComponent.LeftStation, ProfileComponent.RightStation) - 0.001, currentX);
				currentY = sectionHGLs[i];
				// One NaN station or RENDATIA stops drawing here, and points already added stay.
				if (double.IsNaN(currentX) || double.IsNaN(currentY))
				{
					return;
				}
				linePointCollection.Add(new GeometryPoint(Math.Round(currentX, 5), currentY));

				double topElevation;
				// The crown is interpolated from whichever end has the smaller station.
				if (ProfileComponent.LeftStation <= ProfileComponent.RightStation)
				{
					topElevation = leftRENDATIAValue - (slope * (currentX - ProfileComponent.LeftStation));
				}
				else
				{
					topElevation = rightRENDATIAValue - (slope * (currentX - ProfileComponent.RightStation));
				}

				// Once the RENDATIA has gone above the crown, every later area point takes the capped
				// branch.
				if(!startNewSection)
					startNewSection = currentY > topElevation;

				if (startNewSection)
				{
					// prevY > 0 means an earlier point exists. The intersection of the RENDATIA segment
					// with the crown line is added when it lies between the two points and inside
					// the component.
					if (prevY > 0)
					{
						// This solves for the crossing of the RENDATIA segment, y =
						// slopeRENDATIA·x + yIntercept, with the crown line, y = yIntercept2 −
						// slope·x. For example, with points (0,100) and (10,106) under a flat
						// crown of 104, slopeRENDATIA is 0.6 and yIntercept is 100, so
						// finalStation = 4 / 0.6 ≈ 6.667 at elevation 104.
						double slopeRENDATIA = ((currentY - prevY) / (currentX - prevX));
						double yIntercept = currentY - currentX * slopeRENDATIA;
						double yIntercept2 = topElevation + currentX * slope;

						finalStation = -(yIntercept - yIntercept2) / (slopeRENDATIA + slope);
						double topElevationAtCorrectStation = yIntercept2 - slope * finalStation;

						double minX = Math.Min(currentX, prevX);
						double maxX = Math.Max(currentX, prevX);

						// The crossing is kept only if it lies between the two points and more
						// than 0.001 inside both component ends.
						if (finalStation >= minX && finalStation <= maxX &&
							finalStation > Math.Min(ProfileComponent.LeftStation, ProfileComponent.RightStation) + 0.001 &&
							finalStation < Math.Max(ProfileComponent.LeftStation, ProfileComponent.RightStation) - 0.001)
						{
							areaPointCollection.Add(new GeometryPoint(Math.Round(finalStation, 5), topElevationAtCorrectStation));
						}
					}

					// A point above the crown is written at the crown, and a point below it keeps
					// its own value.
					if (currentY > topElevation)
						areaPointCollection.Add(new GeometryPoint(Math.Round(currentX, 5), topElevation));
					else
						areaPointCollection.Add(new GeometryPoint(Math.Round(currentX, 5), currentY));
				}
				else
				{
					areaPointCollection.Add(new GeometryPoint(Math.Round(currentX, 5), currentY));
				}

				// The current point becomes the start of the next segment for the crossing test.
				prevY = currentY;
				prevX = currentX;
			}

			//Resync Stations
			ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.SignedLength;
		}

		/// <summary>
		/// Fills section distances and RENDATIA values for the link, along with the node the result
		/// data treats as the section start. A null array tells the caller that nothing is
		/// available.
		/// </summary>
		protected void GetConduitLinkRENDATIAData(int atime, out double[] sectionLengths, out double[] sectionHGLs, out int sectionStartNodeIDFromResultFile)
		{
			//Defaults
			sectionLengths = null;
			sectionHGLs = null;
			var resultDataConnection = GetResultDataConnection(ActiveScenarioID);
			// A gravity result connection may store its own start node. A value of zero or less
			// falls back to the link's StartNodeID.
			if (resultDataConnection is GravityResultDataConnectionBase)
			{
				sectionStartNodeIDFromResultFile = ((GravityResultDataConnectionBase)resultDataConnection).GetConduitEnginePersistedStartNodeId(DomainElement.Id, ActiveScenarioID);
				if (sectionStartNodeIDFromResultFile <= 0)
					sectionStartNodeIDFromResultFile = StartNodeID;
			}
			else
				sectionStartNodeIDFromResultFile = StartNodeID;

			IResultField resultField = (IResultField)GetResultField("GVFConduitProfileCollection", "GVFConduitResults");
			ICollectionFieldListManager valueCollection = null;
			if (IsActive(DomainElement.Id))
			{
				object value = resultField.GetValue(DomainElement.Id);
				if (value is ICollectionFieldListManager)
				{
					valueCollection = value as ICollectionFieldListManager;
				}
			}

			if (valueCollection != null)
			{
				IUnitizedField lengthField = (IUnitizedField)valueCollection.Field("GVFConduitProfileCollection_Length");
				IUnitizedField rendatiaField = (IUnitizedField)valueCollection.Field("GVFConduitProfileCollection_HydraulicGradeLine");
				// An empty GVF collection leaves zero-length arrays, which the caller treats as no
				// data.
				sectionLengths = new double[valueCollection.Count];
				sectionHGLs = new double[valueCollection.Count];

				if (valueCollection.Count > 0)
				{
					// Section distances are measured back from the last stored length, and values
					// are read in reverse order. For example, stored lengths of 0, 40 and 100 give
					// sections at 0, 60 and 100.
					double totalLength = GetUnitizedFieldValue(lengthField, valueCollection.Count - 1, ProfileUnitType.Length);
					for (int i = 0; i < valueCollection.Count; i++)
					{
						sectionLengths[i] = totalLength - GetUnitizedFieldValue(lengthField, valueCollection.Count - 1 - i, ProfileUnitType.Length);
						sectionHGLs[i] = GetUnitizedFieldValue(rendatiaField, valueCollection.Count - 1 - i, ProfileUnitType.Elevation);
					}
					return;
				}
			}
			else
			{
				// 108's SWMM result connection is told by its type name: this part does not reference 108.
				if (resultDataConnection.GetType().FullName == "Syrofen.CivilStorm.Calculations.SWMM5.Domain.SWMMResultDataConnection")
				{
					IField sectionalResultsField = GetResultField("SectionsResults", "SectionalLinkResults");
					// Distances always come from the sectional collection. If the collection has
					// no entries, the values become three points: upstream invert, their midpoint,
					// and downstream invert.
					ICollectionFieldListManager sectionalResultsCollection = (ICollectionFieldListManager)sectionalResultsField.GetValue(DomainElement.Id);
					IUnitizedField sectionRendatia = (IUnitizedField)sectionalResultsCollection.Field("SectionsResults_SectionResultsHydraulicGrade");
					IUnitizedField sectionDistance = (IUnitizedField)sectionalResultsCollection.Field("SectionsResults_SectionResultsDistance");
					IDictionary sectionHGLS = GetUnitizedFieldValues(sectionRendatia, ProfileUnitType.Elevation);
					IDictionary sectionDistances = GetUnitizedFieldValues(sectionDistance, ProfileUnitType.Length);

					sectionLengths = new double[sectionDistances.Count];
					sectionHGLs = new double[sectionDistances.Count];

					for (int i = 0; i < sectionDistances.Count; i++)
					{
						sectionLengths[i] = (double)sectionDistances[i];
					}
					if (sectionalResultsCollection.Count > 0)
					{
						for (int i = 0; i < sectionHGLS.Count; i++)
						{
							sectionHGLs[i] = (double)sectionHGLS[i];
						}
					}
					else
					{
						sectionHGLs = new double[3];
						sectionHGLs[0] = UpstreamInvertElevation;
						sectionHGLs[1] = (DownstreamInvertElevation + UpstreamInvertElevation) / 2;
						sectionHGLs[2] = DownstreamInvertElevation;
					}
				}

				// A CSD connection replaces anything set above with three sections at 0, half and
				// full physical length.
				if (resultDataConnection is CSDResultDataConnectionBase)
				{
					IUnitizedField inRENDATIAField = (IUnitizedField)GetResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
					IUnitizedField midRENDATIAField = (IUnitizedField)GetResultField("MiddleHydraulicGradeResults_HydraulicGradeMiddle", "MiddleHydraulicGradeResults");
					IUnitizedField outRENDATIAField = (IUnitizedField)GetResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");

					sectionLengths = new double[3];
					sectionHGLs = new double[3];

					sectionLengths[0] = 0;
					sectionLengths[1] = (Length_Physical/2);
					sectionLengths[2] = Length_Physical;

					// For CSD results each RENDATIA is raised to at least the invert at its point, so
					// the line never drops below the pipe bottom.
					sectionHGLs[0] = Math.Max(inRENDATIAField.GetDoubleValue(DomainElement.Id), UpstreamInvertElevation);
					sectionHGLs[1] = Math.Max(midRENDATIAField.GetDoubleValue(DomainElement.Id), (DownstreamInvertElevation + UpstreamInvertElevation) / 2);
					sectionHGLs[2] = Math.Max(outRENDATIAField.GetDoubleValue(DomainElement.Id), DownstreamInvertElevation);
				}
			}
		}

		/// <summary>
		/// Looked up once on first use and reused on later calls.
		/// </summary>
		IUnitizedField m_RENDATIAInField;
		IUnitizedField m_RENDATIAOutField;

		protected double GetRENDATIAIn()
		{
			if (m_RENDATIAInField == null)
				m_RENDATIAInField = (IUnitizedField)DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
			return GetUnitizedFieldValue(m_RENDATIAInField, DomainElement.Id, ProfileUnitType.Elevation);
		}

		protected double GetRENDATIAOut()
		{
			if (m_RENDATIAOutField == null)
				m_RENDATIAOutField = (IUnitizedField)DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");
			return GetUnitizedFieldValue(m_RENDATIAOutField, DomainElement.Id, ProfileUnitType.Elevation);
		}

		/// <summary>
		/// Reads the composite result connection from the named numerical engine and returns the
		/// one active for the scenario.
		/// </summary>
		protected IResultDataConnection GetResultDataConnection(int scenarioID)
		{
			var numericalEngine = DomainElementManager.DomainDataSet.NumericalEngine("IxsalioProductEngine");
			var compositeResultDataConnection = (ICompositeResultDataConnection)numericalEngine.ResultDataConnection;
			return compositeResultDataConnection.GetActiveResultDataConnection(scenarioID);
		}
		#endregion

		#region Base Overrides
		protected override void InitializeProfileComponent()
		{
			base.InitializeProfileComponent();

			//We need more points since the profile might be ruff with only 3 points
			SetLinkGroundPoints(4);
		}

		/// <summary>
		/// Returns null when no terrain model is active or its DTM data is not valid; otherwise
		/// distances and ground elevations come from the model.
		/// </summary>
		protected override IList<Point> GetGroundPoints(GeometryPoint3D[] points3D)
		{
			DTMSettingElement dtmSettings = ((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).GetActiveTerrainModel();
			if (dtmSettings == null || !dtmSettings.IsDTMDataValid)
			{
				return null;
			}

			return dtmSettings.GetLinkDistanceFromStartAndGroundElevationPointList(points3D);
		}
		#endregion
	}
}
