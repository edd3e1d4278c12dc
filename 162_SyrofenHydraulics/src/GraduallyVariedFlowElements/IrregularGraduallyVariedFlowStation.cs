/*
 * Models a natural irregular cross section described by collections of stations, elevations,
 * roughness coefficients, and starting and ending stations, all handed to an IrregularSection for
 * flow area and wetted perimeter. Setting Depth also works out the water surface elevation from
 * the first entry of the elevation range computed from Elevations. Reading Roughness then uses
 * that elevation to compute a weighted value through the selected weighted roughness method.
 * Because of this chain, the geometry collections should be filled before Depth is set, or the
 * stored water surface elevation stays stale.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;



namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class IrregularGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
      private double m_WaterSurfaceElevation;
      private DoubleCollection m_Elevations;
      private DoubleCollection m_RoughnessCoefficients;
      private DoubleCollection m_Stations;
      private DoubleCollection m_StartingStations;
      private DoubleCollection m_EndingStations;

      /// <summary>
      /// Defaults to the shared ImprovedLotters instance and can be replaced through
      /// WeightedRoughnessMethod.
      /// </summary>
      public IWeightedRoughnessMethod m_WeightedRoughnessMethod;


      public IrregularGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new IrregularSection();
         m_Elevations = new DoubleCollection();
         m_Stations = new DoubleCollection();
         m_StartingStations = new DoubleCollection();
         m_EndingStations = new DoubleCollection();
         m_RoughnessCoefficients = new DoubleCollection();
         m_WeightedRoughnessMethod = ImprovedLotters.Instance;
      }

      public IrregularGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
      /// Gets the flow area of this station
      /// </summary>
      public override double FlowArea
      {
         get
         {
				return ((IrregularSection) m_UniformFlowSection).CalculateFlowArea(Depth, RoughnessCoefficients, Stations, Elevations, StartingStations, EndingStations);
         }
      }
      
      


      public override double WettedPerimeter
      {
         get
         {
				return ((IrregularSection) m_UniformFlowSection).CalculateWettedPerimeter(Depth, RoughnessCoefficients, Stations, Elevations, StartingStations, EndingStations);
         }
      }

      public override double Roughness
      {
         get
         {
            // Each read recomputes the weighted roughness from the current water surface elevation
            // and geometry, stores it in m_Roughness through the setter and then returns it. A
            // value set directly is therefore replaced on the next read.
            return Roughness = m_WeightedRoughnessMethod.SolveForWeightedRoughness(WaterSurfaceElevation, RoughnessCoefficients,
                                                                                   Stations, Elevations, StartingStations,
                                                                                   EndingStations);
         }
         set
         {
            m_Roughness = value;
         }
      }

      public IWeightedRoughnessMethod WeightedRoughnessMethod
      {
         get
         {
            return m_WeightedRoughnessMethod;
         }
         set
         {
            m_WeightedRoughnessMethod = value;
         }
      }


      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
			// Each collection is rebuilt as a new DoubleCollection constructed from the source
			// station's collection, not assigned directly.
			Elevations = new DoubleCollection(((IrregularGraduallyVariedFlowStation)aStation).Elevations);
			Stations = new DoubleCollection(((IrregularGraduallyVariedFlowStation)aStation).Stations);
			RoughnessCoefficients = new DoubleCollection(((IrregularGraduallyVariedFlowStation)aStation).RoughnessCoefficients);
         WaterSurfaceElevation = ((IrregularGraduallyVariedFlowStation)aStation).WaterSurfaceElevation;
			EndingStations = new DoubleCollection(((IrregularGraduallyVariedFlowStation)aStation).EndingStations);
			StartingStations = new DoubleCollection(((IrregularGraduallyVariedFlowStation)aStation).StartingStations);
         WeightedRoughnessMethod = ((IrregularGraduallyVariedFlowStation) aStation).WeightedRoughnessMethod;
         // Depth is set after Elevations so that its setter can recompute the water surface
         // elevation from the copied geometry. When Elevations is non-empty, this replaces the
         // elevation copied a few lines above.
         Depth = aStation.Depth;
         base.Copy(aStation);         
      }

      public override double Depth
      {
         get
         {
            return m_Depth;
         }
         set
         {
            m_Depth = value;
            // With no elevations, the water surface elevation is left unchanged, because there is
            // no range to measure the depth from.
            if (Elevations != null && Elevations.Count > 0)
            {
               DoubleCollection elevationRange = ((IrregularSection)m_UniformFlowSection).CalculateElevationRange(Elevations);
               m_WaterSurfaceElevation = ((IrregularSection)m_UniformFlowSection).CalculateSurfaceElevation(m_Depth, elevationRange[0]);
            }
         }
      }

      public DoubleCollection Elevations
		{
			get { return m_Elevations; }
			set { m_Elevations = value; }
		}

      public DoubleCollection Stations
		{
			get { return m_Stations; }
			set { m_Stations = value; }
		}

      public DoubleCollection StartingStations
		{
			get { return m_StartingStations; }
			set { m_StartingStations = value; }
		}

      public DoubleCollection EndingStations
		{
			get { return m_EndingStations; }
			set { m_EndingStations = value; }
		}

      public DoubleCollection RoughnessCoefficients
		{
			get { return m_RoughnessCoefficients; }
			set { m_RoughnessCoefficients = value; }
		}

      private double WaterSurfaceElevation
      {
         get
         {
            return m_WaterSurfaceElevation;
         }
         set
         {
            m_WaterSurfaceElevation = value;
         }
      }

	}

}
