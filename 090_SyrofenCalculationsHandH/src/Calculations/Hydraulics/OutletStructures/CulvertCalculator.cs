/*
 * Calculates one culvert conduit. The parameters supply the conduit element and the start and stop
 * node IDs, which are kept in fields and written onto the culvert topology record loaded through
 * the data loader factory. Calculate runs the engine for the culvert and then, if the active
 * engine type supports it and the conduit has an overtopping weir, runs it again for the weir as a
 * separate element. Validate only loads the topology and reports the validation manager's state.
 * Both reset the factory's validation manager first and finish by passing its notifications on.
 * Per-call input lives in fields, so InitializeInputFromParameters must run before the helpers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.LicensingFacade;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Support.Components;
using Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library;

namespace Syrofen.Calculations.HandH.Calculations.Hydraulics.OutletStructures
{
    /// <summary>
    /// calculates culvert element
    /// </summary>
    public class CulvertCalculator: PpkStormSewerCalculatorBase, ICulvertCalculator
    {
        #region Fields

        /// <summary>
        /// Alternative type ID used with the field name when looking up the overtopping-weir flag
        /// on conduits.
        /// </summary>
        private const int PhysicalAlternativeTypeId = 4;

        bool _boolShowStatus;
        /// <summary>
        /// Start node ID from parameters[1]. It is written onto the topology record and also
        /// decides whether the weir topology is allowed.
        /// </summary>
        int _StartID;
        int _StopID;
        int _CurrentLinkID;
        IField _HasOvertoppingWeirField;
        IModelingElementManager _ConduitManager;
        /// <summary>
        /// Provides the culvert data loader and the validation manager whose messages determine
        /// validity and are reported at the end of each call.
        /// </summary>
        HHElementDataLoaderFactory _Factory;

        #endregion

        #region Constructors

        public CulvertCalculator(IDomainDataSet domainDataSet, object ownerWindow, License license) :
            this(domainDataSet, ownerWindow, true, license)
        {
        }

        /// <summary>
        /// showStatus is stored but not used by the shown code.
        /// </summary>
        public CulvertCalculator(IDomainDataSet domainDataSet, object ownerWindow, bool showStatus, License license):
            base(domainDataSet, ownerWindow, license)
        {
            _boolShowStatus = showStatus;
            _Factory = new HHElementDataLoaderFactory(domainDataSet);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// executes the code to do the calculation
        /// </summary>
        public override bool Calculate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            bool valid = false;
            // Reset first so messages from an earlier call are not counted again or reported
            // twice.
            _Factory.ValidationManager.Reset();
            
            InitializeInputFromParameters(parameters);

            IOutletStructureTopologyData topData = GetTopologyData(out valid);

            // Each stage runs only if the previous one succeeded. Notifications are still passed
            // on when a stage fails.
            if (valid)
                valid = ComputeCulvert(userNotificationManager, topData);

            if (valid)
                valid = ComputeOvertoppingWeir(userNotificationManager, topData);

            ApplyUserNotificationsToCorrectManager(userNotificationManager);
        
            return valid;
        }

        

        public override bool Validate(ModelingElementCollection elements, IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            bool isValid = true;
            _Factory.ValidationManager.Reset();

            InitializeInputFromParameters(parameters);

           // The loaded record is discarded. The result is simply whether loading raised no
           // validation error.
           GetTopologyData(out isValid);

            ApplyUserNotificationsToCorrectManager(userNotificationManager);

            return isValid;
        }

        #endregion

        #region Private Methods

        private void InitializeInputFromParameters(object[] parameters)
        {
            // parameters[0] must be a ConduitElement and parameters[1] and [2] boxed ints;
            // otherwise the casts throw.
            ConduitElement e = (ConduitElement)parameters[0];
            _ConduitManager = e.Manager;
            _CurrentLinkID = e.Id;
            _StartID = (int)parameters[1];
            _StopID = (int)parameters[2];
        }

        private IOutletStructureTopologyData GetTopologyData(out bool isValid)
        {
            // The loader's record has its nodes overwritten with the caller's IDs. isValid
            // reflects any messages the loader raised.
            IOutletStructureTopologyData topData =  _Factory.CulvertDataLoader.GetElement(_CurrentLinkID);
            topData.StartNodeID = _StartID;
            topData.StopNodeID = _StopID;
            isValid = _Factory.ValidationManager.IsCurrentlyValid;
            return topData;
        }

        private bool ComputeCulvert(IUserNotificationManager notifManager, IOutletStructureTopologyData topData)
        {
            IStormSewerHHModelingElement culvertCalculationElement = NewCulvertModelingElement();
            culvertCalculationElement.OutletStructureTopologyData = topData;

            bool isSuccessful = false;
            try
            {
                // Only warning exceptions are caught. Their notifications go to this calculator's
                // list and the run counts as a success, while any other exception propagates.
                isSuccessful = RunPpkStormSewerEngine(notifManager, BuildCalcElements(culvertCalculationElement));
            }
            catch (EngineWarningsException ex)
            {
                foreach (IUserNotification notification in ex.UserNotifications)
                {
                    UserNotifications.Add(notification);
                }
                isSuccessful = true;
            }
            return isSuccessful;
        }

        private bool ComputeOvertoppingWeir(IUserNotificationManager notifManager, IOutletStructureTopologyData topData)
        {
            // A conduit without a weir, or an engine that does not support overtopping, returns
            // true so the culvert result stands.
            if (CurrentEngineSupportsOvertopping() && CurrentLinkHasWeir())
            {
                if (WeirHasValidTopology())
                {
                    IStormSewerHHModelingElement weirCalculationElement = NewWeirModelingElement();
                    weirCalculationElement.OutletStructureTopologyData = topData;

                    return RunPpkStormSewerEngine(notifManager, BuildCalcElements(weirCalculationElement));
                }
                else
                {
                    // The error is recorded in the validation manager against the conduit, so it
                    // reaches the caller through ApplyUserNotificationsToCorrectManager.
                    _Factory.ValidationManager.ApplyMessage(MessageKeys.Model_Stormsewer_CulvertModel_ErrorOvertoppingWeirNotSupported, _CurrentLinkID, (int)DomainElementType.ConduitElementManager, string.Empty);
                    return false;
                }
            }
            return true;
        }

        private bool WeirHasValidTopology()
        {
            DomainElementType zeroHydGradeDomainElementType = (DomainElementType)DomainDataSet.DomainElementTypeID(_StartID);
            // The weir is rejected only when the start node is an outline boundary or a manhole.
            return zeroHydGradeDomainElementType != DomainElementType.OutlineNodeBoundaryElement &&
            zeroHydGradeDomainElementType != DomainElementType.ManholeElementManager;
        }

        private bool CurrentEngineSupportsOvertopping()
        {
            INumericalEngine activeEngine = GetActiveNumericalEngine();
            string numericalEngineType = activeEngine.NumericalEngineTypeName;
            // Overtopping is supported only when the engine's type name matches this string
            // exactly.
            bool CSupdated = numericalEngineType == "CivilStormDynamicEngine";
            bool isSupporting = CSupdated;

            return isSupporting;
        }

        private bool CurrentLinkHasWeir()
        {
            bool hasOvertoppingWeir = (bool)HasOverToppingWeirField.GetValue(_CurrentLinkID);
            return hasOvertoppingWeir;
        }
        
        private INumericalEngine GetActiveNumericalEngine()
        {
            ICompositeNumericalEngine compNumEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
            // The active engine is resolved for the scenario that is currently active.
            return compNumEngine.GetActiveNumericalEngine(DomainDataSet.ScenarioManager.ActiveScenarioID);
        }

        private void ApplyUserNotificationsToCorrectManager(IUserNotificationManager localUserNotifManager)
        {
            // With no manager supplied, messages are kept in this calculator's own list instead.
            if (localUserNotifManager != null)
            {
                localUserNotifManager.AddRange(_Factory.ValidationManager.Notifications);
                
            }
            else
            {
                foreach (IUserNotification notif in _Factory.ValidationManager.Notifications)
                {
                    UserNotifications.Add(notif);
                }
            }
        }
        
        private ModelingElementCollection BuildCalcElements(IModelingElement hhElement)
        {
            ModelingElementCollection calcElements = new ModelingElementCollection();
            calcElements.Add(hhElement);
            return calcElements;
        }

        #endregion

        #region Properties

        protected override IPpkStormSewerOutputReader NewOutputReader()
        {
            return new CulvertEqtOutputReader(DomainDataSet);
        }

        public IEqtOutputReader EQTOutputReader
        {
            get { return (OutputReader as IEqtOutputReader); }
        }

        private IStormSewerHHModelingElement NewCulvertModelingElement()
        {
            return NewModelingElement(_CurrentLinkID, DataType.FRMCULVERT);
        }

       

        private IStormSewerHHModelingElement NewWeirModelingElement()
        {
            // The weir element uses the negated conduit ID. For example, conduit 42 gives culvert
            // element 42 and weir element -42.
            return NewModelingElement(-_CurrentLinkID, DataType.FRMOTWEIR);
        }

        private IStormSewerHHModelingElement NewModelingElement(int id, DataType dataType)
        {
            return new StormSewerHHModelingElement(id, (int)DomainElementType.ConduitElementManager, _ConduitManager, "", "", dataType);
        }

        private bool ShowStatus
        {
            get
            {
                return _boolShowStatus;
            }
        }

        private IField HasOverToppingWeirField
        {
            get
            {
                // The field is looked up once and then cached for the lifetime of this calculator.
                if (_HasOvertoppingWeirField == null)
                {
                    _HasOvertoppingWeirField = DomainDataSet.FieldManager.DomainElementField("Physical_HasOvertoppingWeir", PhysicalAlternativeTypeId, (int)DomainElementType.ConduitElementManager);
                }
                return _HasOvertoppingWeirField;
            }
        }

        #endregion
    }
}
