/*
 * Supplies pond-specific answers to the shared link queries, reading pond fields that
 * InitializeFields registers by name. How a pond's elevations are found depends on its VolumeType.
 * Elevation-area and elevation-volume ponds use a table. Surface-area-geometry and mass-equation
 * ponds use an invert plus a maximum depth, and pipe ponds use an invert plus a diameter.
 * GetPondTopElevation and GetBoundingInverts both branch on that type, which GetVolumeType reads
 * in the active scenario's physical alternative. The table branches call
 * ProfileHeadwaterTailwaterRangeLibrary for the highest or lowest elevation row.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GravityDerived.Support
{
	public class PondLinkHelper : LinkHelper
	{
		public PondLinkHelper(IDomainDataSet dataSet)
			: base(dataSet)
		{ }

		protected override DomainElementType LinkType
		{
			get { return DomainElementType.PondElementManager; }
		}

		public override double GetLinkRise(int elementID, int physID, int scenarioID)
		{
			return double.NaN;
		}

		public override double GetUnifiedLength(int elementID, int geomID, int physID, int topoID)
		{
			// The length is read from the pipe-volume length field in the given physical
			// alternative, whatever the pond's volume type.
			double length = (double)GetValue(elementID, "PipeVolumeType_Length", physID);
			return length;
		}

		/// <summary>
		/// Each name added here becomes a key that GetValue can look up; reading a name that was
		/// never added fails in the base class dictionary lookup.
		/// </summary>
		protected override void InitializeFields()
		{
			AddField("PipeVolumeType_Length", AlternativeType.PhysicalAlternative, DomainElementType.PondElementManager);
			AddField("VolumeType", AlternativeType.PhysicalAlternative, DomainElementType.PondElementManager);
			AddField("ElevationAreaListItem", AlternativeType.PhysicalAlternative, DomainElementType.PondElementManager);
			AddField("VolumeFunctionType_PondMaxDepth", AlternativeType.PhysicalAlternative, DomainElementType.PondElementManager);
			AddField("ElevationVolumeListItem", AlternativeType.PhysicalAlternative, DomainElementType.PondElementManager);
			AddField("PipeVolumeType_PipeDiameter", AlternativeType.PhysicalAlternative, DomainElementType.PondElementManager);
		}

		protected Syrofen.Domain.StormSewer.VolumeType GetVolumeType(int elementID)
		{
			// The physical alternative comes from whichever scenario is active in the data set,
			// not from a caller-supplied ID, so the result follows the active scenario.
			IScenario scenario = (IScenario)this.DataSet.ScenarioManager.Element(this.DataSet.ScenarioManager.ActiveScenarioID);
			int activeAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			VolumeType volumeType = (VolumeType)GetValue(elementID, "VolumeType", activeAlternativeID);
			return volumeType;
		}

		public double GetPondTopElevation(int pondID)
		{
			double topElevation;

			IScenario scenario = (IScenario)this.DataSet.ScenarioManager.Element(this.DataSet.ScenarioManager.ActiveScenarioID);
			// Same alternative as GetVolumeType uses, so the type check and the field reads below
			// agree.
			int activeAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

			// Check Rules
			VolumeType volumeType = GetVolumeType(pondID);

			if (volumeType == VolumeType.ElevationArea)
			{
				// Get Pond ElevationArea List
				ICollectionFieldListManager elevAreaListManager = (ICollectionFieldListManager)
					 (GetValue(pondID, "ElevationAreaListItem", activeAlternativeID));

				// Takes the highest pond elevation in the table, converted to feet; an empty table
				// comes back as NaN.
				ProfileHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(-1,
					 elevAreaListManager, "ElevationAreaListItem_PondElevation", UnitConversionManager.UnitIndex.Feet,
					 out topElevation);

				// An empty table (NaN) is reported as a top elevation of 0.0 instead.
				if (!Double.IsNaN(topElevation))
					return topElevation;

				return 0.0;
			}

			else if (volumeType == VolumeType.ElevationVolume)
			{
				ICollectionFieldListManager elevVolListManager = (ICollectionFieldListManager)
					 (GetValue(pondID, "ElevationVolumeListItem", activeAlternativeID));

				ProfileHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(-1,
					 elevVolListManager, "ElevationVolumeListItem_PondElevation", UnitConversionManager.UnitIndex.Feet, out topElevation);

				if (!Double.IsNaN(topElevation))
					return topElevation;

				return 0.0;
			}

			else if (volumeType == VolumeType.SurfaceAreaGeometry || volumeType == VolumeType.MassEquations)
			{
				// the pond invert for the pond is the start node
				double pondInvert = GetBoundingNodeInvert(pondID, activeAlternativeID);

				double pondMaxDepth = (double)GetValue(pondID, "VolumeFunctionType_PondMaxDepth", activeAlternativeID);
				// Top is invert plus maximum depth, e.g. invert 100.0 and depth 6.0 give 106.0.
				topElevation = pondInvert + pondMaxDepth;
				return topElevation;
			}

			else if (volumeType == VolumeType.Pipe)
			{
				double pondInvert = GetBoundingNodeInvert(pondID, activeAlternativeID);

				double pipeDiameter = (double)GetValue(pondID, "PipeVolumeType_PipeDiameter", activeAlternativeID);
				// Pipe ponds top out at invert plus diameter, e.g. 250.0 + 1.5 = 251.5.
				topElevation = pondInvert + pipeDiameter;
				return topElevation;
			}
			else
			{
				// Any other volume type has no top elevation here and returns NaN.
				return double.NaN;
			}
		}

		/// <summary>
		/// Sets startInvert to the pond's lowest elevation for its volume type. Only pipe ponds get
		/// a separate stopInvert; every other type gets stopInvert equal to startInvert. Fields are
		/// read from the element manager's Physical alternative, not through the registered field
		/// map.
		/// </summary>
		protected override void GetBoundingInverts(int elementID, int physID, int topologyID, out double startInvert, out double stopInvert)
		{
			IDomainElementManager deManager = this.DataSet.DomainElementManager((int)this.LinkType);
            IUnitizedField startInvertField = (IUnitizedField)deManager.DomainElementField("PipeVolumeType_UpstreamInvert", "Physical");
			// Table minima are requested in this field's working unit, so table-based and
			// field-based inverts come back in the same unit.
			UnitConversionManager.UnitIndex index = startInvertField.WorkingUnitIndex;


			if (this.GetVolumeType(elementID) == VolumeType.ElevationArea)
			{
				IField tempField = deManager.DomainElementField("ElevationAreaListItem", "Physical");
                ICollectionFieldListManager elevListManager = (ICollectionFieldListManager)tempField.GetValue(elementID);

				double minEl;
				ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, elevListManager,
					 "ElevationAreaListItem_PondElevation", index, out minEl);
				// An empty table yields NaN, which is replaced by 0.0.
				startInvert = double.IsNaN(minEl) ? 0.0 : minEl;
			}
			else if (this.GetVolumeType(elementID) == VolumeType.ElevationVolume)
			{
                IField tempField = deManager.DomainElementField("ElevationVolumeListItem", "Physical");
                ICollectionFieldListManager elevListManager = (ICollectionFieldListManager)tempField.GetValue(elementID);

				double minEl;
				ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, elevListManager,
					 "ElevationVolumeListItem_PondElevation", index, out minEl);
				startInvert = double.IsNaN(minEl) ? 0.0 : minEl;
			}
			else if (GetVolumeType(elementID) == VolumeType.SurfaceAreaGeometry || GetVolumeType(elementID) == VolumeType.MassEquations)
			{
				IUnitizedField invertField = (IUnitizedField)
                deManager.DomainElementField("VolumeFunctionType_PondInvertElevation", "Physical");

				// Surface-area and mass-equation ponds take their invert straight from the pond
				// invert elevation field.
				startInvert = invertField.GetDoubleValue(elementID);
			}
			else if (this.GetVolumeType(elementID) == VolumeType.Pipe)
			{
				IUnitizedField pipeUpInvertField = (IUnitizedField)
					 deManager.DomainElementField("PipeVolumeType_UpstreamInvert", "Physical");
				startInvert = pipeUpInvertField.GetDoubleValue(elementID);
			}
			else
				startInvert = 0.0;


			// set stop invert--only pipe matters
			if (this.GetVolumeType(elementID) == VolumeType.Pipe)
			{
				IUnitizedField pipeDownInvertField = (IUnitizedField)
					 deManager.DomainElementField("PipeVolumeType_DownstreamInvert", "Physical");
				// Pipe ponds store a separate downstream invert, which becomes the stop invert.
				stopInvert = pipeDownInvertField.GetDoubleValue(elementID);
			}
			else
				stopInvert = startInvert;
		}

		public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
		{
			return double.NaN;
		}
	}
}
