/*
 * Derives capacity results for gravity conduits: full-flow capacity, design capacity, and how a
 * conduit's computed flow compares with them, as excess or ratio, at one time step or over all
 * time steps. GetValue and GetValuesOverTime choose the result by field name. Both capacities read
 * the conduit's roughness, barrel count, shape and slope for the scenario's physical alternative,
 * then solve either through a shared CapacitySolver or through irregular open or closed section
 * objects. Design capacity first checks flags in the design alternative and falls back to
 * full-flow capacity when no part-full design applies. Field handles are made once and reused, so
 * each read first sets the handle's active alternative, and flow comes from the current
 * calculation engine's flow result field.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.GravityDerived.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using ConduitShapeType = Syrofen.Framework.Support.ConduitShapeType;

namespace Syrofen.Calculations.GravityDerived
{
	public class GravityDerivedCapacityResults : GravityDerivedResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Field handles are created before the design helper, and both rely on the data connection
		/// already stored by the base constructor.
		/// </summary>
		public GravityDerivedCapacityResults(GravityDerivedResultDataConnection resultDataConnection) : base(resultDataConnection, "GravityDerivedCapacityResults")
		{
			InitializeFields();
			_SystemDesignCapacityHelper = new SystemDesignCapacityHelper(resultDataConnection.DomainDataSet);
		}

		#endregion

		#region IResultRecordDataBroker Interface

		/// <summary>
		/// Returns one derived value for one conduit, scenario and time step. Excess values are
		/// capacity minus flow and ratios are flow over capacity: for a capacity of 10 and a flow
		/// of 4, the excess is 6 and the ratio is 0.4. A field name not listed here throws
		/// IndexOutOfRangeException.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			switch (fieldTypeName)
			{
				case "GravityDerivedCapacityResults_FullFlowCapacity":
					return GetFullFlowCapacity(elementID, scenarioID);
				case "GravityDerivedCapacityResults_DesignCapacity":
					return GetDesignCapacity(elementID, scenarioID);
				case "GravityDerivedCapacityResults_ExcessFullCapacity":
					{
						// Flow is read at the requested time step, or as a single steady value
						// when the flow field does not vary over time; see GetConduitFlow.
						double flow = GetConduitFlow(elementID, timeStep, scenarioID);
						if (flow != double.NaN)
						{
							double capacity = GetFullFlowCapacity(elementID, scenarioID);
							if (capacity != double.NaN)
							{
								return capacity - flow;
							}
						}
					}
					break;
				case "GravityDerivedCapacityResults_ExcessDesignCapacity":
					{
						double flow = GetConduitFlow(elementID, timeStep, scenarioID);
						if (flow != double.NaN)
						{
							double capacity = GetDesignCapacity(elementID, scenarioID);
							if (capacity != double.NaN)
							{
								return capacity - flow;
							}
						}
					}
					break;
				case "GravityDerivedCapacityResults_FlowToDesignCapacityRatio":
					{
						double flow = GetConduitFlow(elementID, timeStep, scenarioID);
						if (flow != double.NaN)
						{
							double capacity = GetDesignCapacity(elementID, scenarioID);
							if (capacity != double.NaN)
							{
								// Plain double division, so a design capacity of zero gives
								// infinity or NaN instead of throwing.
								return flow / capacity;
							}
						}
					}
					break;
				case "GravityDerivedCapacityResults_FlowToFullCapacityRatio":
					{
						double flow = GetConduitFlow(elementID, timeStep, scenarioID);
						if (flow != double.NaN)
						{
							double capacity = GetFullFlowCapacity(elementID, scenarioID);
							if (capacity != double.NaN)
							{
								return flow / capacity;
							}
						}
					}
					break;
				default:
					throw new IndexOutOfRangeException();
			}

			return double.NaN;
		}
		/// <summary>
		/// Both capacities depend only on element and scenario, so each is computed once here and
		/// then applied to every time step's flow. Field names not handled below, including the
		/// full-capacity ratio and the two plain capacities, are passed to the base class.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			Array ret = null;
			double[] vals = null;
			double designCap = GetDesignCapacity(elementID, scenarioID);
			double fullCap = GetFullFlowCapacity(elementID, scenarioID);

			switch (fieldTypeName)
			{
				case "GravityDerivedCapacityResults_ExcessFullCapacity":
					// GetConduitFlows throws NotSupportedException when the flow field is not
					// time-variant, so these three results over time need a time-variant flow
					// result.
					vals = GetConduitFlows(elementID, scenarioID);
					ret = new double[vals.Length];
					for (int i = 0; i < vals.Length; i++)
					{
						((double[])ret)[i] = fullCap - vals[i];
					}
					break;
				case "GravityDerivedCapacityResults_ExcessDesignCapacity":
					vals = GetConduitFlows(elementID, scenarioID);
					ret = new double[vals.Length];
					for (int i = 0; i < vals.Length; i++)
					{
						((double[])ret)[i] = designCap - vals[i];
					}
					break;
				case "GravityDerivedCapacityResults_FlowToDesignCapacityRatio":
					vals = GetConduitFlows(elementID, scenarioID);
					ret = new double[vals.Length];
					for (int i = 0; i < vals.Length; i++)
					{
						((double[])ret)[i] = vals[i] / designCap;
					}
					break;
				default:
					return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
			}
			return ret;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Design capacity is the flow at the design percent full. It applies only when the conduit
		/// is marked for design and part-full design is turned on, either locally or system-wide.
		/// In every other case, and also after both flags are read, the full-flow capacity is
		/// returned. Virtual shapes give NaN.
		/// </summary>
		private double GetDesignCapacity(int elementID, int scenarioID)
		{
			// Design flags and percentages are read from the design alternative, while shape,
			// roughness and barrel count below come from the physical alternative.
			int physaltid = GetAlternativeID(scenarioID, AlternativeType.DesignAlternative);

			((IAlternativeField)m_designConduitField).ActiveAlternativeID = physaltid;
			bool designconduit = (bool)m_designConduitField.GetValue(elementID);
			if (designconduit)
			{
				DerivedEngineLibrary userdata = DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet);

				double fraction = 100;
				//if true, then get local designed fraction
				bool specifylocaldesign;
				bool perform;
				((IAlternativeField)m_specifcyLocalConstraintsField).ActiveAlternativeID = physaltid;
				// When local constraints are set, both the perform flag and the percent full come
				// from the element itself; otherwise they come from system-wide design settings
				// keyed by the alternative ID.
				specifylocaldesign = (bool)m_specifcyLocalConstraintsField.GetValue(elementID);
				if (specifylocaldesign)
				{
					((IAlternativeField)m_partFullDesignContraintsField).ActiveAlternativeID = physaltid;
					perform = (bool)m_partFullDesignContraintsField.GetValue(elementID);
				}
				else
				{
					// System record fields are read by alternative ID rather than element ID,
					// because they hold one value for the whole alternative.
					perform = (bool)m_globalPerformPartFullField.GetValue(physaltid);
					if (perform)
					{
						fraction = (double)m_globalPartFullField.GetValue(physaltid);
					}
				}

				if (perform)
				{
					int rghalt = GetAlternativeID(scenarioID, AlternativeType.PhysicalAlternative);
					//Perform Design calculation
					ConduitShapeType shapetype;

					FrictionMethodTypeEnum roughness = userdata.GetGlobalFrictionMethod();
					DarcyFrictionFactorMethodEnum darcymethod = userdata.GetDarcyFrictionFactorMethod();
					// For Darcy-Weisbach this call also sets the solver's kinematic viscosity, so
					// it has to run before SolveCapacity.
					double roughnessVal = GetRoughnessValue(roughness, elementID, rghalt, scenarioID);
					((IAlternativeField)m_barrelCountField).ActiveAlternativeID = rghalt;
					int multiplier = (int)m_barrelCountField.GetValue(elementID);
					double[] shapedata = userdata.GetShapeParameters(elementID, rghalt, out shapetype);

					//skip invalid element
					if (shapetype == ConduitShapeType.VirtualType)
					{
						return double.NaN;
					}
					else
					{
						if (specifylocaldesign)
						{
							((IAlternativeField)m_DesignPercentField).ActiveAlternativeID = physaltid;
							fraction = (double)m_DesignPercentField.GetValue(elementID);
						}
						else
						{
							// In the system-wide case the percent full comes from the helper and
							// depends on the conduit rise, taken here as the first shape
							// parameter.
							fraction = _SystemDesignCapacityHelper.GetPercentFullForRise(shapedata[0], physaltid);
						}

						double slope = GetSlope(elementID, scenarioID);
						if (shapetype == ConduitShapeType.IrregularChannelType)
						{
							// Percentages are turned into fractions here: a design percent of 80
							// gives 0.8, which the section methods use as a depth fraction.
							return GetIrregularChannelCapacity(elementID, rghalt, roughnessVal, roughness, slope, fraction / 100);
						}
						else if (shapetype == ConduitShapeType.IrregularClosedSectionType)
						{
							return GetIrregularClosedChannelCapacity(userdata, elementID, scenarioID, rghalt, roughnessVal, roughness, slope, fraction / 100);
						}
						else
						{
							// The solver gives the capacity of one barrel, which is multiplied by
							// the barrel count, so two barrels at 3.5 give 7. The irregular shapes
							// above are not multiplied.
							return multiplier * m_CapSolver.SolveCapacity(shapetype, shapedata, slope, roughness, darcymethod,
								roughnessVal, fraction / 100);
						}
					}
				}
			}
			return GetFullFlowCapacity(elementID, scenarioID);
		}

		/// <summary>
		/// Full-flow capacity solves the same shape with a fraction of 1. It shares the roughness,
		/// barrel, shape and slope steps with the design path but skips the design flags and the
		/// virtual-shape check.
		/// </summary>
		private double GetFullFlowCapacity(int elementID, int scenarioID)
		{
			DerivedEngineLibrary userdata = DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet);
			int rghalt = GetAlternativeID(scenarioID, AlternativeType.PhysicalAlternative);
			ConduitShapeType shapetype;

			FrictionMethodTypeEnum roughness = userdata.GetGlobalFrictionMethod();
			DarcyFrictionFactorMethodEnum darcymethod = userdata.GetDarcyFrictionFactorMethod();
			double roughnessVal = GetRoughnessValue(roughness, elementID, rghalt, scenarioID);
			((IAlternativeField)m_barrelCountField).ActiveAlternativeID = rghalt;
			int multiplier = (int)m_barrelCountField.GetValue(elementID);
			double[] shapedata = userdata.GetShapeParameters(elementID, rghalt, out shapetype);
			double slope = GetSlope(elementID, scenarioID);

			if (shapetype == ConduitShapeType.IrregularChannelType)
			{
				return GetIrregularChannelCapacity(elementID, rghalt, roughnessVal, roughness, slope, 1);
			}
			else if (shapetype == ConduitShapeType.IrregularClosedSectionType)
			{
				return GetIrregularClosedChannelCapacity(userdata, elementID, scenarioID, rghalt, roughnessVal, roughness, slope, 1);
			}

			return multiplier * m_CapSolver.SolveCapacity(shapetype, shapedata, slope, roughness, darcymethod, roughnessVal, 1);
		}

		/// <summary>
		/// Reads kinematic viscosity from the calculation options set that the scenario assigns to
		/// the named engine, since the viscosity is stored there and not on the element.
		/// </summary>
		private double GetKinimaticViscosity(int scenarioID)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

			string calcengine = "IxsalioProductEngine";
			int viscosityid = scenario.CalculationOptionsID(calcengine);
			ICalculationOptionsManager calcopt = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(calcengine);
			IField kinematicViscosityField = calcopt.CalculationOptionsField("DarcyWeisbachType_KinematicViscosity");
			return (double)kinematicViscosityField.GetValue(viscosityid);
		}

		/// <summary>
		/// Reads the Darcy friction factor method from the scenario's calculation options. Only the
		/// irregular closed-section path uses it, while the solver path takes the method from the
		/// engine library.
		/// </summary>
		private DarcyFrictionFactorMethodEnum GetDarcyFrictionFactorMethod(int scenarioID)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);

			string calcengine = "IxsalioProductEngine";
			int listID = scenario.CalculationOptionsID(calcengine);
			ICalculationOptionsManager calcopt = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(calcengine);
			IField darcyMethodField = calcopt.CalculationOptionsField("DarcyFrictionFactorMethod");
			return (DarcyFrictionFactorMethodEnum)darcyMethodField.GetValue(listID);
		}

		/// <summary>
		/// Builds an open irregular section from the element's station and elevation points and
		/// returns its discharge magnitude. A fraction of exactly 1 gives full discharge, a
		/// fraction below 1 gives normal discharge at that share of the section's height, and
		/// anything larger gives NaN.
		/// </summary>
		private double GetIrregularChannelCapacity(int elementID, int physAltID, double roughnessVal, FrictionMethodTypeEnum friction, double slope, double fractionFull)
		{

			((IAlternativeField)m_ChannelCurveField).ActiveAlternativeID = physAltID;
			((IAlternativeField)m_ChannelCurveCountField).ActiveAlternativeID = physAltID;
			((IAlternativeField)m_roughnessTypeField).ActiveAlternativeID = physAltID;
			((IAlternativeField)m_CompositeRoughnessMethodTypeField).ActiveAlternativeID = physAltID;

			int count = (int)m_ChannelCurveCountField.GetValue(elementID);
			// At least three points are needed. With fewer points, or with any NaN station or
			// elevation, the method returns NaN.
			if (count > 2)
			{
				ICollectionFieldListManager roughPoints = (ICollectionFieldListManager)m_ChannelCurveField.GetValue(elementID);

				IUnitizedField stationdata = (IUnitizedField)roughPoints.Field("IrregularChannelCollection_Station");
				IUnitizedField ElevationData = (IUnitizedField)roughPoints.Field("IrregularChannelCollection_Elevation");
				double[] sData = new double[count];
				double[] eData = new double[count];
				System.Collections.ArrayList roughness = new System.Collections.ArrayList();
				System.Collections.ArrayList starts = new System.Collections.ArrayList();
				System.Collections.ArrayList ends = new System.Collections.ArrayList();
				double v1, v2;
				// The lowest and highest elevations are tracked while copying the points, so their
				// difference can later serve as the section height.
				double minEl = double.MaxValue;
				double maxEl = double.MinValue;
				for (int i = 0; i < count; i++)
				{
					v1 = stationdata.GetDoubleValue(i);
					v2 = ElevationData.GetDoubleValue(i);
					if (double.IsNaN(v1))
					{
						return double.NaN;
					}
					if (double.IsNaN(v2))
					{
						return double.NaN;
					}
					sData[i] = v1;
					eData[i] = v2;

					if (minEl > v2)
					{
						minEl = v2;
					}
					if (maxEl < v2)
					{
						maxEl = v2;
					}
				}
				double avgHeight = 0;
				// A flat section, where every elevation is the same, has no height, so no depth
				// can be derived from the fraction.
				if (minEl == maxEl)
				{
					return double.NaN;
				}
				// The height is the elevation range, not an average: elevations 10, 12 and 15 give
				// 5, and a fraction of 0.8 then gives a flow depth of 4.
				avgHeight = maxEl - minEl;

				// for single roughness values regions, we need to create one R value.
				RoughnessTypeEnum userrh;
				userrh = (RoughnessTypeEnum)m_roughnessTypeField.GetValue(elementID);
				// For these three roughness types each list gets one entry: ends holds
				// roughnessVal, roughness holds 0 and starts holds count-1. Other roughness types
				// leave all three lists empty.
				if ((userrh == RoughnessTypeEnum.Single_RoughnessType) ||
					(userrh == RoughnessTypeEnum.RoughnessDepth_RoughnessType) ||
					(userrh == RoughnessTypeEnum.RoughnessFlow_RoughnessType))
				{
					roughness.Add(System.Convert.ToDouble(0));
					starts.Add(System.Convert.ToDouble(count - 1));
					ends.Add(roughnessVal);
				}

				// Selects the method for combining roughness across the section from an integer 0
				// to 5. Any other value keeps Pavlovskii, the starting choice.
				int combinemethod = (int)m_CompositeRoughnessMethodTypeField.GetValue(elementID);
				Syrofen.Hydraulics.UniformFlowSections.IWeightedRoughnessMethod section = Syrofen.Hydraulics.UniformFlowSections.Pavlovskii.Instance;
				switch (combinemethod)
				{
					case 0:
						section = Syrofen.Hydraulics.UniformFlowSections.Pavlovskii.Instance;
						break;
					case 1:
						section = Syrofen.Hydraulics.UniformFlowSections.Hortons.Instance;
						break;
					case 2:
						section = Syrofen.Hydraulics.UniformFlowSections.Colebatch.Instance;
						break;
					case 3:
						section = Syrofen.Hydraulics.UniformFlowSections.Cox.Instance;
						break;
					case 4:
						section = Syrofen.Hydraulics.UniformFlowSections.Lotters.Instance;
						break;
					case 5:
						section = Syrofen.Hydraulics.UniformFlowSections.ImprovedLotters.Instance;
						break;
				}

				// The arrays are passed to the section in the order ends, roughness, starts, which
				// lines up with the inline label next to the constructor call.
				double[] temp4 = (double[])ends.ToArray(typeof(double));
				double[] temp2 = (double[])roughness.ToArray(typeof(double));
				double[] temp3 = (double[])starts.ToArray(typeof(double));

				Syrofen.Hydraulics.UniformFlowSections.IrregularSection shape = new Syrofen.Hydraulics.UniformFlowSections.IrregularSection(sData, eData, //station elevation
				temp4, temp2, temp3, //roughness starts end
				section);

				shape.ChannelSlope = slope;

				// Exact equality with 1 is what the full-flow caller passes, so that path uses the
				// full-discharge computation rather than a depth.
				if (fractionFull == 1)
				{
					//calculate full capacity
					return Math.Abs(shape.ComputeFullDischarge());
				}
				else if (fractionFull < 1)
				{
					//calculate flow given percent full
					double flowDepth = fractionFull * avgHeight;
					shape.FlowDepth = flowDepth;

					return Math.Abs(shape.ComputeNormalDischargeGivenDepth());
				}
				return double.NaN;
			}
			return double.NaN;
		}


		/// <summary>
		/// Builds a closed irregular section from the engine library's point lists and returns its
		/// discharge magnitude. The first list is used as sData and passed as the section's second
		/// argument. Its last value is taken as the rise that the depth fraction scales.
		/// </summary>
		private double GetIrregularClosedChannelCapacity(DerivedEngineLibrary lib, int elementID, int scenarioID, int physAltID, double roughnessVal, FrictionMethodTypeEnum friction, double slope, double fractionFull)
		{
			GenericPair<List<double>, List<double>> points = lib.GetIrregularClosedSectionData(elementID, physAltID);

			double[] sData = points.First.ToArray();
			double[] eData = points.Second.ToArray();

			Syrofen.Hydraulics.UniformFlowSections.IrregularClosedSection shape = new Syrofen.Hydraulics.UniformFlowSections.IrregularClosedSection(eData, sData);

			//apply roughness
			shape.Roughness = roughnessVal;

			//apply slope
			shape.ChannelSlope = slope;

			//apply roughness and setup method
			double rise = sData[sData.Length - 1];

			// The friction method is set on the section here, while the solver path sets it
			// elsewhere. For Darcy-Weisbach, viscosity comes from the scenario's options and the
			// factor method is Swamee-Jain or Colebrook-White. Any other friction value leaves the
			// section's method unset.
			switch (friction)
			{
				case FrictionMethodTypeEnum.DarcyWeisbach:
					shape.KinematicViscosity = GetKinimaticViscosity(scenarioID);
					DarcyFrictionFactorMethodEnum darcyMethod = GetDarcyFrictionFactorMethod(scenarioID);
					shape.FrictionMethod = new Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach(new Syrofen.Hydraulics.FrictionMethods.SwameeJain(shape.SectionType));
					if (darcyMethod == DarcyFrictionFactorMethodEnum.SwameeJain)
					{
						shape.FrictionMethod = new Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach(new Syrofen.Hydraulics.FrictionMethods.SwameeJain(shape.SectionType));
					}
					else
					{
						shape.FrictionMethod = new Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach(new Syrofen.Hydraulics.FrictionMethods.ColeBrookWhite(true));
					}
					break;
				case FrictionMethodTypeEnum.HazenWilliams:
					shape.FrictionMethod = Syrofen.Hydraulics.FrictionMethods.HazenWilliams.Instance;
					break;
				case FrictionMethodTypeEnum.Kutter:
					shape.FrictionMethod = Syrofen.Hydraulics.FrictionMethods.Kutters.Instance;
					break;
				case FrictionMethodTypeEnum.Manning:
					shape.FrictionMethod = Syrofen.Hydraulics.FrictionMethods.Mannings.Instance;
					break;
				default:
					break;

			}

			//Solve capacity

			if (fractionFull == 1)
			{
				//calculate full capacity
				return Math.Abs(shape.ComputeFullDischarge());
			}
			else if (fractionFull < 1)
			{
				//calculate flow given percent full
				double flowDepth = fractionFull * rise;
				shape.FlowDepth = flowDepth;
				return Math.Abs(shape.ComputeNormalDischargeGivenDepth());
			}
			return double.NaN;
		}


		/// <summary>
		/// Initializes the fields used by the capacity calculations
		/// </summary>
		private void InitializeFields()
		{

			// Each handle is bound to a field name, the conduit element manager and an alternative
			// type. The alternative ID is set again before every read because the handles are
			// shared.
			InitializeAlternativeField(out m_darcyWeisbachField, "Physical_DarcyWeisbachE", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_hazenWilliamsField, "Physical_HazenWilliamsC", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_manningsField, "Physical_ManningsN", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_kuttersField, "Physical_KuttersN", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			//ShapeFields
			InitializeAlternativeField(out m_barrelCountField, "Physical_NumberOfBarrels", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_IrregularClosedSectionField, "ElevationWidthCurve", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_ChannelCurveField, "IrregularChannelCollection", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_ChannelCurveCountField, "IrregularChannelCollectionCount", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_roughnessTypeField, "RoughnessType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_CompositeRoughnessMethodTypeField, "OpenChannelWeightingMethod", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);

			InitializeAlternativeField(out m_ConduitTypeField, "ConduitType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_CatalogClassIDField, "CatalogPipeType_CatalogPipeID", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			InitializeAlternativeField(out m_CatalogClassSizeField, "CatalogPipeType_CatalogPipeSize", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative);
			//Design fields
			InitializeAlternativeField(out m_DesignPercentField, "Design_LocalDesignPercentFull", DomainElementType.ConduitElementManager, AlternativeType.DesignAlternative);
			InitializeAlternativeField(out m_designConduitField, "Design_DesignConduit", DomainElementType.ConduitElementManager, AlternativeType.DesignAlternative);
			InitializeAlternativeField(out m_specifcyLocalConstraintsField, "Design_SpecifyLocalConduitConstraint", DomainElementType.ConduitElementManager, AlternativeType.DesignAlternative);
			InitializeAlternativeField(out m_partFullDesignContraintsField, "Design_LocalPerformPartFullDesign", DomainElementType.ConduitElementManager, AlternativeType.DesignAlternative);
			m_globalPerformPartFullField = ResultDataConnection.DomainDataSet.FieldManager.SystemRecordField("Design_SystemIsPartFullDesign", (int)AlternativeType.DesignAlternative);
			m_globalPartFullField = ResultDataConnection.DomainDataSet.FieldManager.SystemRecordField("Design_SystemPercentageFull", (int)AlternativeType.DesignAlternative);

			// The flow field is looked up for the engine current at construction. ConduitFlowField
			// looks it up again when the engine changes.
			m_conduitFlowField = (IResultField)ResultDataConnection.DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet).CurrenCalcEngine, "BasicFlowResults");

		}

		/// <summary>
		/// Gets the roughness value of the element for the given friction method
		/// </summary>
		/// <param name="method"></param>
		/// <param name="elementID"></param>
		/// <param name="physaltid"></param>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		private double GetRoughnessValue(FrictionMethodTypeEnum method, int elementID, int physaltid, int scenarioID)
		{
			switch (method)
			{
				case FrictionMethodTypeEnum.DarcyWeisbach:
					m_CapSolver.KinematicViscosity = GetKinimaticViscosity(scenarioID);
					((IAlternativeField)m_darcyWeisbachField).ActiveAlternativeID = physaltid;
					return (double)m_darcyWeisbachField.GetValue(elementID);

				case FrictionMethodTypeEnum.HazenWilliams:
					((IAlternativeField)m_hazenWilliamsField).ActiveAlternativeID = physaltid;
					return (double)m_hazenWilliamsField.GetValue(elementID);

				case FrictionMethodTypeEnum.Kutter:
					((IAlternativeField)m_kuttersField).ActiveAlternativeID = physaltid;
					return (double)m_kuttersField.GetValue(elementID);

				case FrictionMethodTypeEnum.Manning:
					((IAlternativeField)m_manningsField).ActiveAlternativeID = physaltid;
					return (double)m_manningsField.GetValue(elementID);

				default:
					throw new NotImplementedException("Invalid Friction Method");

			}
		}

		/// <summary>
		/// Slope comes from another result broker at time step 0, so the same slope is used for
		/// every time step.
		/// </summary>
		private double GetSlope(int elementID, int scenarioID)
		{
			IResultRecordDataBroker slopeRecord = ResultDataConnection.ResultRecordDataBroker("DerivedLinkResults");

			return (double)slopeRecord.GetValue(elementID, scenarioID, "DerivedLinkResults_Slope", 0);
		}

		/// <summary>
		/// Returns the flow at every time step. It throws NotSupportedException when the field is
		/// not time-variant.
		/// </summary>
		private double[] GetConduitFlows(int elementID, int scenarioID)
		{
			if (ConduitFlowField is IResultTimeVariantField)
			{
				return (double[])((IResultTimeVariantField)ConduitFlowField).GetValuesOverTime(elementID, scenarioID);
			}
			else
			{
				throw new NotSupportedException();
			}  // else
		}

		/// <summary>
		/// For a time-variant flow field this reads the given step. Otherwise it reads the single
		/// value and ignores the step index.
		/// </summary>
		private double GetConduitFlow(int elementID, int timeStepIndex, int scenarioID)
		{
			if (ConduitFlowField is IResultTimeVariantField)
			{
				return (double)((IResultTimeVariantField)ConduitFlowField).GetValue(elementID, scenarioID, timeStepIndex);
			}
			else
			{
				return (double)ConduitFlowField.GetValue(elementID);
			}  // else
		}

		/// <summary>
		/// Caches the flow result field by engine name and replaces it whenever the engine library
		/// reports a different current engine. Because the cached name starts empty, the first
		/// access usually repeats the lookup made in InitializeFields.
		/// </summary>
		private IResultField ConduitFlowField
		{
			get
			{
				if (m_cachedCurrentCalcEngine != DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet).CurrenCalcEngine)
				{
					m_cachedCurrentCalcEngine = DerivedEngineLibrary.Instance(ResultDataConnection.DomainDataSet).CurrenCalcEngine;
					m_conduitFlowField = (IResultField)ResultDataConnection.DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", m_cachedCurrentCalcEngine, "BasicFlowResults");
				}

				return m_conduitFlowField;
			}  // get
		}  // ConduitFlowField
		#endregion

		#region Member Variables

		IField m_ConduitTypeField;
		IField m_CatalogClassIDField;
		IField m_CatalogClassSizeField;
		IField m_darcyWeisbachField;
		IField m_hazenWilliamsField;
		IField m_manningsField;
		IField m_kuttersField;
		IField m_barrelCountField;
		IField m_roughnessTypeField;
		IField m_ChannelCurveField;
		IField m_ChannelCurveCountField;
		IField m_IrregularClosedSectionField;
		IField m_CompositeRoughnessMethodTypeField;
		IField m_DesignPercentField;
		IResultField m_conduitFlowField;
		IField m_specifcyLocalConstraintsField;
		IField m_partFullDesignContraintsField;
		IField m_designConduitField;
		IField m_globalPerformPartFullField;
		IField m_globalPartFullField;
		/// <summary>
		/// Supplies the system percent full for a given rise, used when design constraints are not
		/// set locally.
		/// </summary>
		private SystemDesignCapacityHelper _SystemDesignCapacityHelper;

		/// <summary>
		/// A single solver instance is shared by all calls. Its kinematic viscosity is state set by
		/// GetRoughnessValue and read by SolveCapacity.
		/// </summary>
		CapacitySolver m_CapSolver = new CapacitySolver();
		/// <summary>
		/// Name of the engine whose flow field is cached in m_conduitFlowField. It is compared on
		/// each ConduitFlowField access.
		/// </summary>
		string m_cachedCurrentCalcEngine = string.Empty;

		#endregion
	} // GravityDerivedCapacityResults class
} // Syrofen.Calculations.GravityDerived namespace
