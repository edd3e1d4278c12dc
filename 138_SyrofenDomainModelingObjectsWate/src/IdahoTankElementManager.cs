/*
 * Gives cached access to fourteen per-element tank data fields and creates tank element objects.
 * Each field property resolves its field once through the base DomainElementField, by field name
 * and category, keeps it in a private member and returns that member on later reads. The bulk
 * accessors, such as TankSections(), only call GetValues on the property's field. Setters replace
 * a cached field. DemandCollectionCountField is the only one typed as plain IField, so it needs no
 * cast and has no setter. NewCrossElementFieldListManager gives the UnitDemandLoadCollection field
 * type its own list manager and leaves every other field type to the base.
 */
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Manager for IdahoTankElement objects. Field lookups are deferred until a property is first
    /// read.
    /// </summary>
    public class IdahoTankElementManager : DomainElementManagerBase
    {
        /// <summary>
        /// This cache holds the read-only demand count field. It is typed IField because it is
        /// assigned from DomainElementField without a cast.
        /// </summary>
        private Syrofen.Support.Support.IField demandcollectioncountfield;
        /// <summary>
        /// The remaining caches are all IEditField, and each stays null until its property's first
        /// get or an explicit set.
        /// </summary>
        private Syrofen.Support.Support.IEditField demandcollectionfield;
        private Syrofen.Support.Support.IEditField depthratiovolumeratiocurvefield;
        private Syrofen.Support.Support.IEditField initialsettings_tankinitialelevationfield;
        private Syrofen.Support.Support.IEditField operatingrangetypefield;
        private Syrofen.Support.Support.IEditField physical_inactivevolumefield;
        private Syrofen.Support.Support.IEditField physical_tankbaseelevationfield;
        private Syrofen.Support.Support.IEditField physical_tankmaximumelevationfield;
        private Syrofen.Support.Support.IEditField physical_tankminimumelevationfield;
        private Syrofen.Support.Support.IEditField pressuredependentdemand_localpddfunctionfield;
        private Syrofen.Support.Support.IEditField pressuredependentdemand_uselocalpddfunctionfield;
        private Syrofen.Support.Support.IEditField tankmixingmodelfield;
        private Syrofen.Support.Support.IEditField tanksectionfield;
        private Syrofen.Support.Support.IEditField physical_installationyearfield;

        public IdahoTankElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, int domainElementTypeID, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        /// <summary>
        /// Like every bulk accessor here, the first call may resolve the field, and later calls
        /// reuse the cached one.
        /// </summary>
        public IDictionary DemandCollectionCounts()
        {
            return DemandCollectionCountField.GetValues();
        }

        /// <summary>
        /// Initial tank elevations come from the InitialSettings category rather than Physical.
        /// </summary>
        public IDictionary InitialSettings_TankInitialElevations()
        {
            return InitialSettings_TankInitialElevationField.GetValues();
        }

        public IDictionary OperatingRangeTypes()
        {
            return OperatingRangeTypeField.GetValues();
        }
        
        public IDictionary Physical_InactiveVolumes()
        {
            return Physical_InactiveVolumeField.GetValues();
        }
        
        public IDictionary Physical_TankBaseElevations()
        {
            return Physical_TankBaseElevationField.GetValues();
        }
        
        public IDictionary Physical_TankMaximumElevations()
        {
            return Physical_TankMaximumElevationField.GetValues();
        }
        
        public IDictionary Physical_TankMinimumElevations()
        {
            return Physical_TankMinimumElevationField.GetValues();
        }
        
        /// <summary>
        /// Pairs with PressureDependentDemand_UseLocalPDDFunctions(); both read fields from the
        /// PressureDependentDemand category, each cached separately.
        /// </summary>
        public IDictionary PressureDependentDemand_LocalPDDFunctions()
        {
            return PressureDependentDemand_LocalPDDFunctionField.GetValues();
        }
        
        public IDictionary PressureDependentDemand_UseLocalPDDFunctions()
        {
            return PressureDependentDemand_UseLocalPDDFunctionField.GetValues();
        }
        
        /// <summary>
        /// Mixing models are read from the Constituent category, the only field here that uses it.
        /// </summary>
        public IDictionary TankMixingModels()
        {
            return TankMixingModelField.GetValues();
        }
        
        public IDictionary TankSections()
        {
            return TankSectionField.GetValues();
        }
        
        public IDictionary Physical_InstallationYear()
        {
            return Physical_InstallationYearField.GetValues();
        }
        

        /// <summary>
        /// This property has no setter, so only the lookup can fill this cache. Because the result
        /// is not cast, whatever DomainElementField returns is stored; a null result is stored as
        /// is and looked up again on the next read.
        /// </summary>
        public Syrofen.Support.Support.IField DemandCollectionCountField
        {
            get
            {
                if (demandcollectioncountfield == null)
                {
                    demandcollectioncountfield = DomainElementField("DemandCollectionCount", "Demand");
                }
                return demandcollectioncountfield;
            }
        }

        /// <summary>
        /// No bulk accessor wraps this field, so callers use the property directly. Both demand
        /// fields come from the Demand category.
        /// </summary>
        public Syrofen.Support.Support.IEditField DemandCollectionField
        {
            get
            {
                if (demandcollectionfield == null)
                {
                    demandcollectionfield = (Syrofen.Support.Support.IEditField)DomainElementField("DemandCollection", "Demand");
                }
                return demandcollectionfield;
            }
            // Assigning null does not disable the field: the next get sees null and repeats the
            // lookup.
            set
            {
                demandcollectionfield = value;
            }
        }

        /// <summary>
        /// This field is also reached only through its property and is fetched under Physical.
        /// </summary>
        public Syrofen.Support.Support.IEditField DepthRatioVolumeRatioCurveField
        {
            get
            {
                if (depthratiovolumeratiocurvefield == null)
                {
                    depthratiovolumeratiocurvefield = (Syrofen.Support.Support.IEditField)DomainElementField("DepthRatioVolumeRatioCurve", "Physical");
                }
                return depthratiovolumeratiocurvefield;
            }
            set
            {
                depthratiovolumeratiocurvefield = value;
            }
        }

        public Syrofen.Support.Support.IEditField InitialSettings_TankInitialElevationField
        {
            get
            {
                if (initialsettings_tankinitialelevationfield == null)
                {
                    // If the lookup returns an object that is not an IEditField, this cast throws
                    // InvalidCastException on the first read.
                    initialsettings_tankinitialelevationfield = (Syrofen.Support.Support.IEditField)DomainElementField("InitialSettings_TankInitialElevation", "InitialSettings");
                }
                return initialsettings_tankinitialelevationfield;
            }
            set
            {
                initialsettings_tankinitialelevationfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField OperatingRangeTypeField
        {
            get
            {
                if (operatingrangetypefield == null)
                {
                    // OperatingRangeType is in the Physical category along with the elevation and
                    // volume fields.
                    operatingrangetypefield = (Syrofen.Support.Support.IEditField)DomainElementField("OperatingRangeType", "Physical");
                }
                return operatingrangetypefield;
            }
            set
            {
                operatingrangetypefield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Physical_InactiveVolumeField
        {
            get
            {
                if (physical_inactivevolumefield == null)
                {
                    physical_inactivevolumefield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_InactiveVolume", "Physical");
                }
                return physical_inactivevolumefield;
            }
            set
            {
                physical_inactivevolumefield = value;
            }
        }

        /// <summary>
        /// The base, maximum and minimum elevations are cached and set independently; nothing in
        /// this class relates their values.
        /// </summary>
        public Syrofen.Support.Support.IEditField Physical_TankBaseElevationField
        {
            get
            {
                if (physical_tankbaseelevationfield == null)
                {
                    physical_tankbaseelevationfield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_TankBaseElevation", "Physical");
                }
                return physical_tankbaseelevationfield;
            }
            set
            {
                physical_tankbaseelevationfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Physical_TankMaximumElevationField
        {
            get
            {
                if (physical_tankmaximumelevationfield == null)
                {
                    physical_tankmaximumelevationfield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_TankMaximumElevation", "Physical");
                }
                return physical_tankmaximumelevationfield;
            }
            set
            {
                physical_tankmaximumelevationfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField Physical_TankMinimumElevationField
        {
            get
            {
                if (physical_tankminimumelevationfield == null)
                {
                    physical_tankminimumelevationfield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_TankMinimumElevation", "Physical");
                }
                return physical_tankminimumelevationfield;
            }
            set
            {
                physical_tankminimumelevationfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField PressureDependentDemand_LocalPDDFunctionField
        {
            get
            {
                if (pressuredependentdemand_localpddfunctionfield == null)
                {
                    // The lookup uses the full name PressureDependentDemand_LocalPDDFunction under
                    // the PressureDependentDemand category.
                    pressuredependentdemand_localpddfunctionfield = (Syrofen.Support.Support.IEditField)DomainElementField("PressureDependentDemand_LocalPDDFunction", "PressureDependentDemand");
                }
                return pressuredependentdemand_localpddfunctionfield;
            }
            set
            {
                pressuredependentdemand_localpddfunctionfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField PressureDependentDemand_UseLocalPDDFunctionField
        {
            get
            {
                if (pressuredependentdemand_uselocalpddfunctionfield == null)
                {
                    // This is a separate cached field from the local function above, so setting
                    // one leaves the other untouched.
                    pressuredependentdemand_uselocalpddfunctionfield = (Syrofen.Support.Support.IEditField)DomainElementField("PressureDependentDemand_UseLocalPDDFunction", "PressureDependentDemand");
                }
                return pressuredependentdemand_uselocalpddfunctionfield;
            }
            set
            {
                pressuredependentdemand_uselocalpddfunctionfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField TankMixingModelField
        {
            get
            {
                if (tankmixingmodelfield == null)
                {
                    tankmixingmodelfield = (Syrofen.Support.Support.IEditField)DomainElementField("TankMixingModel", "Constituent");
                }
                return tankmixingmodelfield;
            }
            set
            {
                tankmixingmodelfield = value;
            }
        }

        public Syrofen.Support.Support.IEditField TankSectionField
        {
            get
            {
                if (tanksectionfield == null)
                {
                    // TankSection is fetched under Physical like most fields in this class.
                    tanksectionfield = (Syrofen.Support.Support.IEditField)DomainElementField("TankSection", "Physical");
                }
                return tanksectionfield;
            }
            set
            {
                tanksectionfield = value;
            }
        }

        /// <summary>
        /// Installation year also comes from Physical, and its bulk accessor is
        /// Physical_InstallationYear().
        /// </summary>
        public Syrofen.Support.Support.IEditField Physical_InstallationYearField
        {
            get
            {
                if (physical_installationyearfield == null)
                {
                    physical_installationyearfield = (Syrofen.Support.Support.IEditField)DomainElementField("Physical_InstallationYear", "Physical");
                }
                return physical_installationyearfield;
            }
            set
            {
                physical_installationyearfield = value;
            }
        }


        /// <summary>
        /// Creates the IdahoTankElement for id aid, giving it this manager and the shared data
        /// broker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new IdahoTankElement(aid, this, DomainElementManagerDataBroker);
        }

        /// <summary>
        /// Only a field type whose Name equals UnitDemandLoadCollection exactly, compared
        /// case-sensitively by string equality, gets a UnitDemandCrossElementFieldListManager.
        /// Every other type falls through to the base implementation.
        /// </summary>
        protected override Syrofen.Domain.ICrossElementFieldListManager NewCrossElementFieldListManager(Syrofen.Domain.IFieldType fieldType, Syrofen.Domain.DataObjects.ICrossElementFieldListManagerDataBroker broker)
        {
            if (fieldType.Name == "UnitDemandLoadCollection")
            {
                // Besides the data set, the requested field type and the broker, the list manager
                // receives the field type of the ElementID modeling element field, looked up for
                // ModelingElementType.All and 0. The cast to IDomainField throws
                // InvalidCastException if that field is of another type.
                return new UnitDemandCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker);
            }
            return base.NewCrossElementFieldListManager(fieldType, broker);
        }

        private void AssignFields()
        {
            
        }

    }
}
