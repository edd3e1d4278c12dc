/*
 * Model for the CIS data import method. It holds a data file name, the flow unit of that data and
 * an optional file proxy. InitializeDefaultValues starts a new method with an empty file name and
 * a per-day unit chosen by the unit system. Otherwise it copies the stored CISDataImport,
 * preferring the proxy's local file name once the proxy reports the file is up to date.
 * InitializeFieldDefinitionsImpl runs those defaults and then registers a single choice field for
 * the flow unit.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Adapting
{
    public class CISDataImportModel : LoadBuildMethodModelBase
    {
        #region Constructors
        public CISDataImportModel(
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm,
            InputDataContext acontext)
            : this(null, amanager, anpm, acontext)
        {
        }
        public CISDataImportModel(
            LoadBuildMethodBase loadBuilderMethod,
            IDisconnectedElementManager amanager,
            NumericPresentationManager anpm,
            InputDataContext acontext)
            : base(loadBuilderMethod, "CISDataImportModel", amanager, anpm, acontext)
        {
        }
        #endregion // Constructors

        #region Properties
        public string CISDataFileName
        {
            get
            {
                return cisDataFileName;
            }
            set
            {
                cisDataFileName = value;
            }
        }
        public Unit CISDataFlowUnit
        {
            get
            {
                return flowUnit;
            }
            set
            {
                flowUnit = value;
            }
        }
        /// <summary>
        /// The ID is the numeric value of LoadBuilderMethodType, so it follows the CISDataImport
        /// enum value.
        /// </summary>
        public override int ElementTypeID
        {
            get
            {
                return (int)LoadBuilderMethodType;
            }
        }
        public override LoadBuilderMethods LoadBuilderMethodType
        {
            get
            {
                return LoadBuilderMethods.CISDataImport;
            }
        }
        public IFileProxy CisDataFileNamePWProxy
        {
            get
            {
                return cisDataFileNamePWProxy;
            }
            set
            {
                cisDataFileNamePWProxy = value;
            }
        }
        #endregion // Properties

        #region Methods
        protected override void InitializeDefaultValues()
        {
            // A null method means a new import with no saved settings.
            if (LoadBuilderMethod == null)
            {
                CISDataFileName = string.Empty;
                // SI projects default to liters per day; all other unit systems default to gallons
                // per day.
                if (Context.IsSIUnitSystem)
                {
                    CISDataFlowUnit = Unit.LitersPerDay;
                }
                else
                {
                    CISDataFlowUnit = Unit.GallonsPerDay;
                }
            }
            else
            {
                // The cast throws InvalidCastException if the stored method is another type.
                CISDataImport data = (CISDataImport)LoadBuilderMethod;
                CISDataFileName = data.CISDataFileName;
                CISDataFlowUnit = UnitConversionManager.Current.UnitAt(data.CISDataFlowUnit);
                CisDataFileNamePWProxy = data.CisDataFileNamePWProxy;

                if (CisDataFileNamePWProxy != null)
                {
                    // If the local copy cannot be brought up to date, DoNotShowException aborts.
                    // At that point CISDataFileName and the unit already hold the stored values.
                    if (!CisDataFileNamePWProxy.EnsureFileIsUpToDate())
                    {
                        throw new DoNotShowException();
                    }
                    CISDataFileName = CisDataFileNamePWProxy.LocalFileName;
                }
                // The stored name or the proxy's local name may be null, so it is normalized to an
                // empty string.
                if (CISDataFileName == null)
                {
                    CISDataFileName = string.Empty;
                }
            }
        }
        protected override void InitializeFieldDefinitionsImpl()
        {
            // Defaults are set before the flow unit definition is created.
            InitializeDefaultValues();
            IAttributeDefinition flowUnitDefinition = 
                new ObjectAttributeModel(
                new DisconnectedAttributeDefinition(LoadBuilderFieldNames.CISDataImportFlowUnit, typeof(Unit), "flowunit", Unit.None, null, LoadBuilderFieldNames.CISDataImportFlowUnit, string.Empty, 
                string.Empty, Unit.GPM), this, LoadBuilderFieldNames.CISDataImportFlowUnit);
            // Unit choices are limited to the flow dimension.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(flowUnitDefinition.Name, this, flowUnitDefinition, Dimension.Flow));
        }
        #endregion // Methods

        #region Non-Public Members
        /// <summary>
        /// These have no initializers and keep null or default values until InitializeDefaultValues
        /// assigns them.
        /// </summary>
        private string cisDataFileName;
        private Unit flowUnit;
        private IFileProxy cisDataFileNamePWProxy;
        #endregion // Non-Public Members
    }
}
