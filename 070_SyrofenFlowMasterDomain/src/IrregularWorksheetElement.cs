/*
 * Models an open or closed channel worksheet whose cross-section is a list of station/elevation
 * points, split into roughness segments by point index. Most hydraulic results are worked out on
 * first read by the shared IrregularSection calculator, kept in NaN-initialised fields, and
 * written back through their setters into the manager's per-Id field store so they can be shown
 * and saved. WorksheetSolveFor decides which quantity is solved and which is read back as stored
 * input; getters pull their dependencies by reading other properties, so the order of evaluation
 * follows from those reads. Solve drives the whole chain, including the gradually varied flow
 * profile, which must be built before the velocity and headloss reads that use its subreach.
 * SetGeometricValues loads the geometry and decides whether the channel is open or closed.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// An IrregularWorksheetElement represents the data and calculations 
	/// for an open channel flow worksheet.
	/// </summary>
	public class IrregularWorksheetElement : LinkWorksheetElement
	{
		/// <summary>
		/// Cached results start as NaN, and each getter tests Double.IsNaN to decide whether to
		/// compute; no member of this class sets them back to NaN, so once computed a value is
		/// reused for this instance's life.
		/// </summary>
		private double m_RoughnessCoefficient = double.NaN;
		private double m_ChannelSlope = double.NaN;
		private double m_WaterSurfaceElevation = double.NaN;
		private double m_Discharge = double.NaN;
		private double m_KinematicViscosity = double.NaN;
		private double m_FlowArea = double.NaN;
		private double m_WettedPerimeter = double.NaN;
		private double m_HydraulicRadius = double.NaN;
		private double m_TopWidth = double.NaN;
		private double m_ActualDepth = double.NaN;
		private double m_CriticalDepth = double.NaN;
		private double m_CriticalSlope = double.NaN;		
		private double m_Velocity = double.NaN;
		private double m_VelocityHead = double.NaN;
		private double m_SpecificEnergy = double.NaN;
		private double m_FroudeNumber = double.NaN;

		/// <summary>
		/// End depths of the gradually varied flow profile; m_DownstreamDepth is passed by ref to
		/// the upstream-start profile calculation, which fills it in.
		/// </summary>
		private double m_DownstreamDepth = double.NaN;
		private double m_UpstreamDepth = double.NaN;
		/// <summary>
		/// Set only as a side effect of building ProfilePoints, which is why IsZone3Profile reads
		/// ProfilePoints first.
		/// </summary>
		private bool m_IsZone3Profile;

		/// <summary>
		/// An empty list means the profile has not been built yet; ProfilePoints fills it on first
		/// read and returns it unchanged after that.
		/// </summary>
		private ArrayList m_ProfilePoints = new ArrayList();
		/// <summary>
		/// Copied from the direct-step calculator when the profile is built; stays null until
		/// ProfilePoints has run.
		/// </summary>
		private ArrayList m_GVFProfileStationCollection;

		private double m_ProfileHeadloss = double.NaN;
		private double m_DownstreamVelocity = double.NaN;
		private double m_UpstreamVelocity = double.NaN;

		
		/// <summary>
		/// Only meaningful for Darcy-Weisbach friction; for other methods the FrictionFactor and
		/// ReynoldsNumber getters return 0 and never touch these fields.
		/// </summary>
		private double m_FrictionFactor = double.NaN;		
		private double m_ReynoldsNumber = double.NaN;

		/// <summary>
		/// Lazy copies of the section and segment definition lists; each is built on first access
		/// and then reused, and nothing here sets them back to null.
		/// </summary>
		private DoubleCollection m_StationCollection;
		private DoubleCollection m_ElevationCollection;
		private DoubleCollection m_StartingStationCollection;
		private DoubleCollection m_EndingStationCollection;
		private DoubleCollection m_RoughnessCoefficientCollection;
		private DoubleCollection m_RoughnessHeightCollection;

		
		/// <summary>
		/// Single stateless-looking calculator shared by every getter for area, perimeter, depth,
		/// slope and similar section results.
		/// </summary>
		private IrregularSection m_IrregularSection = new IrregularSection();

		/// <summary>
		/// Built by ProfilePoints and null until then; ProfileHeadloss and the velocity getters
		/// read it directly, so they rely on the profile having been built first.
		/// </summary>
		private IrregularGraduallyVariedFlowSubreach m_SubReach;

		private double m_MinElevation = double.NaN;
		private double m_MaxElevation = double.NaN;

		/// <summary>
		/// The same ArrayList instance is cleared and refilled by every read of
		/// RatingTableSetupCollection.
		/// </summary>
		ArrayList m_RatingTableSetupCollection = new ArrayList();

		/// <summary>
		/// Keeps the results of the last profile run (description, station collection) that
		/// ProfilePoints copies out after calculating.
		/// </summary>
		private DirectStepProfileCalculator m_DirectStepProfileCalculator = new DirectStepProfileCalculator();



		/// <summary>
		/// Constructs a new worksheet element.
		/// </summary>				
		/// <param name="id">
		/// The id of this IrregularWorksheetElement.
		/// </param> 
		/// <param name="manager">
		/// The manager of this IrregularWorksheetElement.
		/// </param>
		/// <param name="dataBroker">
		/// The SupportElementManagerDataBroker corresponding to the ModelingElement 
		/// that contains this IrregularWorksheetElement.
		/// </param>
		public IrregularWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{
		
		}



        /// <summary>
        /// Solves the channel worksheet and reports any error messages.
        /// </summary>
		public override void Solve()
		{
			// Clears earlier messages so text from a previous solve does not carry over; later
			// steps either assign or append to this value.
			CalculationMessages = "";

			// Runs the base solve before any of the properties below are evaluated.
			base.Solve();

			// Reading SelectedFrictionMethod also stores Mannings in the manager field when no
			// method was chosen, so every later friction lookup sees a real method.
			SelectedFrictionMethod selectedMethod = this.SelectedFrictionMethod;
			
			DoubleCollection elevRange = m_IrregularSection.CalculateElevationRange(Elevations);

			// Each of these reads makes the getter compute its value and store it through its
			// setter; the locals are not used afterwards. A validation failure in any getter
			// throws and ends Solve at that point.
			double actualDepth = ActualDepth;
			double roughness = RoughnessCoefficient;
			double area = FlowArea;
			double perimeter = WettedPerimeter;
			double radius = HydraulicRadius;
			double top = TopWidth;
			double velocity = Velocity;
			double critdepth = CriticalDepth;
			double critslope = CriticalSlope;
			double velocityhead = VelocityHead;
			double energy = SpecificEnergy;
			double froude = FroudeNumber;
			string flowtype = FlowType;
			string elevationrange = ElevationRange;
			double reynolds = ReynoldsNumber;



			
			// Only open channels (IsOpenChannel == 1) are checked for water rising above an end
			// point; closed sections are checked against their top elevation in the getters
			// instead.
			if (IsOpenChannel == 1)
			{
				// the open channel cannot have a water elevation greater than the
				// ends of the channel

				if (WaterSurfaceElevation > Elevations[0] || WaterSurfaceElevation > Elevations[Elevations.Count-1])
				{
					// The excess is measured from the lower of the two end elevations: with ends
					// at 105 and 102 and a water surface at 104, the lower end is 102 and the
					// reported difference is 2.
					double lowerElevation = Math.Min(Elevations[0], Elevations[Elevations.Count-1]);
					double difference = m_WaterSurfaceElevation - lowerElevation;

					CalculationMessages = (Syrofen.Support.Support.TextManager.Current[ "fmWaterElevationExceedsLowestEndStationBy" ]+" "+difference.ToString()+"ft. ");
					
				}
			}

			// Appends rather than assigns, so the end-elevation message above is kept when both
			// apply.
			if (IsFlowDivided())
			{
				CalculationMessages += Syrofen.Support.Support.TextManager.Current[ "fmFlowIsDivided" ];
			}

			
			// Finds the smallest segment roughness; the loop assumes RoughnessCollection has at
			// least one entry, since it starts from index 0.
			double lowestCoefficient = RoughnessCollection[0];
			for( int i = 0; i < RoughnessCollection.Count; i++)
			{
				if ( RoughnessCollection[i] < lowestCoefficient )
				{
					lowestCoefficient = RoughnessCollection[i];
				}
			}

			// Under the Lotters method a composite roughness below every individual segment value
			// is reported with a message suggesting the improved method.
			if (SelectedCurrentWeightedRoughnessMethod == SelectedWeightedRoughnessMethod.Lotters && roughness < lowestCoefficient)
			{
				CalculationMessages = (Syrofen.Support.Support.TextManager.Current[ "fmResultedWeightedRoughnessIsLessThanAnyIndividualRoughnessConsiderUsingImprovedLottersWeightedRoughnessMethod" ]);
			}


			// These profile values are read so that their getters run and store the
			// downstream/upstream results; the locals themselves are discarded. ProfilePoints is
			// read first, as it builds the subreach the velocities and headloss use.
			ArrayList profilePoints = ProfilePoints;
			double upstreamDepth = UpstreamDepth;
			double downstreamDepth = DownstreamDepth;
			double downstreamVel = DownstreamVelocity;
			double upstreamVel = UpstreamVelocity;
			double hLoss = ProfileHeadloss;
			string description = ProfileDescription;
		}

		/// <summary>
		/// Checks if the flow in an open channel is divided into more than one
		/// part below the water surface
		/// </summary>
		public bool IsFlowDivided()
		{
			// Builds a single segment running from point index 0 to the last point index so the
			// cut covers the whole section regardless of the real segment layout.
			DoubleCollection startingStations = new DoubleCollection();
			DoubleCollection endingStations = new DoubleCollection();
			DoubleCollection roughnessCoefficients = new DoubleCollection();

			startingStations.Add(0);
			// Segment ends are point indices stored as doubles, matching the StartingStationIndex
			// and EndingStationIndex fields; with 7 points the ending index is 6.
			endingStations.Add((double)Stations.Count - 1);
			roughnessCoefficients.Add(.01d);

			// The cut returns one entry per separate wetted part below the water surface, so a
			// count above one means the flow is split, for example by a bar in the middle of the
			// channel.
			ArrayList intersections = m_IrregularSection.CutSectionBelowSurfaceElevation(
				Stations, Elevations, startingStations, endingStations, roughnessCoefficients, WaterSurfaceElevation);

			
			// Closed channels are never reported as divided, whatever the cut returns.
			if (intersections.Count > 1 && IsOpenChannel == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Sets the geometric values of the worksheet using the passed in ArrayLists
		/// that represent the irrregular channel's section and segment definitions 
		/// </summary>
		/// <param name="aSectionList">
		/// The ArrayList containing the section definitions of the irregular channel
		/// </param> 
		/// <param name="aSegmentList">
		/// The ArrayList containing the segment definitions of the irregular channel
		/// </param>		
		public void SetGeometricValues(ArrayList aSectionList, ArrayList aSegmentList)
		{

			// Local copies of the incoming stations and elevations, used below to decide open or
			// closed from the first and last points.
			DoubleCollection stations = new DoubleCollection();
			DoubleCollection elevations = new DoubleCollection();
				
			ICollectionFieldListManager segmentList = SegmentDefinitions;
			ICollectionFieldListManager sectionList = SectionDefinitions;

			// The list is cleared before adding, so row i of the field list corresponds to item i
			// of the incoming list.
			sectionList.Clear();
			for (int i=0; i<aSectionList.Count; i++)
			{
				sectionList.Add();
				((IEditField)sectionList.Field("Station")).SetValue(i, ((IrregularSectionDefinitionElement)(aSectionList[i])).Station);
				((IEditField)sectionList.Field("Elevation")).SetValue(i, ((IrregularSectionDefinitionElement)(aSectionList[i])).Elevation);
				stations.Add(((IrregularSectionDefinitionElement)(aSectionList[i])).Station);
				elevations.Add(((IrregularSectionDefinitionElement)(aSectionList[i])).Elevation);
			}

			segmentList.Clear();
			// Segment rows are rebuilt the same way; each row holds start and end point indices
			// plus both a roughness coefficient and a roughness height.
			for (int i=0; i<aSegmentList.Count; i++)
			{
				segmentList.Add();
				((IEditField)segmentList.Field("StartingStationIndex")).SetValue(i, ((IrregularSegmentDefinitionElement)(aSegmentList[i])).StartingStation);
				((IEditField)segmentList.Field("EndingStationIndex")).SetValue(i, ((IrregularSegmentDefinitionElement)(aSegmentList[i])).EndingStation);
				((IEditField)segmentList.Field("RoughnessCoefficient")).SetValue(i, ((IrregularSegmentDefinitionElement)(aSegmentList[i])).RoughnessCoefficient);
				((IEditField)segmentList.Field("RoughnessHeight")).SetValue(i, ((IrregularSegmentDefinitionElement)(aSegmentList[i])).RoughnessHeight);
			}

			// Writes the edited lists back into the manager fields for this Id.
			SectionDefinitions = sectionList;
			SegmentDefinitions = segmentList;

			if (stations.Count > 0)
			{
				
				// A section whose first and last points coincide in both station and elevation is
				// treated as a closed conduit, for example a loop starting and ending at station
				// 0, elevation 10.
				if (stations[0] == stations[stations.Count-1] && elevations[0] == elevations[elevations.Count-1])
				{
					// if the stations and elevations match, the worksheet is a closed channel
					IsOpenChannel = 0;
				}
				else
				{
					IsOpenChannel = 1;
				}

				// Stores the section's minimum (range[0]) and maximum (range[1]) elevations; the
				// try block that follows reads RoughnessCoefficient only to run its validation,
				// and any exception is left for the next solve to report.
				DoubleCollection range = m_IrregularSection.CalculateElevationRange(Elevations);
				MinElevation = range[0];
				MaxElevation = range[1];

				// Make sure the data of the channel is valid
				try
				{

				// Checks to make sure the starting and ending stations are valid
				// Also checks to see if any roughness coefficient is zero
				double roughnessCoef = RoughnessCoefficient;
				}
				catch
				{
					// If these operations are not successful, then the data must be
					// invalid.  Therefore no further action is taken.  An error will be 
					// reported when it is solved
				}
			}
			else
			{
				// With no points the channel defaults to open and its elevation range is shown as
				// undefined.
				IsOpenChannel = 1;
				ElevationRange = Syrofen.Support.Support.TextManager.Current[ "fmUndefined" ];
			}
		

		}  
		

		#region Property Manipulators

		/// <summary>
		/// Manipulates the RoughnessCoefficient of the IrregularWorksheetElement.
		/// </summary>
		public double RoughnessCoefficient
		{
			// The same property holds either a roughness height (Darcy-Weisbach variants) or a
			// roughness coefficient (other methods), and the setter routes the value to the
			// matching manager field.
			set
			{
				if( SelectedFrictionMethod == Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
					SelectedFrictionMethod == Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain )
				{
					((IrregularWorksheetElementManager)Manager).RoughnessHeightField.SetValue(Id, value);
				}
				else
				{
					((IrregularWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
				}
			}
			// Computes only while the cache is NaN; when roughness is the solved quantity it is
			// back-calculated from slope, velocity and hydraulic radius, otherwise it is a
			// weighted composite of the segment roughness values at the current water surface.
			get
			{

				if (Double.IsNaN(m_RoughnessCoefficient))
				{
					DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );

					// A closed section cannot hold water above its top elevation (range[1]).
					if (IsOpenChannel == 0 && WaterSurfaceElevation > range[1])
					{					
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationCannotBeGreaterThanMaximumElevation" ]);					
					}

					// Both partial-depth and full-flow roughness solves need a positive slope and
					// a positive discharge as inputs.
					if (this.WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient ||
						this.WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
					{
			
						if(ChannelSlope <= 0)
						{
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmSlopeCannotBeZero" ]);
						}

						if( WorksheetSolveFor != WorksheetSolveFor.Discharge )
						{
							if(Discharge <= 0)
							{
								throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ]);
							}
						}

						// The water surface must lie above the lowest point (range[0]);
						// normal-depth solves skip this because there the water surface follows
						// from the computed depth.
						if (WaterSurfaceElevation <= range[0] && WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
						{					
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationMustBeGreaterThanMinimumElevation" ]);					
						}

						if(ChannelSlope <= 0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current[ "fmSlopeMustBeGreaterThanZero" ]);				
						}


						// Assigning through the property also writes the result to the manager
						// field; the Velocity read here comes from discharge and area, since
						// discharge is an input in this mode.
						RoughnessCoefficient = m_RoughnessCoefficient = m_IrregularSection.CalculateRoughnessCoefficient(ChannelSlope, 
							Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
					}
					else
					{
						// Composite roughness uses the method returned by WeightedRoughnessMethod,
						// which depends on whether the channel is open or closed.
						RoughnessCoefficient = m_RoughnessCoefficient = 
							WeightedRoughnessMethod.SolveForWeightedRoughness(
							WaterSurfaceElevation, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );
								
					}
				}
				else
				{
					// Once cached, the value is still re-read from the stored field on each
					// access, so it reflects anything written to that field since.
					if( SelectedFrictionMethod == Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
						SelectedFrictionMethod == Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain )
					{
						m_RoughnessCoefficient = (double)((IrregularWorksheetElementManager)Manager).RoughnessHeightField.GetValue( Id );
					}
					else
					{
						m_RoughnessCoefficient = (double)((IrregularWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue( Id );
					}

				}

				return m_RoughnessCoefficient;
			}
		}

		/// <summary>
		/// Manipulates the Discharge of the IrregularWorksheetElement.
		/// </summary>
		public double Discharge
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
			}
			get
			{
				// Computes only while the cache is NaN; in discharge and full-flow capacity solves
				// the flow comes from the friction-based velocity and the flow area, otherwise it
				// is the stored input.
				if (Double.IsNaN(m_Discharge))
				{
					DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );

					// Closed sections may not have the water surface above their top elevation.
					if (IsOpenChannel == 0 && WaterSurfaceElevation > range[1])
					{					
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationCannotBeGreaterThanMaximumElevation" ]);					
					}
					if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
					{
						if(ChannelSlope <= 0)
						{
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmSlopeCannotBeZero" ]);
						}							

						if (WaterSurfaceElevation <= range[0] && WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
						{					
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationMustBeGreaterThanMinimumElevation" ]);					
						}
						
						if (ChannelSlope<=0)
						{
							throw new Exception(Syrofen.Support.Support.TextManager.Current[ "fmSlopeMustBeGreaterThanZero" ]);	
						}
						

						// Velocity here takes its friction-equation route, because
						// WorksheetSolveFor is Discharge or FullFlowCapacity, so discharge depends
						// on slope, roughness and hydraulic radius.
						Discharge = m_Discharge = m_IrregularSection.CalculateDischarge(Velocity, FlowArea);
					}
					else
					{
						// In every other solve mode discharge is an input, read once from the
						// stored field.
						m_Discharge = (double)((IrregularWorksheetElementManager)Manager).DischargeField.GetValue( Id );
					}
				}
				return m_Discharge;
			}
		}
		
		/// <summary>
		/// Manipulates the KinematicViscosity of the IrregularWorksheetElement.
		/// </summary>
		public double KinematicViscosity
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).KinematicViscosityField.SetValue(Id, value);
			}		
			get
			{
				// Read once from the stored field; the value is passed into every friction
				// calculation that involves viscosity.
				if (Double.IsNaN(m_KinematicViscosity))
				{
					m_KinematicViscosity = (double)((IrregularWorksheetElementManager)Manager).KinematicViscosityField.GetValue( Id );
				}

				return m_KinematicViscosity;
			}
		} 
		
		/// <summary>
		/// Manipulates the FlowArea of the IrregularWorksheetElement.
		/// </summary>
		public double FlowArea
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
			}
			get
			{
				if (Double.IsNaN(m_FlowArea))
				{
					DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );
					// Area needs a water surface above the section's lowest point, except when
					// solving for normal depth, where the depth is computed instead.
					if ( WaterSurfaceElevation <= range[0] && WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
					{					
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationMustBeGreaterThanMinimumElevation" ]);					
					}

					// Area comes from the current ActualDepth and the segment layout, and is also
					// written to the manager field.
					FlowArea = m_FlowArea = m_IrregularSection.CalculateFlowArea(	
						ActualDepth, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );				
				}
				
				return m_FlowArea;
			}
		} 
			
		/// <summary>
		/// Manipulates the WettedPerimeter of the IrregularWorksheetElement.
		/// </summary>
		public double WettedPerimeter
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).WettedPerimeterField.SetValue(Id, value);
			}
			
			get
			{
				if (Double.IsNaN(m_WettedPerimeter))
				{
					// Perimeter uses the same depth and segment inputs as FlowArea.
					WettedPerimeter = m_WettedPerimeter = m_IrregularSection.CalculateWettedPerimeter(	
						ActualDepth, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );
				}

				
				return m_WettedPerimeter;
			}
		} 
		
		/// <summary>
		/// Manipulates the HydraulicRadius of the IrregularWorksheetElement.
		/// </summary>
		public double HydraulicRadius
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).HydraulicRadiusField.SetValue(Id, value);
			}
			
			get
			{
				if (Double.IsNaN(m_HydraulicRadius))
				{
					// Radius is area over perimeter; with a dry section (area 0 and perimeter 0)
					// the division gives NaN, which the next check replaces with 0 so the cache is
					// filled.
					HydraulicRadius = m_HydraulicRadius = FlowArea / WettedPerimeter;

					if ( FlowArea == 0 )
					{
						HydraulicRadius = m_HydraulicRadius = 0;
					}
				}

				

				return m_HydraulicRadius;
			}
		} 

		/// <summary>
		/// Manipulates the Top Width of the IrregularWorksheetElement.
		/// </summary>
		public double TopWidth
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).TopWidthField.SetValue(Id, value);
			}
			
			get
			{
				// Unlike most getters this one has no cache check, so top width is recomputed and
				// rewritten on every read.
				TopWidth = m_TopWidth = m_IrregularSection.CalculateTopWidth(	
					ActualDepth, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );

				return m_TopWidth;
			}
		} 
		
		/// <summary>
		/// Manipulates the Depth of the IrregularWorksheetElement.
		/// </summary>
		public double ActualDepth
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).DepthField.SetValue(Id, value);

				// In normal-depth mode, setting the depth also sets the water surface to the
				// lowest elevation plus that depth; the WaterSurfaceElevation setter only goes
				// back to ActualDepth when not in normal-depth mode, so the two setters never call
				// each other in a loop.
				if (this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
				{
					
					DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );
					WaterSurfaceElevation = m_IrregularSection.CalculateSurfaceElevation(
						(double)((IrregularWorksheetElementManager)Manager).DepthField.GetValue( Id ),
						range[0]);
				}
			}
			
			get
			{
				// Depth has no cache check, so it is recomputed and stored on every read.
				DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );

				if (IsOpenChannel == 0 && WaterSurfaceElevation > range[1])
				{					
					throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationCannotBeGreaterThanMaximumElevation" ]);					
				}

				

				// In normal-depth mode the depth is solved from slope, discharge and roughness,
				// which requires a positive slope and discharge.
				if (this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
				{
					if(ChannelSlope <= 0)
					{
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmSlopeCannotBeZero" ]);
					}
					else if( WorksheetSolveFor != WorksheetSolveFor.Discharge && Discharge <= 0 )
					{
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ]);
					}
				
					// The section solver finds the depth at which the given discharge flows under
					// the chosen friction and weighting methods.
					ActualDepth = m_ActualDepth = m_IrregularSection.CalculateDepth(
						ChannelSlope, WeightedRoughnessMethod, Discharge, FrictionMethod, 
						RoughnessCollection, Stations, Elevations, StartingStations, EndingStations, KinematicViscosity );
					

				
					// A NaN from the solver is stored as a depth of 0 rather than left as NaN.
					if( Double.IsNaN( m_ActualDepth ) )
					{
						ActualDepth = m_ActualDepth = 0;
					}
				}
				else
				{
					// In every other mode depth is simply the water surface minus the section's
					// lowest point, taken from the elevations.
					ActualDepth = m_ActualDepth = m_IrregularSection.CalculateDepth(WaterSurfaceElevation, Elevations);
				}

				



				return m_ActualDepth;
			}
		} 
		
		/// <summary>
		/// Manipulates the CriticalDepth of the IrregularWorksheetElement.
		/// </summary>				
		public double CriticalDepth
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).CriticalDepthField.SetValue(Id, value);
			}			
			
			get
			{
				if (Double.IsNaN(m_CriticalDepth))
				{
					// Critical depth is found from discharge and the section geometry; ActualDepth
					// and TopWidth are passed in as well, so both are evaluated first.
					CriticalDepth = m_CriticalDepth = m_IrregularSection.CalculateCriticalDepth(	
						Discharge, ActualDepth, TopWidth, Stations, Elevations, StartingStations, EndingStations, RoughnessCollection );
				}

				

				return m_CriticalDepth;
			}		
		} 

		/// <summary>
		/// Manipulates the CriticalSlope of the IrregularWorksheetElement.
		/// </summary>
		public double CriticalSlope
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).CriticalSlopeField.SetValue(Id, value);
			}
			
			get
			{
				// This discharge check runs on every read, even when the slope is already cached,
				// unless discharge is the solved quantity.
				if (this.WorksheetSolveFor != WorksheetSolveFor.Discharge &&
					this.WorksheetSolveFor != WorksheetSolveFor.FullFlowCapacity &&
					this.Discharge <= 0)
				{
					throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ]);
				}

				

				if (Double.IsNaN(m_CriticalSlope))
				{
					// Area, top width and perimeter are evaluated at critical depth, not at the
					// actual depth, because critical slope describes flow at critical depth.
					double flowArea = m_IrregularSection.CalculateFlowArea(	
						CriticalDepth, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );
					double topWidth = m_IrregularSection.CalculateTopWidth(	
						CriticalDepth, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );
					double wettedPerimeter = m_IrregularSection.CalculateWettedPerimeter(
						CriticalDepth, RoughnessCollection, Stations, Elevations, StartingStations, EndingStations );
					
					// Combines the critical-depth geometry with the roughness, friction method and
					// viscosity to obtain the slope that would produce critical flow.
					CriticalSlope = m_CriticalSlope = m_IrregularSection.CalculateCriticalSlope(
						RoughnessCoefficient, CriticalDepth, ActualDepth, ChannelSlope, FrictionMethod,
						flowArea, topWidth, wettedPerimeter, KinematicViscosity );
				}
				
				return m_CriticalSlope;
			}
		} 
		/// <summary>
		/// Manipulates the Velocity of the IrregularWorksheetElement.
		/// </summary>
		public double Velocity
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
			}
			
			get
			{
				if (Double.IsNaN(m_Velocity))
				{
					// When discharge is solved, velocity comes from the friction equation at the
					// current hydraulic radius; otherwise it is discharge divided across the flow
					// area, so the two routes never depend on each other.
					if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
					{
						Velocity = m_Velocity = m_IrregularSection.CalculateVelocityGivenHydraulicRadius(
							ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);

					}
					else
					{
						Velocity = m_Velocity = m_IrregularSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
					}
				}
				
				return m_Velocity;
			}
		} 
		
		/// <summary>
		/// Manipulates the VelocityHead of the IrregularWorksheetElement.
		/// </summary>
		public double VelocityHead
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).VelocityHeadField.SetValue(Id, value);
			}
			
			get
			{
				if (Double.IsNaN(m_VelocityHead))
				{
					// Velocity head is derived from the cached velocity only.
					VelocityHead = m_VelocityHead = m_IrregularSection.CalculateVelocityHead(Velocity);
				}
				return m_VelocityHead;
			}
		} 
		
		/// <summary>
		/// Manipulates the SpecificEnergy of the IrregularWorksheetElement.
		/// </summary>
		public double SpecificEnergy
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SpecificEnergyField.SetValue(Id, value);
			}
			
			get
			{
				
				if (Double.IsNaN(m_SpecificEnergy ))
				{
					DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );

					// Closed sections cannot carry water above their top elevation.
					if (IsOpenChannel == 0 && WaterSurfaceElevation > range[1])
					{					
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationCannotBeGreaterThanMaximumElevation" ]);					
					}

					// Specific energy combines the current depth with the velocity head.
					SpecificEnergy = m_SpecificEnergy = m_IrregularSection.CalculateSpecificEnergy(
						ActualDepth, VelocityHead);
				}				

				return m_SpecificEnergy;
			}
		}

		/// <summary>
		/// Manipulates the FroudeNumber of the IrregularWorksheetElement.
		/// </summary>
		public double FroudeNumber
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).FroudeNumberField.SetValue(Id, value);
			}
			
			get
			{
				if (Double.IsNaN(m_FroudeNumber ))
				{
					// Froude number uses depth, discharge, top width and area, so top width is
					// recomputed as part of this read.
					FroudeNumber = m_FroudeNumber = m_IrregularSection.CalculateFroudeNumberGivenDepth(
						ActualDepth, Discharge, TopWidth, FlowArea);
				}

				return m_FroudeNumber;
			}
		}

		/// <summary>
		/// Manipulates the FlowType of the IrregularWorksheetElement.
		/// </summary>
		public string FlowType
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).FlowTypeField.SetValue(Id, value);
			}
			
			get
			{
				// The result is written through the setter and then read back from the manager
				// field, so if no case below matches, the previously stored text is returned.
				DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );

				if (IsOpenChannel == 0)
				{
					// A closed section with water at or above its top is reported as not
					// applicable, since it is flowing full.
					if (WaterSurfaceElevation >= range[1])
					{
						FlowType = Syrofen.Support.Support.TextManager.Current[ "fmN/A" ];
					}
					else
					{

						// Critical depth is recomputed here rather than taken from the
						// CriticalDepth cache, then compared with the actual depth and the Froude
						// number to classify the flow.
						double criticalDepth = m_IrregularSection.CalculateCriticalDepth(	
							Discharge, ActualDepth, TopWidth, Stations, Elevations, StartingStations, EndingStations, RoughnessCollection );
						switch (m_IrregularSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, ActualDepth, criticalDepth))
						{
							case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
								FlowType = Syrofen.Support.Support.TextManager.Current[ "fmFlowTypeSubCritical" ];
								break;
							case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
								FlowType = Syrofen.Support.Support.TextManager.Current[ "fmFlowTypeCritical" ];
								break;
							case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
								FlowType = Syrofen.Support.Support.TextManager.Current[ "fmFlowTypeSuperCritical" ];
								break;
						}
					}
				}
				else
				{
					// Open channels are always classified, whatever the water surface.
					double criticalDepth = m_IrregularSection.CalculateCriticalDepth(	
						Discharge, ActualDepth, TopWidth, Stations, Elevations, StartingStations, EndingStations, RoughnessCollection );
					switch (m_IrregularSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, ActualDepth, criticalDepth))
					{
						case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
							FlowType = Syrofen.Support.Support.TextManager.Current[ "fmFlowTypeSubCritical" ];
							break;
						case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
							FlowType = Syrofen.Support.Support.TextManager.Current[ "fmFlowTypeCritical" ];
							break;
						case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
							FlowType = Syrofen.Support.Support.TextManager.Current[ "fmFlowTypeSuperCritical" ];
							break;
					}
				}

				return (string)((IrregularWorksheetElementManager)Manager).FlowTypeField.GetValue( Id );
			}
		}

		/// <summary>
		/// Manipulates the ChannelSlope of the IrregularWorksheetElement.
		/// </summary>
		public double ChannelSlope
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
			}
			
			get
			{
				// Only the first read can compute the slope; every read returns the stored field
				// value, whether it was computed or entered.
				if (Double.IsNaN(m_ChannelSlope))
				{
					DoubleCollection range = m_IrregularSection.CalculateElevationRange( Elevations );

					if (IsOpenChannel == 0 && WaterSurfaceElevation > range[1])
					{					
						throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationCannotBeGreaterThanMaximumElevation" ]);					
					}

					// Slope is solved for both partial-depth and full-flow slope modes, and each
					// needs a positive discharge and a water surface above the lowest point.
					if (this.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope || this.WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
					{
						if (WorksheetSolveFor != WorksheetSolveFor.ChannelSlope && 
							this.WorksheetSolveFor != WorksheetSolveFor.FullFlowSlope && 
							ChannelSlope<=0)
						{
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmSlopeCannotBeZero" ]);
						}

						if (WorksheetSolveFor != WorksheetSolveFor.Discharge && 
							this.WorksheetSolveFor != WorksheetSolveFor.FullFlowCapacity && 
							Discharge<=0)
						{
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ]);
						}

						if (WaterSurfaceElevation <= range[0] && WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
						{					
							throw new ArgumentException(Syrofen.Support.Support.TextManager.Current[ "fmWaterSurfaceElevationMustBeGreaterThanMinimumElevation" ]);					
						}

						// Calculates the ChannelSlope from the Velocity, RoughnessCoefficient
						// and Radius of Hydraulic
						ChannelSlope = m_ChannelSlope = m_IrregularSection.CalculateFrictionSlope(
							Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
							
					}
					else
					{
						m_ChannelSlope = (double)((IrregularWorksheetElementManager)Manager).SlopeField.GetValue( Id );
					}
				}
				else
				{
					m_ChannelSlope = (double)((IrregularWorksheetElementManager)Manager).SlopeField.GetValue( Id );
				}
				return m_ChannelSlope;
			}
		} 
		
		/// <summary>
		/// Manipulates the FrictionFactor of the IrregularWorksheetElement.
		/// </summary>
		public double FrictionFactor
		{
			set
			{
				// FrictionMethod returns a new DarcyWeisbach object for either Darcy-Weisbach
				// choice, so this type test matches both variants.
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
				{
					((IrregularWorksheetElementManager)Manager).FrictionFactorField.SetValue(Id, value);
				}
				else
				{
					// do nothing
				}
			}
			
			get
			{
				// Non-Darcy-Weisbach methods have no friction factor, so 0 is returned and nothing
				// is cached or stored.
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
				{
					if (Double.IsNaN(m_FrictionFactor))
					{
						// Solved from velocity, radius, slope and the Reynolds number, which is
						// itself computed first if not yet cached.
						FrictionFactor = m_FrictionFactor = ((Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(
							Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
					}

					return m_FrictionFactor;

				}
				else
				{
					return 0;
				}		
			}
		} 
		
		/// <summary>
		/// Manipulates the ReynoldsNumber of the IrregularWorksheetElement.
		/// </summary>
		public double ReynoldsNumber
		{
			set
			{
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
				{
					((IrregularWorksheetElementManager)Manager).ReynoldsNumberField.SetValue(Id, value);
				}
				else
				{
					// do nothing;
				}
			}
			
			get
			{
				// Reynolds number only applies to Darcy-Weisbach; other methods get 0.
				if (FrictionMethod is Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)
				{
					if (Double.IsNaN(m_ReynoldsNumber))
					{
						// Derived from velocity, hydraulic radius and kinematic viscosity.
						ReynoldsNumber = m_ReynoldsNumber = ((Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(
							Velocity, HydraulicRadius, KinematicViscosity);
					}					

					return m_ReynoldsNumber;
				}
				else
				{
					return 0;
				}
			}
		} 

		/// <summary>
		/// Manipulates the ElevationRange of the IrregularWorksheetElement
		/// </summary>
		public string ElevationRange
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).ElevationRangeField.SetValue(Id, value);
			}
			
			get
			{
				// Holds text rather than numbers; SetGeometricValues stores an undefined marker
				// here when the section has no points.
				return (string)((IrregularWorksheetElementManager)Manager).ElevationRangeField.GetValue( Id );
			}
		}

		/// <summary>
		/// Manipulates the MinElevation of the IrregularWorksheetElement
		/// </summary>
		public double MinElevation
		{
			set
			{
				((IrregularWorksheetElementManager)(Manager)).MinimumElevationField.SetValue(Id, value);
			}
			
			get
			{
				// Recomputed from the elevations on every read and written back to the stored
				// minimum field.
				m_MinElevation = ElevationRangeCollection[0];

				MinElevation = m_MinElevation;
				return m_MinElevation;
			}
		}

		/// <summary>
		/// Manipulates the MaxElevation of the IrregularWorksheetElement
		/// </summary>
		public double MaxElevation
		{
			set
			{				
				((IrregularWorksheetElementManager)(Manager)).MaximumElevationField.SetValue(Id, value);			
			}
			
			get
			{
				// Same pattern as MinElevation, taking element 1 (the maximum) of the range.
				m_MaxElevation = ElevationRangeCollection[1];

				MaxElevation = m_MaxElevation;
				return m_MaxElevation;
			}
		}

		/// <summary>
		/// Returns a collection of the minimum and maximum elevations in the IrregularWorksheetElement
		/// </summary>
		public DoubleCollection ElevationRangeCollection
		{
			get
			{
				// Not cached: the range is recomputed from Elevations each time, with index 0 the
				// minimum and index 1 the maximum.
				return m_IrregularSection.CalculateElevationRange(Elevations);
			}
		}

		/// <summary>
		/// Returns a collection of the minimum and maximum stations in the IrregularWorksheetElement
		/// </summary>
		public DoubleCollection StationRangeCollection
		{
			get
			{
				return m_IrregularSection.CalculateStationRange(Stations);
			}
		}

		/// <summary>
		/// Manipulates the WaterSurfaceElevation of the IrregularWorksheetElement.
		/// </summary>
		public double WaterSurfaceElevation
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).ElevationField.SetValue(Id, value);
				
				// Outside normal-depth mode, setting the water surface also stores the matching
				// depth, computed from the stored elevation and the section's points.
				if (this.WorksheetSolveFor != WorksheetSolveFor.NormalDepth)
				{
					ActualDepth = m_IrregularSection.CalculateDepth(	
						(double)((IrregularWorksheetElementManager)Manager).ElevationField.GetValue( Id ), 
						Elevations );
				}

			}
			
			get
			{
				// In the three full-flow modes the water surface is forced to the section's
				// maximum elevation and stored through the setter, which in turn updates
				// ActualDepth.
				if (this.WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity ||
					this.WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness ||
					this.WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)				
				{
					if(m_ChannelSlope <= 0)
					{
						throw new Exception(Syrofen.Support.Support.TextManager.Current[ "fmSlopeMustBeGreaterThanZero" ]);				
					}

					// For channels flowing full, the WaterSurfaceElevation should take the maximum
					// elevation in the channel
					WaterSurfaceElevation = m_WaterSurfaceElevation = MaxElevation;					
				}	
				else
				{
					// In every other mode the water surface is read from the stored field on each
					// access.
					m_WaterSurfaceElevation = (double)((IrregularWorksheetElementManager)Manager).ElevationField.GetValue( Id );
				}
				
				
				
				return m_WaterSurfaceElevation;
			}
		}
		

		/// <summary>
		/// Manipulates the section definitions of the IrregularWorksheetElement.
		/// </summary>
		public ICollectionFieldListManager SectionDefinitions
		{

			set
			{
				((IrregularWorksheetElementManager)Manager).SectionDefinitionsField.SetValue(Id, value);
			}

			get
			{
				
				// Returns the manager's list object for this Id; SetGeometricValues edits it in
				// place and writes it back.
				return (ICollectionFieldListManager)((IrregularWorksheetElementManager)Manager).SectionDefinitionsField.GetValue( Id );
			}
		}


		/// <summary>
		/// Manipulates the segment definitions of the IrregularWorksheetElement.
		/// </summary>
		public ICollectionFieldListManager SegmentDefinitions
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SegmentDefinitionsField.SetValue(Id, value);
			}

			get
			{

				return (ICollectionFieldListManager)((IrregularWorksheetElementManager)Manager).SegmentDefinitionsField.GetValue( Id );
			}
		}
		

		/// <summary>
		/// The list of Stations in the section
		/// </summary>
		public DoubleCollection Stations
		{
			get
			{
				// Copied from the section definitions on first access; stations are read as
				// doubles from each row's Station field.
				if (m_StationCollection == null)
				{
					ICollectionFieldListManager sectionList = SectionDefinitions;

					// copy the values from the irregular section list to the m_StationCollection
					m_StationCollection = new DoubleCollection();
					for(int i=0; i<sectionList.Count; i++)
					{
						m_StationCollection.Add((double)sectionList.Field("Station").GetValue(i));
					}
				}

				return m_StationCollection;
			}
		}

		/// <summary>
		/// The list of Elevations in the section
		/// </summary>
		public DoubleCollection Elevations
		{
			get
			{
				// Built the same way as Stations from each row's Elevation field, so the two lists
				// line up point by point.
				if (m_ElevationCollection == null)
				{
					ICollectionFieldListManager sectionList = SectionDefinitions;

					// copy the values from the irregular section list to the m_ElevationCollection
					m_ElevationCollection = new DoubleCollection();
					for(int i=0; i<sectionList.Count; i++)
					{
						m_ElevationCollection.Add((double)sectionList.Field("Elevation").GetValue(i));
					}
				}

				return m_ElevationCollection;
			}
		}

		/// <summary>
		/// The list of Segment's starting points within the section
		/// </summary>
		public DoubleCollection StartingStations
		{
			get
			{
				// Segment start indices, one per segment row.
				if (m_StartingStationCollection == null)
				{
					ICollectionFieldListManager segmentList = SegmentDefinitions;

					// copy the values from the irregular section list to the m_StartingStationCollection
					m_StartingStationCollection = new DoubleCollection();
					for(int i=0; i<segmentList.Count; i++)
					{
						m_StartingStationCollection.Add((double)segmentList.Field("StartingStationIndex").GetValue(i));
					}
				}

				return m_StartingStationCollection;
			}
		}

		/// <summary>
		/// The list of Segment's ending points within the section
		/// </summary>
		public DoubleCollection EndingStations
		{
			get
			{
				// Segment end indices, in the same row order as StartingStations.
				if (m_EndingStationCollection == null)
				{
					ICollectionFieldListManager segmentList = SegmentDefinitions;

					// copy the values from the irregular section list to the m_EndingStationCollection
					m_EndingStationCollection = new DoubleCollection();
					for(int i=0; i<segmentList.Count; i++)
					{
						m_EndingStationCollection.Add((double)segmentList.Field("EndingStationIndex").GetValue(i));
					}
				}

				return m_EndingStationCollection;
			}
		}



		/// <summary>
		/// The list of RoughnessCoefficients or RoughnessHeights in the section
		/// </summary>
		public DoubleCollection RoughnessCollection
		{
			get
			{
				// Darcy-Weisbach variants work with roughness heights, while every other friction
				// method uses roughness coefficients, so this picks the list that matches the
				// current method.
				if(SelectedFrictionMethod == Syrofen.FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachColebrookWhite ||
					SelectedFrictionMethod == Syrofen.FlowMaster.Domain.SelectedFrictionMethod.DarcyWeisbachSwameeJain )
				{
					return RoughnessHeights;
				}
				else
				{
					return RoughnessCoefficients;
				}
			}
		}

		/// <summary>
		/// The list of RoughnessCoefficients in the section
		/// </summary>
		public DoubleCollection RoughnessCoefficients
		{
			get
			{
				// Reading the start and end lists first makes sure their caches are built; the
				// locals are not used further.
				DoubleCollection startingStations = StartingStations;
				DoubleCollection endingStations = EndingStations;
				
				// Built once from each segment row's RoughnessCoefficient field.
				if (m_RoughnessCoefficientCollection == null)
				{
					ICollectionFieldListManager segmentList = SegmentDefinitions;

					// copy the values from the irregular segment list to the m_RoughnessCoefficientCollection
					m_RoughnessCoefficientCollection = new DoubleCollection();
					for(int i=0; i<segmentList.Count; i++)
					{
						m_RoughnessCoefficientCollection.Add((double)segmentList.Field("RoughnessCoefficient").GetValue(i));
					}
				}				

				return m_RoughnessCoefficientCollection;
			}
		} 

		/// <summary>
		/// The list of RoughnessHeights in the section
		/// </summary>
		public DoubleCollection RoughnessHeights
		{
			get
			{
				DoubleCollection startingStations = StartingStations;
				DoubleCollection endingStations = EndingStations;

				// Built once from each segment row's RoughnessHeight field, in segment order.
				if (m_RoughnessHeightCollection == null)
				{
					ICollectionFieldListManager segmentList = SegmentDefinitions;

					m_RoughnessHeightCollection = new DoubleCollection();

					for(int i=0; i<segmentList.Count; i++)
					{
						m_RoughnessHeightCollection.Add((double)segmentList.Field("RoughnessHeight").GetValue(i));
					}
				}

				return m_RoughnessHeightCollection;
			}
		}
		

		/// <summary>
		/// Manipulates the RatingTableSetupCollection of the IrregularWorksheetElement.
		/// </summary>
		public override ArrayList RatingTableSetupCollection
		{
			set
			{
				// Keeps the caller's list, then replaces every row of the stored list by deleting
				// from index 0 until it is empty and adding one row per setup element.
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager ratingTableSetupCollection = (ICollectionFieldListManager)
					((IrregularWorksheetElementManager)Manager).RatingTableSetupField.GetValue( Id );

				while (ratingTableSetupCollection.Count > 0)
				{
					ratingTableSetupCollection.Delete( 0 );
				}
				

				IEditField fieldID = (IEditField)ratingTableSetupCollection.Field("FieldID" );
				IEditField minimum = (IEditField)ratingTableSetupCollection.Field("Minimum" );
				IEditField maximum = (IEditField)ratingTableSetupCollection.Field("Maximum" );
				IEditField increment = (IEditField)ratingTableSetupCollection.Field("Increment" );

				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++) 
				{
					// Add returns the new row's index, which is used for the four field writes of
					// that element.
					int listIndex = ratingTableSetupCollection.Add();
					
					fieldID.SetValue(listIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID );
					minimum.SetValue(listIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum );
					maximum.SetValue(listIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum );
					increment.SetValue(listIndex, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment );
				}
                			
				((IrregularWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, ratingTableSetupCollection );
			}

			// Clears and refills the same list instance on each read, so a list returned earlier
			// changes when the property is read again.
			get
			{
				m_RatingTableSetupCollection.Clear();
				
				ICollectionFieldListManager ratingTableSetupCollection = (ICollectionFieldListManager)
					((IrregularWorksheetElementManager)Manager).RatingTableSetupField.GetValue( Id );
				for (int i = 0; i < ratingTableSetupCollection.Count; i++) 
				{
					RatingTableSetupElement ratingTableSetupElement = 
						new RatingTableSetupElement();

					ratingTableSetupElement.FieldID = (double)ratingTableSetupCollection.Field("FieldID" ).GetValue(i);
					ratingTableSetupElement.Minimum = (double)ratingTableSetupCollection.Field("Minimum" ).GetValue(i);
					ratingTableSetupElement.Maximum = (double)ratingTableSetupCollection.Field("Maximum" ).GetValue(i);
					ratingTableSetupElement.Increment = (double)ratingTableSetupCollection.Field("Increment" ).GetValue(i);
					
					m_RatingTableSetupCollection.Add(ratingTableSetupElement);
				}

				return m_RatingTableSetupCollection;
			}
		}
        	  

		/// <summary>
		/// Manipulates the FrictionMethod of the IrregularWorksheetElement.
		/// </summary>
		public Syrofen.Hydraulics.FrictionMethods.IFrictionMethod FrictionMethod
		{
			get
			{
				// Mannings, Hazen-Williams and Kutters return shared instances, while each
				// Darcy-Weisbach choice builds a new object per call around its friction-factor
				// equation.
				switch(SelectedFrictionMethod)
				{
					case SelectedFrictionMethod.Mannings:

						return Syrofen.Hydraulics.FrictionMethods.Mannings.Instance;

					case SelectedFrictionMethod.HazenWilliams:

						return Syrofen.Hydraulics.FrictionMethods.HazenWilliams.Instance;

					case SelectedFrictionMethod.Kutters:

						return Syrofen.Hydraulics.FrictionMethods.Kutters.Instance;

					case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:

						return new Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach(new Syrofen.Hydraulics.FrictionMethods.ColeBrookWhite(true));

					case SelectedFrictionMethod.DarcyWeisbachSwameeJain:

						return new Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach(new Syrofen.Hydraulics.FrictionMethods.SwameeJain(true));

				}

				// Any value not matched above falls back to Mannings.
				return Syrofen.Hydraulics.FrictionMethods.Mannings.Instance;
			}
		}

		/// <summary>
		/// Manipulates the SelectedFrictionMethod of the IrregularWorksheetElement.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SelectedFrictionMethodField.SetValue(Id, value);
			}
			
			get
			{
				// A stored value of None is replaced by Mannings and written back, so later reads
				// get Mannings directly.
				int selected = (int)((IrregularWorksheetElementManager)Manager).SelectedFrictionMethodField.GetValue( Id );
				if ( selected == (int)SelectedFrictionMethod.None )
				{
					this.SelectedFrictionMethod = SelectedFrictionMethod.Mannings;
					selected = (int)SelectedFrictionMethod.Mannings;
				}

				return (SelectedFrictionMethod) selected;
			}
			
		}


		/// <summary>
		/// Manipulates the IsOpenChannel of the IrregularWorksheetElement.
		/// </summary>
		public int IsOpenChannel
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).IsOpenChannelField.SetValue(Id, value);
			}
			
			get
			{
				// Stored as an integer: 1 marks an open channel and 0 a closed one, as set by
				// SetGeometricValues.
				return (int)((IrregularWorksheetElementManager)Manager).IsOpenChannelField.GetValue( Id );
			}
		}


		/// <summary>
		/// Returns the weighted roughness method of the IrregularWorksheetElement.
		/// </summary>
		public IWeightedRoughnessMethod WeightedRoughnessMethod
		{
			get
			{
				// Maps the stored choice for the current channel type to its shared method
				// instance.
				switch(this.SelectedCurrentWeightedRoughnessMethod)
				{
					case SelectedWeightedRoughnessMethod.ImprovedLotters:
						
						return ImprovedLotters.Instance;

					case SelectedWeightedRoughnessMethod.Lotters:
						
						return Lotters.Instance;

					case SelectedWeightedRoughnessMethod.Hortons:
						
						return Hortons.Instance;

					case SelectedWeightedRoughnessMethod.Pavlovskii:
						
						return Pavlovskii.Instance;

					case SelectedWeightedRoughnessMethod.Colebatch:
						
						return Colebatch.Instance;

					case SelectedWeightedRoughnessMethod.Cox:

						return Cox.Instance;
				}
				
				// Unmatched values fall back to the improved Lotters method.
				return ImprovedLotters.Instance;
			}
		}
		

		/// <summary>
		/// Returns the selected weighted roughness method for the current channel type
		/// (open or closed) of the IrregularWorksheetElement.
		/// </summary>
		public SelectedWeightedRoughnessMethod SelectedCurrentWeightedRoughnessMethod
		{
			get
			{
				// Open and closed channels keep separate weighted roughness choices, and the one
				// used depends on IsOpenChannel.
				if(IsOpenChannel==1)
				{
					return (SelectedWeightedRoughnessMethod)((IrregularWorksheetElementManager)Manager).SelectedOpenChannelWeightedRoughnessMethodField.GetValue( Id );
				}
				else
				{
					return (SelectedWeightedRoughnessMethod)((IrregularWorksheetElementManager)Manager).SelectedClosedChannelWeightedRoughnessMethodField.GetValue( Id );
				}
			}
		}

		/// <summary>
		/// Returns the SelectedOpenChannelWeightedRoughnessMethod of the IrregularWorksheetElement.
		/// </summary>
		public SelectedWeightedRoughnessMethod SelectedOpenChannelWeightedRoughnessMethod
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SelectedOpenChannelWeightedRoughnessMethodField.SetValue(Id, value);
			}
			get
			{
				return (SelectedWeightedRoughnessMethod)((IrregularWorksheetElementManager)Manager).SelectedOpenChannelWeightedRoughnessMethodField.GetValue( Id );
			}
		}


		/// <summary>
		/// Returns the SelectedClosedChannelWeightedRoughnessMethod of the IrregularWorksheetElement.
		/// </summary>
		public SelectedWeightedRoughnessMethod SelectedClosedChannelWeightedRoughnessMethod
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SelectedClosedChannelWeightedRoughnessMethodField.SetValue(Id, value);
			}
			get
			{
				return (SelectedWeightedRoughnessMethod)((IrregularWorksheetElementManager)Manager).SelectedClosedChannelWeightedRoughnessMethodField.GetValue( Id );
			}
		}


		/// <summary>
		/// Returns if the profile is a Gradually Varied Flow profile or a Rapidly Varied Flow profile
		/// </summary>
		public bool IsZone3Profile
		{
			get
			{
				// Reading ProfilePoints builds the profile if needed, which is what sets
				// m_IsZone3Profile.
				ArrayList temp = ProfilePoints;

				return m_IsZone3Profile;
			}

		}

		/// <summary>
		/// Returns if the profile is Upstream or Downstream
		/// </summary>
		public GVFBackwater SelectedGVFBackwater
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SelectedGVFBackwaterField.SetValue(Id, value);
			}
			get
			{
				return (GVFBackwater)((IrregularWorksheetElementManager)Manager).SelectedGVFBackwaterField.GetValue(Id);
			}

		}

		/// <summary>
		/// Returns which calculation method to use
		/// </summary>
		public GVFMethod SelectedGVFMethod
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).SelectedGVFMethodField.SetValue(Id, value);			}
			get
			{
				return (GVFMethod)((IrregularWorksheetElementManager)Manager).SelectedGVFMethodField.GetValue(Id);
			}

		}

		/// <summary>
		/// Manipulates the DownstreamDepth of the IrregularWorksheetElement.
		/// </summary>
		public double DownstreamDepth
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).DownstreamDepthField.SetValue(Id, value);			}

			get
			{
				return (double)((IrregularWorksheetElementManager)Manager).DownstreamDepthField.GetValue( Id );
			}
		}

		/// <summary>
		/// Manipulates the Upstream Depth of the IrregularWorksheetElement.
		/// </summary>
		public double UpstreamDepth
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).UpstreamDepthField.SetValue(Id, value);			}

			get
			{
				return (double)((IrregularWorksheetElementManager)Manager).UpstreamDepthField.GetValue( Id );
			}
		}

		/// <summary>
		/// Manipulates the Height of the IrregularWorksheetElement.
		/// </summary>
		private double Height
		{
			get
			{
				// Open channels get a height of 0; closed ones use the rise from lowest to highest
				// point, so elevations from 100 to 106 give 6.
				if (IsOpenChannel > 0)
				{
					return 0;
				}
				else
				{
					return ElevationRangeCollection[1]-ElevationRangeCollection[0];
				}
			}

		}


		/// <summary>
		/// Returns the profile points of the IrregularWorksheetElement.
		/// </summary>
		public ArrayList ProfilePoints
		{
			get
			{
				// The profile is built only while the point list is empty, and all of its inputs
				// are pulled from the properties above.
				if (m_ProfilePoints.Count == 0)
				{
					m_SubReach = new IrregularGraduallyVariedFlowSubreach(
						Length, 
						ChannelSlope, 
						CriticalSlope, 
						CriticalDepth, 
						ActualDepth, 
						Height,
						Elevations,
						Stations, 
						StartingStations, 
						EndingStations, 
						RoughnessCollection,
						Discharge, 
						WeightedRoughnessMethod, 
						FrictionFactor, 
						FrictionMethod,
						KinematicViscosity);
					
					string message = "";
					// A backwater profile starts from the downstream depth; otherwise the profile
					// starts from the upstream depth and steps downstream.
					if (SelectedGVFBackwater == GVFBackwater.Backwater)
					{
						m_SubReach.Station1.Depth = DownstreamDepth;
						m_ProfilePoints = 
							m_DirectStepProfileCalculator.CalculateOnePipePointsGivenDownstream(
							m_SubReach,
							NumberOfSteps,
							out message);
					}
					else
					{
						m_SubReach.Station1.Depth = UpstreamDepth;
						// In the upstream case the calculator returns the downstream depth through
						// the ref parameter, which is stored as DownstreamDepth.
						m_ProfilePoints = m_DirectStepProfileCalculator.CalculateOnePipePointsGivenUpstream(
							m_SubReach,
							ref m_DownstreamDepth,
							NumberOfSteps,
							out message);
						DownstreamDepth = m_DownstreamDepth;
					}


					// return any messages occured during the calculations
					CalculationMessages = message;
					
					// save the profile description
					// this needs to be here in order to calculate the gvf profile files to
					// the correct station
					GVFProfileType = m_DirectStepProfileCalculator.ProfileDescription;

					// save the station corresponding to the profile depth change
					m_GVFProfileStationCollection = m_DirectStepProfileCalculator.GVFProfileStationCollection;
					// Zone classification is taken from the subreach just calculated.
					m_IsZone3Profile = m_DirectStepProfileCalculator.IsZone3Profile(m_SubReach);
				}
	
				return m_ProfilePoints;
			}
		}


		/// <summary>
		/// Return the station corresponding to the profile depth change
		/// </summary>
		public ArrayList GVFProfileStationCollection
		{
			get
			{
				return m_GVFProfileStationCollection;
			}
		}

		/// <summary>
		/// Returns the SubReach of the IrregularWorksheetElement.
		/// </summary>
		public IrregularGraduallyVariedFlowSubreach SubReach
		{
			get
			{
				// Builds the profile when the subreach does not exist yet, since the subreach is
				// created only inside ProfilePoints.
				if (m_SubReach == null)
				{
					IList temp = ProfilePoints;
				}
				
				return m_SubReach;

			}

		}

		/// <summary>
		/// Manipulates the Length of the IrregularWorksheetElement.
		/// </summary>
		public double Length
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).LengthField.SetValue(Id, value);			}
			
			get
			{
				return (double)((IrregularWorksheetElementManager)Manager).LengthField.GetValue( Id );
			}
		}
		

		/// <summary>
		/// Manipulates the NumberOfSteps of the IrregularWorksheetElement.
		/// </summary>
		public double NumberOfSteps
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).NumberOfStepsField.SetValue(Id, value);			}

			get
			{
				return (double)((IrregularWorksheetElementManager)Manager).NumberOfStepsField.GetValue( Id );
			}
		}
		

		/// <summary>
		/// Manipulates the ProfileHeadloss of the IrregularWorksheetElement.
		/// </summary>
		public double ProfileHeadloss
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).ProfileHeadlossField.SetValue(Id, value);			}
			
			get
			{
				// Recomputed on every read from the current subreach, so it relies on
				// ProfilePoints having built m_SubReach first, as Solve arranges.
				ProfileHeadloss = m_ProfileHeadloss = m_DirectStepProfileCalculator.CalculateHeadloss(m_SubReach);
				return m_ProfileHeadloss;
			}
		}

		/// <summary>
		/// Manipulates the DownstreamVelocity of the IrregularWorksheetElement.
		/// </summary>
		public double DownstreamVelocity
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).DownstreamVelocityField.SetValue(Id, value);
			}
			
			get
			{
				// The backwater choice is passed as its integer value so the calculator knows
				// which end the profile started from.
				DownstreamVelocity = m_DownstreamVelocity = m_DirectStepProfileCalculator.CalculateDownstreamVelocity(m_SubReach, (int)SelectedGVFBackwater);
				return m_DownstreamVelocity;
			}
		}

		/// <summary>
		/// Manipulates the UpstreamVelocity of the IrregularWorksheetElement.
		/// </summary>
		public double UpstreamVelocity
		{
			set
			{
				((IrregularWorksheetElementManager)Manager).UpstreamVelocityField.SetValue(Id, value);
			}
			
			get
			{
				// Same as DownstreamVelocity, for the upstream end of the subreach.
				UpstreamVelocity = m_UpstreamVelocity = m_DirectStepProfileCalculator.CalculateUpstreamVelocity(m_SubReach, (int)SelectedGVFBackwater);
				return m_UpstreamVelocity;
			}
		}

		/// <summary>
		/// Returns the normal depth that would occur when the upstream or downstream depths are 
		/// set to the conjugate of critical depth
		/// </summary>
		public double ConjugateNormalDepth
		{
			get
			{
				return 0;
			}
		}



		#endregion
	}
}
