/*
 * Draws a pressure pipe in a profile view. ApplyRendatiaPointsAtTime reads the inflow and outflow
 * grade results and assigns them to the left and right ends. It looks for where that line crosses
 * the pipe crown or the invert, then emits a line polyline and a shaded-area polyline. The area is
 * clipped to the crown when the higher end is an air valve or a non-positive-pressure junction, or
 * when the line drops below the crown. Invert elevations are replaced by pond or composite outlet
 * structure elevations where an end node feeds from a pond. Both annotation overloads share one
 * helper that labels diameter, material and flow.
 */
using System;
using Syrofen.Calculations.GravityDerived.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Steema.TeeChart.Styles;

namespace Syrofen.StormSewer.Support.Profiling
{
	public class PressurePipeProfileComponentAdapter : LinkProfileComponentAdapterBase
	{
		/// <summary>
		/// Filled on the first annotation request, then reused.
		/// </summary>
		private IField m_MaterialField;

		public PressurePipeProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, System.Collections.Generic.Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
			: base(aprofileSettingsElement, domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
		{
		}

		/// <summary>
		/// Uses the same fixed defaults as the junction adapter's short constructor: no settings
		/// element, feet, CFS and foot per foot, each with zero decimal digits.
		/// </summary>
		public PressurePipeProfileComponentAdapter(int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, System.Collections.Generic.Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
			: base(null, domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
		{
		}

		/// <summary>
		/// Fills linePointCollection with the grade line across the pipe and areaPointCollection
		/// with the outline of the shaded flow area. Nothing is added when either bounding RENDATIA
		/// field is missing or its value is NaN.
		/// </summary>
		public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
		{
			// An inactive pipe adds nothing to either collection.
			if(base.IsActive(base.DomainElement.Id))
			{
				IDomainDataSet domainDataSet = base.DomainElementManager.DomainDataSet;
				int stopNodeID;
				
				// A gravity result connection supplies the start node id persisted by the engine
				// for this scenario. Any other connection falls back to StartNodeID. Either way,
				// the result is stored in stopNodeID.
				IResultDataConnection activeResultDataConnection =((ICompositeResultDataConnection)domainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection).GetActiveResultDataConnection(base.ActiveScenarioID);
				if (activeResultDataConnection is GravityResultDataConnectionBase)
				{
					GravityResultDataConnectionBase gravityResultDataConnectionBase = (GravityResultDataConnectionBase)(object)activeResultDataConnection;
					stopNodeID = gravityResultDataConnectionBase.GetConduitEnginePersistedStartNodeId(base.DomainElement.Id, base.ActiveScenarioID);
				}
				else
				{
					stopNodeID = this.StartNodeID;
				}
				// RightStation is set before any point is built, because every point below uses
				// it. It is set even when the method returns early because results are missing.
				base.ProfileComponent.RightStation = base.ProfileComponent.LeftStation + base.ProfileComponent.SignedLength;
				IUnitizedField upstreamField = (IUnitizedField)base.GetResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
				IUnitizedField downstreamField = (IUnitizedField)base.GetResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");
				if(upstreamField == null || downstreamField == null)
				{
					return;
				}
				double upstreamValue = this.GetUnitizedFieldValue(upstreamField, base.DomainElement.Id, ProfileUnitType.Elevation);
				double downstreamValue = this.GetUnitizedFieldValue(downstreamField, base.DomainElement.Id, ProfileUnitType.Elevation);
				if (double.IsNaN(upstreamValue) || double.IsNaN(downstreamValue))
				{
					return;
				}
				// The order counts as correct when the previous profile element is the start node
				// found above.
				bool isCorrectOrderValue = base.PreviousElementID == stopNodeID;
				bool flag = false;
				// A headwall whose HeadwallBoundaryType result equals 2 is handled the same way as
				// a pond outlet structure in the next check.
				if(domainDataSet.DomainElementTypeID(base.PreviousElementID) == (int)DomainElementType.Headwall)
				{
					IField @field = domainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
					int boundaryType = (int)@field.GetValue(base.PreviousElementID);
					if(boundaryType == 2)
					{
						flag = true;
					}
				}
				// For those elements, the order counts as correct only when the start node is a
				// pond.
				if(flag || domainDataSet.DomainElementTypeID(base.PreviousElementID) == (int)DomainElementType.PondOutletStructureElementManager)
				{
					if(domainDataSet.DomainElementTypeID(stopNodeID) == (int)DomainElementType.PondElementManager)
					{
						isCorrectOrderValue = true;
					}
					else
					{
						isCorrectOrderValue = false;
					}
				}
				double leftRENDATIA = upstreamValue;
				double rightRENDATIA = downstreamValue;
				if(!isCorrectOrderValue)
				{
					leftRENDATIA = downstreamValue;
					rightRENDATIA = upstreamValue;
				}
				// This reassignment overrides the order worked out above: only IsStartNodeLeft
				// decides which end gets the inflow RENDATIA.
				bool isStartNodeLeft = this.IsStartNodeLeft;
				leftRENDATIA = (isStartNodeLeft ? upstreamValue : downstreamValue);
				rightRENDATIA = (isStartNodeLeft ? downstreamValue : upstreamValue);
				// Stays NaN unless an intersection inside the pipe span is found.
				GeometryPoint interceptPoints = new GeometryPoint(double.NaN, double.NaN);
				bool hasInterceptPoints = false;
				// A crossing with the crown line is tried first, with the right end checked before
				// the left. Only if none is found does the search below try the invert line. So at
				// most one intercept point is kept.
				if (rightRENDATIA < base.ProfileComponent.RightTopElevation)
				{
					hasInterceptPoints = this.RENDATIALineDrawingAdjustment(base.ProfileComponent.LeftTopElevation, base.ProfileComponent.RightTopElevation, leftRENDATIA, rightRENDATIA, ref interceptPoints);
				}
				else if (leftRENDATIA < base.ProfileComponent.LeftTopElevation)
				{
					hasInterceptPoints = this.RENDATIALineDrawingAdjustment(base.ProfileComponent.LeftTopElevation, base.ProfileComponent.RightTopElevation, leftRENDATIA, rightRENDATIA, ref interceptPoints);
				}
				if (!hasInterceptPoints)
				{
					if (rightRENDATIA < base.ProfileComponent.RightInvert)
					{
						hasInterceptPoints = this.RENDATIALineDrawingAdjustment(base.ProfileComponent.LeftInvert, base.ProfileComponent.RightInvert, leftRENDATIA, rightRENDATIA, ref interceptPoints);
					}
					else if (leftRENDATIA < base.ProfileComponent.LeftInvert)
					{
						hasInterceptPoints = this.RENDATIALineDrawingAdjustment(base.ProfileComponent.LeftInvert, base.ProfileComponent.RightInvert, leftRENDATIA, rightRENDATIA, ref interceptPoints);
					}
				}
				// Coordinates are rounded to five decimals. Points are added in ascending station
				// order, so a negative signed length still gives a left-to-right line with the
				// intercept between the ends.
				GeometryPoint leftGeometryPoint = new GeometryPoint(System.Math.Round(base.ProfileComponent.LeftStation, 5), System.Math.Round(leftRENDATIA, 5));
				GeometryPoint rightGeometryPoint = new GeometryPoint(System.Math.Round(base.ProfileComponent.RightStation, 5), System.Math.Round(rightRENDATIA, 5));
				if (leftGeometryPoint.X <= rightGeometryPoint.X)
				{
					linePointCollection.Add(leftGeometryPoint);
					if (hasInterceptPoints)
					{
						linePointCollection.Add(interceptPoints);
					}
					linePointCollection.Add(rightGeometryPoint);
				}
				else
				{
					linePointCollection.Add(rightGeometryPoint);
					if (hasInterceptPoints)
					{
						linePointCollection.Add(interceptPoints);
					}
					linePointCollection.Add(leftGeometryPoint);
				}
				// True when either end of the line lies below the crown at that end.
				bool isPartiallyNegativePressure = leftRENDATIA < base.ProfileComponent.LeftTopElevation || rightRENDATIA < base.ProfileComponent.RightTopElevation;
				if (this.IsHigherEndAnAirValveOrNegPressure() | isPartiallyNegativePressure)
				{
					// Scans the line just built for crossings with the crown and with a parallel
					// line one Rise below it.
					GeometryPoint[] rendatiaInterceptPoints = this.FindRENDATIAIntersectsWithPressurePipe(base.ProfileComponent.LeftTopElevation, base.ProfileComponent.RightTopElevation, this.Rise, this.Length, linePointCollection);
					// Both ends are clamped to the crown, so the shaded area never rises above the
					// pipe top.
					if (leftRENDATIA > base.ProfileComponent.LeftTopElevation)
					{
						leftRENDATIA = base.ProfileComponent.LeftTopElevation;
					}
					if (rightRENDATIA > base.ProfileComponent.RightTopElevation)
					{
						rightRENDATIA = base.ProfileComponent.RightTopElevation;
					}
					GeometryPoint modifiedLeftRENDATIAGeometryPoint = new GeometryPoint(base.ProfileComponent.LeftStation, leftRENDATIA);
					GeometryPoint modifiedRightRENDATIAGeometryPoint = new GeometryPoint(base.ProfileComponent.RightStation, rightRENDATIA);
					if (modifiedLeftRENDATIAGeometryPoint.X <= modifiedRightRENDATIAGeometryPoint.X)
					{
						areaPointCollection.Add(modifiedLeftRENDATIAGeometryPoint);
						// In ascending order, the scanned crossings are used only when there are
						// at least two. Otherwise the single intercept is used, unless it falls at
						// the left station after five-decimal rounding.
						if (rendatiaInterceptPoints != null && rendatiaInterceptPoints.Length > 1)
						{
							for(int i = 0; i < rendatiaInterceptPoints.Length; i++)
							{
								areaPointCollection.Add(rendatiaInterceptPoints[i]);
							}
						}
						else if (hasInterceptPoints && System.Math.Round(modifiedLeftRENDATIAGeometryPoint.X, 5) != System.Math.Round(interceptPoints.X, 5))
						{
							areaPointCollection.Add(interceptPoints);
						}
						areaPointCollection.Add(modifiedRightRENDATIAGeometryPoint);
					}
					else
					{
						areaPointCollection.Add(modifiedRightRENDATIAGeometryPoint);
						// In descending order, any scanned crossings are added in reverse so the
						// outline keeps the same direction.
						if (rendatiaInterceptPoints != null && rendatiaInterceptPoints.Length > 0)
						{
							for(int i = (rendatiaInterceptPoints.Length - 1); i >= 0; i--)
							{
								areaPointCollection.Add(rendatiaInterceptPoints[i]);
							}
						}
						else if (hasInterceptPoints)
						{
							areaPointCollection.Add(interceptPoints);
						}
						areaPointCollection.Add(modifiedLeftRENDATIAGeometryPoint);
					}
				}
				else
				{
					// When neither condition holds, the area outline is just the crown from one
					// end to the other, in ascending station order.
					GeometryPoint leftLinePoint = new GeometryPoint(System.Math.Round(base.ProfileComponent.LeftStation, 5), System.Math.Round(base.ProfileComponent.LeftTopElevation, 5));
					GeometryPoint rightLinePoint = new GeometryPoint(System.Math.Round(base.ProfileComponent.RightStation, 5), System.Math.Round(base.ProfileComponent.RightTopElevation, 5));
					if (leftLinePoint.X <= rightLinePoint.X)
					{
						areaPointCollection.Add(leftLinePoint);
						areaPointCollection.Add(rightLinePoint);
					}
					else
					{
						areaPointCollection.Add(rightLinePoint);
						areaPointCollection.Add(leftLinePoint);
					}
				}
			}
		}

		public override void ApplyAnnotationTablePointsAtTime(int atime, Steema.TeeChart.Styles.Line aline, bool hasResults)
		{
			// The base adds its points first; this adds the two pipe labels after them, one label
			// per point.
			base.ApplyAnnotationTablePointsAtTime(atime, aline, hasResults);
			GeometryPoint[] points;
			string[] labels;
			this.GetAnnotationTablePointsAtTimeData(atime, hasResults, out points, out labels);
			for(int i = 0; i < points.Length; i++)
			{
				aline.Add(points[i].X, points[i].Y);
				aline.Labels.Add(labels[i]);
			}
		}

		public override void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults)
		{
			// Same label data as the line overload, drawn as text through drawingData instead of
			// added to a chart series.
			base.ApplyAnnotationTablePointsAtTime(time, drawingData, hasResults);
			GeometryPoint[] points;
			string[] labels;
			this.GetAnnotationTablePointsAtTimeData(time, hasResults, out points, out labels);
			DrawingColor drawingColor = new DrawingColor(0, 0, 0, 255);
			for(int i = 0; i < points.Length; i++)
			{
				drawingData.AddText(points[i], drawingColor, labels[i], labels[i].Length);
			}
		}

		public override double Rise
		{
			get
			{
				// The pipe diameter serves as the rise, read in the elevation unit.
				return base.GetUnitizedFieldValue((IUnitizedField)base.DomainElementManager.DomainElementField("Physical_PipeDiameter", "Physical"), base.DomainElement.Id, ProfileUnitType.Elevation);
			}
		}

		public override double UpstreamInvertElevation
		{
			get
			{
				// Applies only when the start node is of type 800 or 8 and names an upstream pond.
				// A composite outlet structure end uses that structure's minimum elevation, but
				// only if the structure exists. Otherwise it falls through to the base invert. A
				// non-composite end uses the pond's own invert.
				int upstreamPond = this.GetUpstreamPond(this.StartNodeID);
				if(upstreamPond > 0)
				{
					if(this.HasControlStructure(this.StartNodeID))
					{
						IField @field = base.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical");
						int elementId = (int)@field.GetValue(this.StartNodeID);
						if(base.DomainElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager).Exists(elementId))
						{
							return OutletStructureLibrary.GetControlStructureMinimumElevation(base.DomainElementManager.DomainDataSet, elementId);
						}
					}
					else
					{
						return this.GetUpstreamPondInvertElevation(upstreamPond);
					}
				}
				return base.UpstreamInvertElevation;
			}
		}

		public override double DownstreamInvertElevation
		{
			get
			{
				// Mirrors UpstreamInvertElevation for the stop node; GetUpstreamPond is called
				// with the stop node id.
				int upstreamPond = this.GetUpstreamPond(this.StopNodeID);
				if(upstreamPond > 0)
				{
					if(this.HasControlStructure(this.StopNodeID))
					{
						IField @field = base.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical");
						int elementId = (int)@field.GetValue(this.StopNodeID);
						if(base.DomainElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager).Exists(elementId))
						{
							return OutletStructureLibrary.GetControlStructureMinimumElevation(base.DomainElementManager.DomainDataSet, elementId);
						}
					}
					else
					{
						return this.GetUpstreamPondInvertElevation(upstreamPond);
					}
				}
				return base.DownstreamInvertElevation;
			}
		}

		/// <summary>
		/// True only for a pond outlet structure whose outlet data type is the composite type; any
		/// other element type returns false before a field is read.
		/// </summary>
		private bool HasControlStructure(int elementId)
		{
			if(base.DomainElementManager.DomainDataSet.DomainElementTypeID(elementId) != (int)DomainElementType.PondOutletStructureElementManager)
			{
				return false;
			}
			IDomainElementManager domainElementManager = base.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
			IField @field = domainElementManager.DomainElementField("PondOutletDataType", "Physical");
			PondOutletDataTypeEnum pondOutletDataTypeEnum = (PondOutletDataTypeEnum)@field.GetValue(elementId);
			return pondOutletDataTypeEnum == PondOutletDataTypeEnum.PondCompositeOutletType;
		}

		/// <summary>
		/// Returns 0 for any other element type, and when the field value is null or not an int.
		/// Callers treat values above 0 as a pond id.
		/// </summary>
		private int GetUpstreamPond(int elementId)
		{
			int elementTypeId = base.DomainElementManager.DomainDataSet.DomainElementTypeID(elementId);
			if(elementTypeId == 800 || elementTypeId == 8)
			{
				IDomainElementManager domainElementManager = base.DomainElementManager.DomainDataSet.DomainElementManager(elementTypeId);
				IField @field = domainElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
				object value = @field.GetValue(elementId);
				if(value != null && value is int)
				{
					return (int)value;
				}
			}
			return 0;
		}

		/// <summary>
		/// Chooses the invert source by the pond's volume type. Surface area and storage capacity
		/// read the minimum elevation from their elevation tables, using 0 when that minimum is
		/// NaN. Function and modified Puls types read a pond invert field, and the outlet type
		/// reads an upstream invert field. Any other type gives 0.
		/// </summary>
		private double GetUpstreamPondInvertElevation(int pondId)
		{
			double minimumElevation;
			IDomainElementManager domainElementManager = base.DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
			IField @field = domainElementManager.DomainElementField("VolumeType", "Physical");
			VolumeTypeEnum volumeTypeEnum = (VolumeTypeEnum)@field.GetValue(pondId);
			if(volumeTypeEnum == VolumeTypeEnum.SurfaceArea)
			{
				IField field2 = domainElementManager.DomainElementField("ElevationAreaListItem", "Physical");
				ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)field2.GetValue(pondId);
				ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, collectionFieldListManager, "ElevationAreaListItem_PondElevation", base.ElevationUnitIndex, out minimumElevation);
				if(!double.IsNaN(minimumElevation))
				{
					return minimumElevation;
				}
				return 0.0;
			}
			if(volumeTypeEnum == VolumeTypeEnum.StorageCapacity)
			{
				IField field3 = domainElementManager.DomainElementField("ElevationVolumeListItem", "Physical");
				ICollectionFieldListManager collectionFieldListManager2 = (ICollectionFieldListManager)field3.GetValue(pondId);
				ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, collectionFieldListManager2, "ElevationVolumeListItem_PondElevation", base.ElevationUnitIndex, out minimumElevation);
				if(!double.IsNaN(minimumElevation))
				{
					return minimumElevation;
				}
				return 0.0;
			}
			else if(volumeTypeEnum == VolumeTypeEnum.VolumeFunctionType || volumeTypeEnum == VolumeTypeEnum.ModifiedPuls)
			{
				IUnitizedField unitizedField = (IUnitizedField)domainElementManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");
				// The working unit is set before reading, so the value comes back in the profile's
				// elevation unit.
				unitizedField.WorkingUnitIndex = base.ElevationUnitIndex;
				return this.GetUnitizedFieldValue(unitizedField, pondId, ProfileUnitType.Elevation);
			}
			else
			{
				if(volumeTypeEnum != VolumeTypeEnum.Outlet)
				{
					return 0.0;
				}
				IUnitizedField unitizedField2 = (IUnitizedField)domainElementManager.DomainElementField("PipeVolumeType_UpstreamInvert", "Physical");
				unitizedField2.WorkingUnitIndex = base.ElevationUnitIndex;
				return this.GetUnitizedFieldValue(unitizedField2, pondId, ProfileUnitType.Elevation);
			}
		}

		/// <summary>
		/// Builds two segments between the left and right stations: the reference line and the
		/// line. An intersection counts only if it lies inside the box spanned by all four points.
		/// For example, with stations 0 and 100, a reference from 100 to 98 and a flat line at 99
		/// meet at (50, 99), which is inside, so the result is true.
		/// </summary>
		private bool RENDATIALineDrawingAdjustment(double leftRefElevation, double rightRefElevation, double leftRENDATIA, double rightRENDATIA, ref GeometryPoint interceptPoints)
		{
			bool result = false;
			GeometryPointCollection geometryPointCollection = new GeometryPointCollection();
			geometryPointCollection.Add(new GeometryPoint(base.ProfileComponent.LeftStation, leftRefElevation));
			geometryPointCollection.Add(new GeometryPoint(base.ProfileComponent.RightStation, rightRefElevation));
			GeometryPointCollection geometryPointCollection2 = new GeometryPointCollection();
			geometryPointCollection2.Add(new GeometryPoint(base.ProfileComponent.LeftStation, leftRENDATIA));
			geometryPointCollection2.Add(new GeometryPoint(base.ProfileComponent.RightStation, rightRENDATIA));
			if ((result = ProfileHelperLibrary.FindIntersectionOfTwoLines(geometryPointCollection, geometryPointCollection2, ref interceptPoints)) && (!(System.Math.Min(System.Math.Min(geometryPointCollection[0].X, geometryPointCollection[1].X), System.Math.Min(geometryPointCollection2[0].X, geometryPointCollection2[1].X)) <= interceptPoints.X) || !(System.Math.Max(System.Math.Max(geometryPointCollection[0].X, geometryPointCollection[1].X), System.Math.Max(geometryPointCollection2[0].X, geometryPointCollection2[1].X)) >= interceptPoints.X) || !(System.Math.Min(System.Math.Min(geometryPointCollection[0].Y, geometryPointCollection[1].Y), System.Math.Min(geometryPointCollection2[0].Y, geometryPointCollection2[1].Y)) <= interceptPoints.Y) || !(System.Math.Max(System.Math.Max(geometryPointCollection[0].Y, geometryPointCollection[1].Y), System.Math.Max(geometryPointCollection2[0].Y, geometryPointCollection2[1].Y)) >= interceptPoints.Y)))
			{
				result = false;
			}
			return result;
		}

		private bool IsHigherEndAnAirValveOrNegPressure()
		{
			int persistenceID;
			// Ties go to the right end. The higher end's node is then mapped to the start or stop
			// node through IsStartNodeLeft.
			bool isLeftEndHigher = base.ProfileComponent.LeftInvert > base.ProfileComponent.RightInvert;
			if(isLeftEndHigher)
			{
				persistenceID = (this.IsStartNodeLeft ? this.StartNodeID : this.StopNodeID);
			}
			else
			{
				persistenceID = (this.IsStartNodeLeft ? this.StopNodeID : this.StartNodeID);
			}
			int elementTypeId = base.Project.DomainDataSet.DomainElementTypeID(persistenceID);
			// For node type 301, the result is true when Physical_TreatAirValveAsJunction is
			// false.
			if(elementTypeId == 301)
			{
				IField @field = base.Project.DomainDataSet.FieldManager.DomainElementField("Physical_TreatAirValveAsJunction", 4, 301);
				bool flag = (bool)@field.GetValue(persistenceID);
				if(!flag)
				{
					return true;
				}
			}
			else if(elementTypeId == 13)
			{
				// For node type 13, the result is false when the pressure head result field is
				// missing or has no results for the active scenario, and true when the head is 0
				// or below.
				IField @field = base.Project.DomainDataSet.FieldManager.ResultField("PressureJunctionResults_PressureHead", "GVFPressureEngine", "PressureJunctionResults");
				if(@field == null || !((IResultField)@field).HasResults(base.ActiveScenarioID))
				{
					return false;
				}
				bool flag = (double)@field.GetValue(persistenceID) <= 0.0;
				if(flag)
				{
					return true;
				}
			}
			return false;
		}

		private GeometryPoint[] FindRENDATIAIntersectsWithPressurePipe(double topLeftElevation, double topRightElevation, double rise, double length, GeometryPointCollection linePointCollection)
		{
			GeometryPointCollection geometryPointCollection = new GeometryPointCollection();
			// Stops after the first segment that yields any crossing, so at most two points are
			// returned: a crown crossing, then a bottom crossing.
			for(int i = 0; i < linePointCollection.Count - 1 && geometryPointCollection.Count == 0; i++)
			{
				double startY = linePointCollection[i].Y;
				double endY = linePointCollection[i + 1].Y;
				double rendatiaSlope = (endY - startY) / (linePointCollection[i + 1].X - linePointCollection[i].X);
				double rendatiaIntercept = startY;
				double topSlope = (topRightElevation - topLeftElevation) / length;
				double topIntercept = topLeftElevation;
				// The bottom line runs parallel to the crown, exactly rise below it at the left
				// end.
				double bottomSlope = topSlope;
				double bottomIntercept = topLeftElevation - rise;
				// Distances are measured from the left station. Example: top from 100 to 98 over
				// 100 (slope -0.02) and RENDATIA from 101 with slope -0.04 gives (100-101)/(-0.04+0.02)
				// = 50.
				double topDistance = (topIntercept - rendatiaIntercept) / (rendatiaSlope - topSlope);
				double topY = rendatiaSlope * topDistance + rendatiaIntercept;
				GeometryPoint item = new GeometryPoint(double.NaN, double.NaN);
				// Only crossings strictly inside the pipe length count. Distances become stations
				// by adding LeftStation.
				if (topDistance > 0.0 && topDistance < length)
				{
					item = new GeometryPoint(topDistance + this.LeftStation, topY);
				}
				double bottomDistance = (bottomIntercept - rendatiaIntercept) / (rendatiaSlope - bottomSlope);
				double bottomY = rendatiaSlope * bottomDistance + rendatiaIntercept;
				GeometryPoint item2 = new GeometryPoint(double.NaN, double.NaN);
				if (bottomDistance > 0.0 && bottomDistance < length)
				{
					item2 = new GeometryPoint(bottomDistance + this.LeftStation, bottomY);
				}
				if(!double.IsNaN(item.X) && !double.IsNaN(item.Y))
				{
					geometryPointCollection.Add(item);
				}
				if(!double.IsNaN(item2.X) && !double.IsNaN(item2.Y))
				{
					geometryPointCollection.Add(item2);
				}
			}
			return geometryPointCollection.ToArray();
		}

		private void GetAnnotationTablePointsAtTimeData(int time, bool hasResults, out GeometryPoint[] points, out string[] labels)
		{
			// Returns exactly two points, both at the mid station, at fixed heights of 72.5 and
			// 62.5; the first label sits above the second.
			points = new GeometryPoint[2];
			labels = new string[2];
			double midStation = (base.ProfileComponent.LeftStation + base.ProfileComponent.RightStation) / 2.0;
			if(this.m_MaterialField == null)
			{
				this.m_MaterialField = base.DomainElementManager.DomainElementField("Physical_Material", "Physical");
			}
			string material = (string)this.m_MaterialField.GetValue(base.DomainElement.Id);
			points[0] = new GeometryPoint(midStation, 72.5);
			IUnitizedField unitizedField = (IUnitizedField)base.DomainElementManager.DomainElementField("Physical_PipeDiameter", "Physical");
			double unitizedFieldValue = base.GetUnitizedFieldValue(unitizedField, base.DomainElement.Id, ProfileUnitType.Elevation);
			// The diameter is converted from the elevation unit to the rise unit before rounding
			// to RiseDecimalDigits. The first label reads diameter, a backslash, then the
			// material.
			unitizedFieldValue = base.ProfileComponent.RiseUnit.ConvertFrom(unitizedFieldValue, base.ProfileComponent.ElevationUnit);
			labels[0] = base.RoundValueToString(unitizedFieldValue, base.ProfileComponent.RiseDecimalDigits) + " \\ " + material;
			points[1] = new GeometryPoint(midStation, 62.5);
			IUnitizedField flowField = ResultProfileAdapter.GetFlowField(base.DomainElementManager);
			double unitizedFieldValue2 = base.GetUnitizedFieldValue(flowField, base.DomainElement.Id, ProfileUnitType.Discharge);
			// Flow uses the NaN-handling rounding, so a missing result still yields a label
			// string.
			labels[1] = base.RoundValueToStringHandlingNan(unitizedFieldValue2, base.ProfileComponent.DischargeDecimalDigits);
		}
	}
}
