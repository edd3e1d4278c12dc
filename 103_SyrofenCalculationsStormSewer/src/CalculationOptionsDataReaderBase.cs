/*
 * Reads the storm sewer engine's calculation options for the current scenario, checks them and
 * packs them into one GVFCalOptions object. Load runs the section loaders in a fixed order:
 * general, hydraulic, optional hydrology and inlet, HEC22, optional AASHTO, then generic structure
 * loss. Each loader reads values through lazily cached field handles keyed by
 * CalculationOptionsID. Values out of range raise notifications through the engine data reader's
 * StandardValidation but are still copied into the options. Some loaders set a field's working
 * unit before reading it, and that unit stays on the cached handle for any later read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;

using Syrofen.Hydraulics.HeadLossMethods;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.StormSewer
{
    /// <summary>
    /// Abstract base for options readers. Subclasses supply HasHydrology and HasInlets and may
    /// override any of the virtual load steps. An instance keeps one GVFCalOptions and one set of
    /// field handles, so repeated Load calls refill the same object rather than build a new one.
    /// </summary>
    public abstract class CalculationOptionsDataReaderBase : ElementDataReaderBase, ICalculationOptionsDataReader
    {
        #region Constructors

        /// <summary>
        /// Stores the id and the engine type name. The engine type name selects both the options
        /// manager and the scenario's options record, so it must match the engine being run. The
        /// loader and engine input go to the base, which exposes the inherited Scenario,
        /// EngineDataReader and EngineInput used throughout.
        /// </summary>
        public CalculationOptionsDataReaderBase(int id, IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, string engineTypeName, bool hasHydrology)
            : base(engineDataReader, engineInput, 0)
        {
            m_intID = id;
            m_stringEngineTypeName = engineTypeName;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only forwards to the base. Overriding classes that hold their own resources would
        /// release them around this call.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region IReadData Members

        /// <summary>
        /// Fills the shared CalculationOptions object section by section and returns a one-entry
        /// dictionary that maps CalculationOptionsID to that object. General, hydraulic, HEC22 and
        /// generic loss options always load. Hydrology loads only when the subclass reports
        /// HasHydrology, inlets only when it reports HasInlets, and AASHTO only when the engine
        /// data reader needs the AASHTO curve. The isValidating flag is passed unchanged to every
        /// notification call.
        /// </summary>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            LoadGeneralOptions(CalculationOptions, isValidating);
            // The hydraulic step sets the kinematic viscosity field to square feet per second and
            // caches the value in m_KinematicViscosity. It also hands the GVF calculation type to
            // the engine data reader.
            LoadHydraulicOptions(CalculationOptions, isValidating);

            if (HasHydrology)
            {
                LoadHydrologyOptions(CalculationOptions, isValidating);
            }

            if (HasInlets)
            {
                LoadInletOptions(CalculationOptions, isValidating);
            }

            LoadHEC22Options(CalculationOptions, isValidating);

            // When this is false, AASHTOCalOpt and AASHTOBendData are not assigned by this call.
            // Because the options object is reused, they keep whatever an earlier Load stored.
            if (this.EngineDataReader.NeedAashtoCurve)
            {
                LoadAASHTOOptions(CalculationOptions, isValidating);
            }
            LoadGenericStructureLossOptions(CalculationOptions, isValidating);

            // The capacity is 1 because only this single options entry is returned.
            IHmIDToObjectDictionary returnValue = new HmIDToObjectHashtable(1);
            returnValue[this.CalculationOptionsID] = CalculationOptions;

            return returnValue;
        }

        /// <summary>
        /// Reads the raw stored value for the current options record and casts it straight to the
        /// enum, with no range check. LoadHydraulicOptions makes the same read, and it also pushes
        /// the result to EngineDataReader.GvfCalculationType.
        /// </summary>
        public GVFCalculationType GetGVFCalculationType()
        {
            return (GVFCalculationType)GVFCalculationTypeField.GetValue(this.CalculationOptionsID);
        }

        /// <summary>
        /// Casts the stored value to GVFStructureLossMode. LoadHydraulicOptions maps the same field
        /// differently, onto StructureLossMode: 0 becomes Internal and any other value becomes
        /// External.
        /// </summary>
        public GVFStructureLossMode GetStructureLossMode()
        {
            return (GVFStructureLossMode)StructureLossModeField.GetValue(this.CalculationOptionsID);
        }

        /// <summary>
        /// Not cached. Each access asks the scenario for the options record bound to this engine
        /// type name. The loaders call it many times, so it tracks whatever the scenario reports at
        /// each read.
        /// </summary>
        public int CalculationOptionsID
        {
            get
            {
                return this.Scenario.CalculationOptionsID(this.EngineTypeName); ;
            }
        }
        #endregion

        #region IDataReader Members
        /// <summary>
        /// Resolved on each access from the domain dataset's scenario manager for this engine type.
        /// CalculationOptionsManager casts this result to reach the option fields.
        /// </summary>
        public override IModelingElementManager ModelingElementManager
        {
            get
            {
                return this.EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager(this.EngineTypeName);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the viscosity cached by LoadHydraulicOptions. It reads the field again only
        /// while the cache is zero or negative, so a stored value that is not positive is re-read
        /// on every access. The read uses the field's current working unit. LoadHydraulicOptions
        /// sets that unit to square feet per second; before it has run, the unit is whatever the
        /// handle already had.
        /// </summary>
        public double LiquidKinematicViscosity
        {
            get
            {
                if (m_KinematicViscosity <= 0.0)
                {
                    m_KinematicViscosity = LiquidKinematicViscosityField.GetDoubleValue(this.CalculationOptionsID);
                }
                return m_KinematicViscosity;
            }
        }
        #endregion

        #region Load
        /// <summary>
        /// Copies the traversal limit and the flow convergence tolerance into the options, then
        /// checks them. The values are assigned even when flagged, so the notification is the only
        /// guard. For example, a traversal limit of 0 is stored as 0 and also raises the
        /// zero-or-negative error.
        /// </summary>
        protected virtual void LoadGeneralOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            // The cast is a direct unbox, so the field must hold a boxed int.
            int maxTraversals = (int)MaximumNetworkTraversals.GetValue(this.CalculationOptionsID);

            // No working unit is set on this field here, so the value arrives in the field's
            // current working unit.
            double convergence = FlowConvergenceTest.GetDoubleValue(this.CalculationOptionsID);

            calcOptions.MaxNetworkTraversals = maxTraversals;
            calcOptions.DischargeConvergence = convergence;

            if (maxTraversals < 1)
            {
                string errormsg = TextManager.Current["MaxNetworkTraveralInCalcOption"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            // The comparison is with the inherited SMALLVALUE threshold rather than with zero, so
            // a tolerance that is positive but below the threshold is also reported.
            if (convergence < SMALLVALUE)
            {
                string errormsg = TextManager.Current["FlowConvergenceTestInCalcOption"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }
        }

        /// <summary>
        /// Maps the hydraulic settings onto the options and caches the kinematic viscosity. The
        /// settings are the profile method, step count, grade tolerance, minimum structure head
        /// loss, average velocity method, run mode, structure loss mode and consecutive super
        /// method. Each WorkingUnitIndex assignment must come before the GetDoubleValue it governs,
        /// and it stays on the cached handle for later callers.
        /// </summary>
        protected virtual void LoadHydraulicOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            int flowProfileMethod = (int)FlowProfileMethod.GetValue(this.CalculationOptionsID);
            // Only stored value 0 selects backwater analysis. Every other value, such as 1 or 5,
            // falls through to capacity analysis.
            if (flowProfileMethod == 0)
            {
                calcOptions.CalculatonType = CalculationType.BackwaterAnalysis;
            }
            else
            {
                calcOptions.CalculatonType = CalculationType.CapacityAnalysis;
            }

            int numberOfSteps = (int)NumberOfFlowProfileSteps.GetValue(this.CalculationOptionsID);

            // Set before the read below so the grade convergence tolerance arrives in feet, the
            // unit noted on its member variable.
            HydraulicGradeConvergenceTest.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // A step count of 0 or less is reported here but is still copied into ProfileSteps
            // further down.
            if (numberOfSteps < 1)
            {
                string errormsg = TextManager.Current["NumOfFlowProfileSteps"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double hradeConvergence = HydraulicGradeConvergenceTest.GetDoubleValue(this.CalculationOptionsID);
            // The small negative tolerance accepts zero and rounding noise. For example, -1e-14
            // passes, while -0.001 raises the negative-value error. The minimum head loss check
            // below uses the same tolerance.
            if (hradeConvergence < -1e-13)
            {
                string errormsg = TextManager.Current["HydraulicGradeConvergenceTest"];
                EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            AverageVelocityMethodEnum avevelMethod = (AverageVelocityMethodEnum)AverageVelocityMethodField.GetValue(this.CalculationOptionsID);

            // Also feet, and set before the read, so the minimum head loss arrives in the same
            // unit as the grade tolerance.
            MinimumStructureHeadloss.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double minHeadloss = MinimumStructureHeadloss.GetDoubleValue(this.CalculationOptionsID);
            if (minHeadloss < -1e-13)
            {
                string errormsg = TextManager.Current["MinimumStructureHeadlossInCalcOption"];
                EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            calcOptions.ProfileSteps = numberOfSteps;
            calcOptions.HConvergence = hradeConvergence;
            calcOptions.MinimumHeadLoss = minHeadloss;

            // Each of the five stored enum values maps to its engine counterpart. Any other value
            // leaves AverageVelocityMethod as the options object already holds it, from
            // construction or from an earlier Load.
            switch (avevelMethod)
            {
                case AverageVelocityMethodEnum.Corioli:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.Coriolis;

                    break;
                case AverageVelocityMethodEnum.KinematicEnergy:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.KinematicEnergyRatio;

                    break;
                case AverageVelocityMethodEnum.PeakVelocity:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.PeakVelocity;

                    break;
                case AverageVelocityMethodEnum.PiezometricVelocity:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.Piezometric;

                    break;
                case AverageVelocityMethodEnum.QMODMethod:
                    calcOptions.AverageVelocityMethod = AverageVelocityMethod.QMODMethod;

                    break;
            }

            // Fixes the unit for the viscosity read further down and for later
            // LiquidKinematicViscosity reads, because the setting lives on the shared cached
            // handle.
            LiquidKinematicViscosityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeetPerSecond;

            GVFCalculationType gvfCalcType = (GVFCalculationType)GVFCalculationTypeField.GetValue(this.CalculationOptionsID);
            // Only Design selects design run mode; every other calculation type runs as analysis.
            if (gvfCalcType == GVFCalculationType.Design)
            {
                calcOptions.RunMode = RunMode.Design;
            }
            else
            {
                calcOptions.RunMode = RunMode.Analysis;
            }
            // Hands the raw calculation type to the engine data reader, so code that holds the
            // reader can see the chosen type after Load.
            this.EngineDataReader.GvfCalculationType = gvfCalcType;
            // Set to the hydraulic grade line method whatever the run mode is.
            calcOptions.DesignConduitDischargeCalculationMethod = DesignConduitDischargeCalculationMethod.HydraulicGradeLine;

            // Stored value 0 maps to internal structure losses, and any other value maps to
            // external.
            int structureLossMode = (int)StructureLossModeField.GetValue(this.CalculationOptionsID);
            if (structureLossMode == 0)
            {
                calcOptions.StructureLossMode = StructureLossMode.Internal;
            }
            else
            {
                calcOptions.StructureLossMode = StructureLossMode.External;
            }

            // Refreshes the cache that LiquidKinematicViscosity returns. While this value is
            // positive, the property returns it without another read.
            m_KinematicViscosity = LiquidKinematicViscosityField.GetDoubleValue(this.CalculationOptionsID);

            // Viscosity must be positive only when the gravity or the pressure friction method
            // field holds code 2. With any other codes, a zero or negative viscosity raises
            // nothing here, though it is still cached.
            if ((int)FrictionMethodField.GetValue(this.CalculationOptionsID) == 2 || (int)PressureFrictionMethodField.GetValue(this.CalculationOptionsID) == 2)
            {
                if (m_KinematicViscosity <= 0)
                {
                    string errormsg = TextManager.Current["DarcyWeisbachType_KinematicViscosity"];
                    EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
                }
            }
            // Codes 0 and 1 select the two methods. Any other code leaves ConsecutiveSuperMethod
            // unchanged.
            switch ((int)ConsecutiveSuperMethodField.GetValue(this.CalculationOptionsID))
            {
                case 0:
                    calcOptions.ConsecutiveSuperMethod = ConsecutiveSuperMethod.Method_1;
                    break;
                case 1:
                    calcOptions.ConsecutiveSuperMethod = ConsecutiveSuperMethod.Method_2;
                    break;
            }
        }

        /// <summary>
        /// Reads the minimum time of concentration in minutes. A value below SMALLVALUE raises a
        /// warning rather than the error used elsewhere, and it is stored in MinimumTc either way.
        /// </summary>
        protected virtual void LoadHydrologyOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            MinimumTimeOfConcentrationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            // Reads the backing field directly. This works because the property access on the line
            // above creates the cached handle first. Swapping the two lines would dereference null
            // on a fresh instance.
            double mintc = m_minimumTimeOfConcentrationField.GetDoubleValue(this.CalculationOptionsID);
            if (mintc < SMALLVALUE)
            {
                string errormsg = TextManager.Current["MinimumTimeOfConcentration"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, CalculationOptionsID, errormsg, isValidating);
            }
            calcOptions.MinimumTc = mintc;
        }

        /// <summary>
        /// An empty hook that Load calls only when HasInlets is true. Subclasses can override it to
        /// load inlet settings.
        /// </summary>
        protected virtual void LoadInletOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            // argument not used. keep just not to break the method signature
        }

        /// <summary>
        /// Builds the 22-entry HEC22 array that holds each value by position. Index 0 is the
        /// elevation tolerance in feet, 1 is the non-pipe plunging flag, 2 to 11 are the ten
        /// factors and 12 to 21 are the ten coefficients. Factors must reach SMALLVALUE and
        /// coefficients must be zero or negative. A value that fails raises a notification but
        /// still goes into the array.
        /// </summary>
        protected virtual void LoadHEC22Options(GVFCalOptions calcOptions, bool isValidating)
        {
            // HEC22
            ElevationEqualWithin.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            // Read in feet because the unit is set just above. The result fills slot 0.
            double elevConsiderEqualWithin = ElevationEqualWithin.GetDoubleValue(this.CalculationOptionsID);
            if (elevConsiderEqualWithin < SMALLVALUE)
            {
                string errormsg = TextManager.Current["ElevationConsiderEqualWithin"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            // The field must hold a boxed bool for this unbox. The flag becomes 1 or 0 so it can
            // sit in the numeric array at index 1.
            bool b_nonpipePlunging = (bool)NonPipePlungingFlow.GetValue(this.CalculationOptionsID);

            double nonpipePlunging;
            if (b_nonpipePlunging)
            {
                nonpipePlunging = 1;
            }
            else
            {
                nonpipePlunging = 0;
            }

            // The factors are read in pairs, submerged then unsubmerged, for flat, depressed, half
            // bench, full bench and improved bench. That same order fixes their positions 2 to 11
            // in the array.
            double flatSubmergedFactor = FlatSubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (flatSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["FlatSubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double flatUnSubmergedFactor = FlatUnsubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (flatUnSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["FlatUnsubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double depressedSubmergedFactor1 = DepressedSubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (depressedSubmergedFactor1 < SMALLVALUE)
            {
                string errormsg = TextManager.Current["DepressedSubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double depressedUnsSubmergedFactor1 = DepressedUnsubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (depressedUnsSubmergedFactor1 < SMALLVALUE)
            {
                string errormsg = TextManager.Current["DepressedUnsubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double halfBenchSubmergedFactor = HalfBenchSubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (halfBenchSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["HalfBenchSubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double halfBenchUnSubmergedFactor = HalfBenchUnsubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (halfBenchUnSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["HalfBenchUnsubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double fullBenchSubmergedFactor = FullBenchSubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (fullBenchSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["FullBenchSubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double fullBenchUnSubmergedFactor = FullBenchUnsubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (fullBenchUnSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["FullBenchUnsubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double impBenchSubmergedFactor = ImprovedBenchSubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (impBenchSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["ImprovedBenchSubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double impBenchUnSubmergedFactor = ImprovedBenchUnsubmergedFactor.GetDoubleValue(this.CalculationOptionsID);
            if (impBenchUnSubmergedFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["ImprovedBenchUnsubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            // The coefficients follow the same benching order and must not be positive. For
            // example, 0 or -0.5 is accepted, while 0.2 raises an error. The test is a strict
            // comparison with 0.0, with no threshold like the factors use.
            double flatSubmergedCoefficient1 = FlatSubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (flatSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["FlatSubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double flatUnSubmergedCoefficient1 = FlatUnsubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (flatUnSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["FlatUnsubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double depressedSubmergedCoefficient1 = DepressedSubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (depressedSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["DepressedSubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double depressedUnSubmergedCoefficient1 = DepressedUnsubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (depressedUnSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["DepressedUnsubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double halfBenchSubmergedCoefficient1 = HalfBenchSubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (halfBenchSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["HalfBenchSubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double halfBenchUnSubmergedCoefficient1 = HalfBenchUnsubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (halfBenchUnSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["HalfBenchUnsubmergedFactor"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double fullBenchSubmergedCoefficient1 = FullBenchSubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (fullBenchSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["FullBenchSubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double fullBenchUnSubmergedCoefficient1 = FullBenchUnsubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (fullBenchUnSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["FullBenchUnsubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double impBenchSubmergedCoefficient1 = ImprovedBenchSubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (impBenchSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["ImprovedBenchSubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            double impBenchUnSubmergedCoefficient1 = ImprovedBenchUnsubmergedCoefficient.GetDoubleValue(this.CalculationOptionsID);
            if (impBenchUnSubmergedCoefficient1 > 0.0)
            {
                string errormsg = TextManager.Current["ImprovedBenchUnsubmergedCoefficient"];
                EngineDataReader.StandardValidation.CreateValueShouldBeZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            // Position is the only thing that identifies each value in HEC22CalOpt. Inserting or
            // reordering an entry shifts the meaning of every later slot, and the size 22 must
            // equal the number of assignments.
            double[] d_HEC22 = new double[22];
            d_HEC22[0] = elevConsiderEqualWithin;
            d_HEC22[1] = nonpipePlunging;
            d_HEC22[2] = flatSubmergedFactor;
            d_HEC22[3] = flatUnSubmergedFactor;
            d_HEC22[4] = depressedSubmergedFactor1;
            d_HEC22[5] = depressedUnsSubmergedFactor1;
            d_HEC22[6] = halfBenchSubmergedFactor;
            d_HEC22[7] = halfBenchUnSubmergedFactor;
            d_HEC22[8] = fullBenchSubmergedFactor;
            d_HEC22[9] = fullBenchUnSubmergedFactor;
            d_HEC22[10] = impBenchSubmergedFactor;
            d_HEC22[11] = impBenchUnSubmergedFactor;
            d_HEC22[12] = flatSubmergedCoefficient1;
            d_HEC22[13] = flatUnSubmergedCoefficient1;
            d_HEC22[14] = depressedSubmergedCoefficient1;
            d_HEC22[15] = depressedUnSubmergedCoefficient1;
            d_HEC22[16] = halfBenchSubmergedCoefficient1;
            d_HEC22[17] = halfBenchUnSubmergedCoefficient1;
            d_HEC22[18] = fullBenchSubmergedCoefficient1;
            d_HEC22[19] = fullBenchUnSubmergedCoefficient1;
            d_HEC22[20] = impBenchSubmergedCoefficient1;
            d_HEC22[21] = impBenchUnSubmergedCoefficient1;

            // A new array is assigned on each call, so a reload replaces the earlier HEC22 values
            // rather than merging with them.
            calcOptions.HEC22CalOpt = d_HEC22;
        }

        /// <summary>
        /// Loads the four AASHTO adjustment values into a fixed array and copies the bend angle to
        /// loss coefficient curve into a list of points. All four scalars are read before any of
        /// them is checked, and each must reach SMALLVALUE. The curve is validated for item count,
        /// ascending non-negative angles and non-negative coefficients, then copied row by row.
        /// </summary>
        protected virtual void LoadAASHTOOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            // AASHTO
            double expansionFactor = ExpansionFactor.GetDoubleValue(this.CalculationOptionsID);
            double contractFactor = ContractionFactor.GetDoubleValue(this.CalculationOptionsID);
            double shapingAdjustment = ShapingAdjustment.GetDoubleValue(this.CalculationOptionsID);
            double pipedFlowAdjustment = NonPipedFlowAdjustment.GetDoubleValue(this.CalculationOptionsID);

            if (expansionFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["ExpansionCoeff"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            if (contractFactor < SMALLVALUE)
            {
                string errormsg = TextManager.Current["ContractionCoeff"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            if (shapingAdjustment < SMALLVALUE)
            {
                string errormsg = TextManager.Current["ShapingAdjustment"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            if (pipedFlowAdjustment < SMALLVALUE)
            {
                string errormsg = TextManager.Current["NonPipeFlowAdjustment"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, CalculationOptionsID, errormsg, isValidating);
            }

            // The order is expansion, contraction, shaping, then non-piped flow, at indexes 0 to
            // 3. As with HEC22, position is the only label.
            double[] d_AASHTO = new double[4];
            d_AASHTO[0] = expansionFactor;
            d_AASHTO[1] = contractFactor;
            d_AASHTO[2] = shapingAdjustment;
            d_AASHTO[3] = pipedFlowAdjustment;

            calcOptions.AASHTOCalOpt = d_AASHTO;

            ArrayList bendData = new ArrayList();
            // Get Bend Loss Curve Info.
            ICollectionFieldListManager fieldManager = (ICollectionFieldListManager)BendAngleBendLossCurve.GetValue(this.CalculationOptionsID);
            // The curve field's value is a collection field manager rather than a scalar. Its two
            // columns are looked up by these exact names.
            IField bendAngleField = fieldManager.Field("BendAngleBendLossCurve_BendAngle");
            IField bendLossField = fieldManager.Field("BendAngleBendLossCurve_BendLossCoefficient");
            // The row count comes from a separate count field, not from the dictionaries. The loop
            // below therefore requires both columns to hold entries at keys 0 through count minus
            // 1.
            int numberOfRows = (int)BendAngleBendLossCurveCount.GetValue(this.CalculationOptionsID);

            IDictionary bendAngleInformation = bendAngleField.GetValues();
            IDictionary bendCoefInformation = bendLossField.GetValues();

            string descriptionString = TextManager.Current["BendAngle-BendLoss"];
            // These table checks pass 0 as the element id, where the scalar checks pass
            // CalculationOptionsID, and they pass 2 as the item count. Nothing in this method
            // branches on their outcome, so the copy loop runs whatever they report.
            EngineDataReader.StandardValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, 0, descriptionString, 2, bendAngleInformation, isValidating);

            string bendAngleString = TextManager.Current["BendAngle"];
            EngineDataReader.StandardValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, 0, bendAngleString, descriptionString, bendAngleInformation, isValidating);
            EngineDataReader.StandardValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, bendAngleString, descriptionString, bendAngleInformation, isValidating);

            string bendCoefString = TextManager.Current["BendLossCoeff"];
            EngineDataReader.StandardValidation.ValidateDataNonNegative(NotificationLevel.Error, 0, bendCoefString, descriptionString, bendCoefInformation, isValidating);

            // Pairs the two columns by row index. With a count of 3, rows 0, 1 and 2 become three
            // points of (angle, coefficient). The casts to double are unboxing casts, so each
            // stored value must be a boxed double and not another numeric type such as float.
            for (int i = 0; i < numberOfRows; i++)
            {
                double angle = (double)bendAngleInformation[i];
                double coef = (double)bendCoefInformation[i];

                Point onePair = new Point(angle, coef);
                bendData.Add(onePair);
            }

            // A fresh list is built on each call, so a reload replaces the earlier bend points
            // rather than appending to them.
            calcOptions.AASHTOBendData = bendData;
        }

        /// <summary>
        /// Chooses how the upstream velocity head is picked for generic structure losses: the
        /// smallest pipe gives minimum, the largest gives maximum, and the average gives average.
        /// Any other stored value leaves GenericLossMethod as it was.
        /// </summary>
        protected virtual void LoadGenericStructureLossOptions(GVFCalOptions calcOptions, bool isValidating)
        {
            UpstreamPipeSelectionMethodEnum upMethod = (UpstreamPipeSelectionMethodEnum)UpstreamPipeSelectionMethod.GetValue(this.CalculationOptionsID);

            switch (upMethod)
            {
                case UpstreamPipeSelectionMethodEnum.UsingVelocityHeadInSmallestUpstreamPipe:
                    calcOptions.GenericLossMethod = UpstreamVelocityHeadMethod.MinimumVelocityHead;
                    break;

                case UpstreamPipeSelectionMethodEnum.UsingVelocityHeadInLargestUpstreamPipe:
                    calcOptions.GenericLossMethod = UpstreamVelocityHeadMethod.MaximumVelocityHead;

                    break;

                case UpstreamPipeSelectionMethodEnum.UsingVelocityHeadInAverageOfUpstreamPipes:
                    calcOptions.GenericLossMethod = UpstreamVelocityHeadMethod.AverageVelocityHead;

                    break;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The name passed to the constructor. It keys both the scenario's options record and the
        /// options manager.
        /// </summary>
        protected string EngineTypeName
        {
            get
            {
                return m_stringEngineTypeName;
            }
        }

        /// <summary>
        /// Decides whether Load reads the minimum time of concentration.
        /// </summary>
        protected abstract bool HasHydrology
        {
            get;
        }

        /// <summary>
        /// Decides whether Load calls LoadInletOptions.
        /// </summary>
        protected abstract bool HasInlets
        {
            get;
        }

        /// <summary>
        /// Uses an as-cast. If the manager does not implement ICalculationOptionsManager, this
        /// returns null and every field property below throws a null reference on first use.
        /// </summary>
        protected ICalculationOptionsManager CalculationOptionsManager
        {
            get
            {
                return this.ModelingElementManager as ICalculationOptionsManager;
            }
        }

        /// <summary>
        /// Each field property below follows the same pattern: it fetches the named field from the
        /// options manager on first access and keeps that handle for all later calls on this
        /// reader.
        /// </summary>
        protected IField MaximumNetworkTraversals
        {
            get
            {
                if (m_fieldMaximumNetworkTraversals == null)
                {
                    m_fieldMaximumNetworkTraversals = CalculationOptionsManager.CalculationOptionsField("GVFEngine_MaximumNetworkTraversals");
                }
                return m_fieldMaximumNetworkTraversals;
            }
        }

        /// <summary>
        /// Unitized fields are cast directly, so a field registered without units would throw
        /// InvalidCastException here rather than return null.
        /// </summary>
        protected IUnitizedField FlowConvergenceTest
        {
            get
            {
                if (m_fieldFlowConvergenceTest == null)
                {
                    m_fieldFlowConvergenceTest = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FlowConvergenceTest");
                }
                return m_fieldFlowConvergenceTest;
            }
        }

        /// <summary>
        /// Holds an int step count; LoadHydraulicOptions reports any value below 1.
        /// </summary>
        protected IField NumberOfFlowProfileSteps
        {
            get
            {
                if (m_fieldNumberOfFlowProfileSteps == null)
                {
                    m_fieldNumberOfFlowProfileSteps = CalculationOptionsManager.CalculationOptionsField("GVFEngine_NumberOfFlowProfileSteps");
                }
                return m_fieldNumberOfFlowProfileSteps;
            }
        }

        /// <summary>
        /// Read in feet; LoadHydraulicOptions sets the unit on this handle before reading it.
        /// </summary>
        protected IUnitizedField HydraulicGradeConvergenceTest
        {
            get
            {
                if (m_fieldHydraulicGradeConvergenceTest == null)
                {
                    m_fieldHydraulicGradeConvergenceTest = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_HydraulicGradeConvergenceTest");
                }
                return m_fieldHydraulicGradeConvergenceTest;
            }
        }

        protected IUnitizedField MinimumStructureHeadloss
        {
            get
            {
                if (m_fieldMinimumStructureHeadloss == null)
                {
                    m_fieldMinimumStructureHeadloss = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_MinimumStructureHeadloss");
                }
                return m_fieldMinimumStructureHeadloss;
            }
        }

        /// <summary>
        /// Shared by LiquidKinematicViscosity and LoadHydraulicOptions, so the working unit set by
        /// the latter governs both reads.
        /// </summary>
        protected IUnitizedField LiquidKinematicViscosityField
        {
            get
            {
                if (m_fieldLiquidKinematicViscosity == null)
                {
                    m_fieldLiquidKinematicViscosity = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("DarcyWeisbachType_KinematicViscosity");
                }
                return m_fieldLiquidKinematicViscosity;
            }
        }

        /// <summary>
        /// The ten factor properties from here through ImprovedBenchUnsubmergedFactor feed slots 2
        /// to 11 of the HEC22 array, in property order.
        /// </summary>
        protected IUnitizedField FlatSubmergedFactor
        {
            get
            {
                if (m_fieldFlatSubmergedFactor == null)
                {
                    m_fieldFlatSubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FlatSubmerged");
                }
                return m_fieldFlatSubmergedFactor;
            }
        }

        protected IUnitizedField FlatUnsubmergedFactor
        {
            get
            {
                if (m_fieldFlatUnsubmergedFactor == null)
                {
                    m_fieldFlatUnsubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FlatUnsubmerged");
                }
                return m_fieldFlatUnsubmergedFactor;
            }
        }

        protected IUnitizedField DepressedSubmergedFactor
        {
            get
            {
                if (m_fieldDepressedSubmergedFactor == null)
                {
                    m_fieldDepressedSubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_DepressedSubmerged");
                }
                return m_fieldDepressedSubmergedFactor;
            }
        }

        protected IUnitizedField DepressedUnsubmergedFactor
        {
            get
            {
                if (m_fieldDepressedUnsubmergedFactor == null)
                {
                    m_fieldDepressedUnsubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_DepressedUnsubmerged");
                }
                return m_fieldDepressedUnsubmergedFactor;
            }
        }

        protected IUnitizedField HalfBenchSubmergedFactor
        {
            get
            {
                if (m_fieldHalfBenchSubmergedFactor == null)
                {
                    m_fieldHalfBenchSubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_HalfBenchSubmerged");
                }
                return m_fieldHalfBenchSubmergedFactor;
            }
        }

        protected IUnitizedField HalfBenchUnsubmergedFactor
        {
            get
            {
                if (m_fieldHalfBenchUnsubmergedFactor == null)
                {
                    m_fieldHalfBenchUnsubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_HalfBenchUnsubmerged");
                }
                return m_fieldHalfBenchUnsubmergedFactor;
            }
        }

        protected IUnitizedField FullBenchSubmergedFactor
        {
            get
            {
                if (m_fieldFullBenchSubmergedFactor == null)
                {
                    m_fieldFullBenchSubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FullBenchSubmerged");
                }
                return m_fieldFullBenchSubmergedFactor;
            }
        }

        protected IUnitizedField FullBenchUnsubmergedFactor
        {
            get
            {
                if (m_fieldFullBenchUnsubmergedFactor == null)
                {
                    m_fieldFullBenchUnsubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FullBenchUnsubmerged");
                }
                return m_fieldFullBenchUnsubmergedFactor;
            }
        }

        protected IUnitizedField ImprovedBenchSubmergedFactor
        {
            get
            {
                if (m_fieldImprovedBenchSubmergedFactor == null)
                {
                    m_fieldImprovedBenchSubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ImprovedBenchSubmerged");
                }
                return m_fieldImprovedBenchSubmergedFactor;
            }
        }

        protected IUnitizedField ImprovedBenchUnsubmergedFactor
        {
            get
            {
                if (m_fieldImprovedBenchUnsubmergedFactor == null)
                {
                    m_fieldImprovedBenchUnsubmergedFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ImprovedBenchUnsubmerged");
                }
                return m_fieldImprovedBenchUnsubmergedFactor;
            }
        }

        /// <summary>
        /// The ten coefficient properties from here feed slots 12 to 21 in the same benching order.
        /// The two improved bench field names leave out the word Bench.
        /// </summary>
        protected IUnitizedField FlatSubmergedCoefficient
        {
            get
            {
                if (m_fieldFlatSubmergedCoefficient == null)
                {
                    m_fieldFlatSubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FlatSubmergedCoefficient");
                }
                return m_fieldFlatSubmergedCoefficient;
            }
        }

        protected IUnitizedField FlatUnsubmergedCoefficient
        {
            get
            {
                if (m_fieldFlatUnsubmergedCoefficient == null)
                {
                    m_fieldFlatUnsubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FlatUnsubmergedCoefficient");
                }
                return m_fieldFlatUnsubmergedCoefficient;
            }
        }

        protected IUnitizedField DepressedSubmergedCoefficient
        {
            get
            {
                if (m_fieldDepressedSubmergedCoefficient == null)
                {
                    m_fieldDepressedSubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_DepressedSubmergedCoefficient");
                }
                return m_fieldDepressedSubmergedCoefficient;
            }
        }

        protected IUnitizedField DepressedUnsubmergedCoefficient
        {
            get
            {
                if (m_fieldDepressedUnsubmergedCoefficient == null)
                {
                    m_fieldDepressedUnsubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_DepressedUnsubmergedCoefficient");
                }
                return m_fieldDepressedUnsubmergedCoefficient;
            }
        }

        protected IUnitizedField HalfBenchSubmergedCoefficient
        {
            get
            {
                if (m_fieldHalfBenchSubmergedCoefficient == null)
                {
                    m_fieldHalfBenchSubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_HalfBenchSubmergedCoefficient");
                }
                return m_fieldHalfBenchSubmergedCoefficient;
            }
        }

        protected IUnitizedField HalfBenchUnsubmergedCoefficient
        {
            get
            {
                if (m_fieldHalfBenchUnsubmergedCoefficient == null)
                {
                    m_fieldHalfBenchUnsubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_HalfBenchUnsubmergedCoefficient");
                }
                return m_fieldHalfBenchUnsubmergedCoefficient;
            }
        }

        protected IUnitizedField FullBenchSubmergedCoefficient
        {
            get
            {
                if (m_fieldFullBenchSubmergedCoefficient == null)
                {
                    m_fieldFullBenchSubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FullBenchSubmergedCoefficient");
                }
                return m_fieldFullBenchSubmergedCoefficient;
            }
        }

        protected IUnitizedField FullBenchUnsubmergedCoefficient
        {
            get
            {
                if (m_fieldFullBenchUnsubmergedCoefficient == null)
                {
                    m_fieldFullBenchUnsubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_FullBenchUnsubmergedCoefficient");
                }
                return m_fieldFullBenchUnsubmergedCoefficient;
            }
        }

        protected IUnitizedField ImprovedBenchSubmergedCoefficient
        {
            get
            {
                if (m_fieldImprovedBenchSubmergedCoefficient == null)
                {
                    m_fieldImprovedBenchSubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ImprovedSubmergedCoefficient");
                }
                return m_fieldImprovedBenchSubmergedCoefficient;
            }
        }

        protected IUnitizedField ImprovedBenchUnsubmergedCoefficient
        {
            get
            {
                if (m_fieldImprovedBenchUnsubmergedCoefficient == null)
                {
                    m_fieldImprovedBenchUnsubmergedCoefficient = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ImprovedUnsubmergedCoefficient");
                }
                return m_fieldImprovedBenchUnsubmergedCoefficient;
            }
        }

        /// <summary>
        /// The four AASHTO scalars from here go into AASHTOCalOpt at indexes 0 to 3 in property
        /// order.
        /// </summary>
        protected IUnitizedField ExpansionFactor
        {
            get
            {
                if (m_fieldExpansionFactor == null)
                {
                    m_fieldExpansionFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ExpansionFactor");
                }
                return m_fieldExpansionFactor;
            }
        }

        protected IUnitizedField ContractionFactor
        {
            get
            {
                if (m_fieldContractionFactor == null)
                {
                    m_fieldContractionFactor = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ContractionFactor");
                }
                return m_fieldContractionFactor;
            }
        }

        protected IUnitizedField ShapingAdjustment
        {
            get
            {
                if (m_fieldShapingAdjustment == null)
                {
                    m_fieldShapingAdjustment = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_ShapingAdjustment");
                }
                return m_fieldShapingAdjustment;
            }
        }

        protected IUnitizedField NonPipedFlowAdjustment
        {
            get
            {
                if (m_fieldNonPipedFlowAdjustment == null)
                {
                    m_fieldNonPipedFlowAdjustment = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_NonPipedFlowAdjustment");
                }
                return m_fieldNonPipedFlowAdjustment;
            }
        }

        /// <summary>
        /// LoadHydraulicOptions reads this as an int: 0 selects backwater and any other code
        /// selects capacity.
        /// </summary>
        protected IField FlowProfileMethod
        {
            get
            {
                if (m_fieldFlowProfileMethod == null)
                {
                    m_fieldFlowProfileMethod = CalculationOptionsManager.CalculationOptionsField("FlowProfileMethod");
                }
                return m_fieldFlowProfileMethod;
            }
        }

        protected IField AverageVelocityMethodField
        {
            get
            {
                if (m_fieldAverageVelocityMethod == null)
                {
                    m_fieldAverageVelocityMethod = CalculationOptionsManager.CalculationOptionsField("AverageVelocityMethod");
                }
                return m_fieldAverageVelocityMethod;
            }
        }

        /// <summary>
        /// Its value is cast to a collection field manager, and LoadAASHTOOptions reads the angle
        /// and coefficient columns from it.
        /// </summary>
        protected IField BendAngleBendLossCurve
        {
            get
            {
                if (m_fieldBendAngleBendLossCurve == null)
                {
                    m_fieldBendAngleBendLossCurve = CalculationOptionsManager.CalculationOptionsField("BendAngleBendLossCurve");
                }
                return m_fieldBendAngleBendLossCurve;
            }
        }

        /// <summary>
        /// Gives the row count for the bend curve copy loop, read separately from the table itself.
        /// </summary>
        protected IField BendAngleBendLossCurveCount
        {
            get
            {
                if (m_fieldBendAngleBendLossCurveCount == null)
                {
                    m_fieldBendAngleBendLossCurveCount = CalculationOptionsManager.CalculationOptionsField("BendAngleBendLossCurveCount");
                }
                return m_fieldBendAngleBendLossCurveCount;
            }
        }

        /// <summary>
        /// LoadGenericStructureLossOptions casts its value to UpstreamPipeSelectionMethodEnum.
        /// </summary>
        protected IField UpstreamPipeSelectionMethod
        {
            get
            {
                if (m_fieldUpstreamPipeSelectionMethod == null)
                {
                    m_fieldUpstreamPipeSelectionMethod = CalculationOptionsManager.CalculationOptionsField("UpstreamPipeSelectionMethod");
                }
                return m_fieldUpstreamPipeSelectionMethod;
            }
        }

        /// <summary>
        /// Read in two places: LoadHydraulicOptions maps it to StructureLossMode, and
        /// GetStructureLossMode casts it to GVFStructureLossMode.
        /// </summary>
        protected IField StructureLossModeField
        {
            get
            {
                if (m_fieldStructureLossMode == null)
                {
                    m_fieldStructureLossMode = CalculationOptionsManager.CalculationOptionsField("StructureLossMode");
                }
                return m_fieldStructureLossMode;
            }
        }

        /// <summary>
        /// This code and the pressure friction code are each compared with 2 to decide whether the
        /// kinematic viscosity must be positive.
        /// </summary>
        protected IField FrictionMethodField
        {
            get
            {
                if (m_FrictionMethodField == null)
                {
                    m_FrictionMethodField = CalculationOptionsManager.CalculationOptionsField("HmFrictionMethod");
                }
                return m_FrictionMethodField;
            }
        }

        /// <summary>
        /// Its int code chooses between the two consecutive super methods; other codes change
        /// nothing.
        /// </summary>
        protected IField ConsecutiveSuperMethodField
        {
            get
            {
                if (m_ConsecutiveSuperMethodField == null)
                {
                    m_ConsecutiveSuperMethodField = CalculationOptionsManager.CalculationOptionsField("GVFEngine_ConsecutiveSuperTransitionMethod");
                }
                return m_ConsecutiveSuperMethodField;
            }
        }

        protected IField PressureFrictionMethodField
        {
            get
            {
                if (m_PressureFrictionMethodField == null)
                {
                    m_PressureFrictionMethodField = CalculationOptionsManager.CalculationOptionsField("PressureFrictionMethod");
                }
                return m_PressureFrictionMethodField;
            }
        }

        /// <summary>
        /// LoadHEC22Options unboxes its value as bool, so the field must hold a boxed boolean.
        /// </summary>
        protected IField NonPipePlungingFlow
        {
            get
            {
                if (m_fieldNonPipePlungingFlow == null)
                {
                    m_fieldNonPipePlungingFlow = CalculationOptionsManager.CalculationOptionsField("GVFEngine_NonPipePlungingFlow");
                }
                return m_fieldNonPipePlungingFlow;
            }
        }

        /// <summary>
        /// Read in feet after LoadHEC22Options sets its working unit; the value fills slot 0 of the
        /// HEC22 array.
        /// </summary>
        protected IUnitizedField ElevationEqualWithin
        {
            get
            {
                if (m_fieldElevationEqualWithin == null)
                {
                    m_fieldElevationEqualWithin = (IUnitizedField)(CalculationOptionsManager.CalculationOptionsField("GVFEngine_ElevationEqualWithin"));
                }
                return m_fieldElevationEqualWithin;
            }
        }

        /// <summary>
        /// Read by both LoadHydraulicOptions and GetGVFCalculationType. Neither sets a unit,
        /// because the value is an enum code.
        /// </summary>
        protected IField GVFCalculationTypeField
        {
            get
            {
                if (m_gvfCalculationTypeField == null)
                {
                    m_gvfCalculationTypeField = CalculationOptionsManager.CalculationOptionsField("GvfCalculationType");
                }
                return m_gvfCalculationTypeField;
            }
        }

        /// <summary>
        /// This getter creates the handle that LoadHydrologyOptions then reads through the backing
        /// field, so it must run before that read.
        /// </summary>
        protected IUnitizedField MinimumTimeOfConcentrationField
        {
            get
            {
                if (m_minimumTimeOfConcentrationField == null)
                {
                    m_minimumTimeOfConcentrationField = (IUnitizedField)CalculationOptionsManager.CalculationOptionsField("GVFEngine_MinimumTimeOfConcentration");
                }

                return m_minimumTimeOfConcentrationField;
            }
        }

        /// <summary>
        /// Created on first access and reused for the life of the reader. Each Load call refills
        /// the same instance that earlier callers already received in the returned dictionary.
        /// </summary>
        protected GVFCalOptions CalculationOptions
        {
            get
            {
                if (m_calcOptions == null)
                {
                    m_calcOptions = new GVFCalOptions();
                }
                return m_calcOptions;
            }
        }
        #endregion
        #region Member Variables

        private string m_stringEngineTypeName;

        /// <summary>
        /// Cached field handles, each null until its property is first read. The unit notes on some
        /// lines give the unit their loader sets before reading.
        /// </summary>
        private IField m_fieldMaximumNetworkTraversals;
        private IUnitizedField m_fieldFlowConvergenceTest;
        private IField m_fieldNumberOfFlowProfileSteps;
        private IUnitizedField m_fieldHydraulicGradeConvergenceTest;		// Ft
        private IUnitizedField m_fieldMinimumStructureHeadloss;	// Ft
        private IUnitizedField m_fieldLiquidKinematicViscosity; // Ft2/s
        private IUnitizedField m_fieldFlatSubmergedFactor;
        private IUnitizedField m_fieldFlatUnsubmergedFactor;
        private IUnitizedField m_fieldDepressedSubmergedFactor;
        private IUnitizedField m_fieldDepressedUnsubmergedFactor;
        private IUnitizedField m_fieldHalfBenchSubmergedFactor;
        private IUnitizedField m_fieldHalfBenchUnsubmergedFactor;
        private IUnitizedField m_fieldFullBenchSubmergedFactor;
        private IUnitizedField m_fieldFullBenchUnsubmergedFactor;
        private IUnitizedField m_fieldImprovedBenchSubmergedFactor;
        private IUnitizedField m_fieldImprovedBenchUnsubmergedFactor;
        private IUnitizedField m_fieldFlatSubmergedCoefficient;
        private IUnitizedField m_fieldFlatUnsubmergedCoefficient;
        private IUnitizedField m_fieldDepressedSubmergedCoefficient;
        private IUnitizedField m_fieldDepressedUnsubmergedCoefficient;
        private IUnitizedField m_fieldHalfBenchSubmergedCoefficient;
        private IUnitizedField m_fieldHalfBenchUnsubmergedCoefficient;
        private IUnitizedField m_fieldFullBenchSubmergedCoefficient;
        private IUnitizedField m_fieldFullBenchUnsubmergedCoefficient;
        private IUnitizedField m_fieldImprovedBenchSubmergedCoefficient;
        private IUnitizedField m_fieldImprovedBenchUnsubmergedCoefficient;
        private IField m_fieldNonPipePlungingFlow;
        private IUnitizedField m_fieldElevationEqualWithin;	// Ft
        private IUnitizedField m_fieldExpansionFactor;
        private IUnitizedField m_fieldContractionFactor;
        private IUnitizedField m_fieldShapingAdjustment;
        private IUnitizedField m_fieldNonPipedFlowAdjustment;
        private IField m_fieldFlowProfileMethod;
        private IField m_fieldAverageVelocityMethod;
        private IField m_fieldBendAngleBendLossCurve;
        private IField m_fieldBendAngleBendLossCurveCount;
        private IField m_fieldUpstreamPipeSelectionMethod;
        private IField m_fieldStructureLossMode;
        private IField m_gvfCalculationTypeField;
        private IUnitizedField m_minimumTimeOfConcentrationField;

        private IField m_FrictionMethodField;
        private IField m_ConsecutiveSuperMethodField;
        private IField m_PressureFrictionMethodField;

        /// <summary>
        /// Cached viscosity. LoadHydraulicOptions fills it, and LiquidKinematicViscosity re-reads
        /// it while it is zero or negative.
        /// </summary>
        private double m_KinematicViscosity; // Ft2/s
        /// <summary>
        /// The id passed to the constructor. The reads above select their record through
        /// CalculationOptionsID instead.
        /// </summary>
        int m_intID;

        /// <summary>
        /// Backing store for CalculationOptions; null until the first access.
        /// </summary>
        GVFCalOptions m_calcOptions;
        #endregion

    }
}
