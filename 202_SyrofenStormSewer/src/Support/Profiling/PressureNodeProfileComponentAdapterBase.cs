/*
 * Holds the node-side profile behaviour shared by pressure nodes. ApplyEglPointsAtTime draws no
 * energy grade line of its own: for a few engines it reuses the line points from
 * ApplyRendatiaPointsAtTime. Geometry is derived rather than read. Width is the station tolerance,
 * the top sits one connecting-pipe height above the invert, and ground elevation comes from a
 * physical field that is looked up once and cached.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
	public abstract class PressureNodeProfileComponentAdapterBase : NodeProfileComponentAdapterBase
	{
		private IUnitizedField m_GroundElevationField;

		public PressureNodeProfileComponentAdapterBase(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject domainProject, INodeResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, System.Collections.Generic.Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
			: base(aprofileSettingsElement, domainElementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
		{
		}

		/// <summary>
		/// Uses left-to-right adapter order by default.
		/// </summary>
		public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
		{
			this.ApplyEglPointsAtTime(atime, true, ref pointCollection);
		}

		/// <summary>
		/// An inactive element, or any engine other than the four listed, adds nothing to
		/// pointCollection.
		/// </summary>
		public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight, ref GeometryPointCollection pointCollection)
		{
			if (base.IsActive(base.DomainElement.Id))
			{
				string numericalEngineName = NumericalEngineName;
				if (numericalEngineName == "GVFEngine" || numericalEngineName == "GVFPressureEngine" || numericalEngineName == "CivilStormDynamicEngine" || numericalEngineName == "SwmmEngine")
				{
					GeometryPointCollection geometryPointCollection = new GeometryPointCollection(2);
					GeometryPointCollection geometryPointCollection2 = new GeometryPointCollection(2);
					// Only the points written into the last argument are appended to
					// pointCollection; anything written into the other temporary collection is not
					// used.
					this.ApplyRendatiaPointsAtTime(atime, geometryPointCollection2, geometryPointCollection);
					foreach(GeometryPoint asource in geometryPointCollection)
					{
						pointCollection.Add(asource);
					}
				}
			}
		}

		/// <summary>
		/// Pressure nodes supply no maximum hydraulic grade line field.
		/// </summary>
		protected override IUnitizedField GetMaxHydraulicGradeLineField()
		{
			return null;
		}

		public override double SignedLength
		{
			get
			{
				// A node spans only the station tolerance, taken as feet and converted into the
				// profile's station unit, so it gets a small nonzero width instead of a measured
				// length.
				return UnitConversionManager.Current.UnitAt(base.StationUnitIndex).ConvertFrom(PressureNodeProfileComponentAdapterBase.STATION_TOLERANCE, Unit.Feet);
			}
		}

		protected override bool SupportsEnergyGradeLine
		{
			get
			{
				// Pairs with the override above, which builds the energy grade line points from
				// the line points directly.
				return false;
			}
		}

		public override double TopElevation
		{
			get
			{
				// The top follows the taller connecting conduit. For example, invert 100 with
				// neighbouring conduit heights 1.5 and 2.0 gives a top of 102.
				return this.GetLargestNeighboringPipeHeight() + this.InvertElevation;
			}
		}

		public override double GroundElevation
		{
			get
			{
				// The field lookup runs only on the first call; the value is still read on every
				// call, in the elevation unit.
				if (this.m_GroundElevationField == null)
				{
					this.m_GroundElevationField = (IUnitizedField)base.DomainElementManager.DomainElementField("Physical_GroundElevation", "Physical");
				}
				return base.GetUnitizedFieldValue(this.m_GroundElevationField, base.DomainElement.Id, ProfileUnitType.Elevation);
			}
		}

		/// <summary>
		/// Looks at only the previous and next elements on the profile path; the height of each
		/// comes from GetConduitHeight.
		/// </summary>
		private double GetLargestNeighboringPipeHeight()
		{
			double conduitHeight = base.GetConduitHeight(base.PreviousElementID);
			double conduitHeight2 = base.GetConduitHeight(base.NextElementID);
			return System.Math.Max(conduitHeight, conduitHeight2);
		}
	}
}
