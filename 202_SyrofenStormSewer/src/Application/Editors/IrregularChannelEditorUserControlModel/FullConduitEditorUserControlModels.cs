/*
 * Three editor models for irregular channel cross-sections, one for catalog conduits, one for
 * cross-section domain elements and one for conduit domain elements. Each overrides the abstract
 * name properties of IrregularChannelEditorUserControlModelBase, and those names are what the
 * members below pass to DomainElementEditorModel.FieldDefinitionNamed to find fields. Each class
 * builds its report field list from the current roughness type, and lists the left, channel and
 * right Manning's n fields and the bank stations only in bank-channel mode. GetRoughnessValues
 * reads one roughness column from the point collection's table at a given index. The catalog class
 * reaches that table through a different route than the two domain classes, and it returns the raw
 * field value rather than a double.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel
{
    /// <summary>
    /// Catalog conduit variant. It differs from the two domain classes below in three ways: it
    /// reads the roughness type from "CatalogConduitRoughnessType", it reaches the point table
    /// through the collection field's TableEditorModel, and it overrides
    /// GetFrictionMethodValueForSelectedSolver.
    /// </summary>
    public class ConduitCatalogIrregularChannelEditorUserControlModel : IrregularChannelEditorUserControlModelBase
    {
        /// <summary>
        /// Passes every argument unchanged to the base constructor and adds no state of its own.
        /// </summary>
        public ConduitCatalogIrregularChannelEditorUserControlModel(IDomainElementEditorModel adomainElementEditorModel,
                                                         IApplicationModel aapplicationModel,
                                                         IDomainDataSet adomainDataSet,
                                                         string astrName,
                                                         string astrTitleKey)
            : base(adomainElementEditorModel, aapplicationModel, adomainDataSet, astrName, astrTitleKey)
        {
            
        }

        #region Abstract Method Implementation

        /// <summary>
        /// GetRoughnessValues looks up the field with this name and casts it to
        /// CatalogConduitIrregularChannelCollectionFieldDefinition. The field behind this name must
        /// stay of that type, or the cast throws InvalidCastException.
        /// </summary>
        public override string IrregularChannelCollectionListFieldName
        {
            get { return "IrregularChannelCollection"; }
        }

        /// <summary>
        /// Station and elevation are columns of the same point collection named by
        /// IrregularChannelCollectionListFieldName.
        /// </summary>
        public override string StationFieldName
        {
            get { return "IrregularChannelCollection_Station"; }
        }

        public override string ElevationFieldName
        {
            get { return "IrregularChannelCollection_Elevation"; }
        }

        /// <summary>
        /// ReportEditorFieldDefinitions reads the roughness mode from the field with this name and
        /// casts its Value to RoughnessTypeEnum. A field with this name that is missing, or that
        /// holds another type, makes the report getter fail.
        /// </summary>
        public override string RoughnessTypeFieldName
        {
            get { return "CatalogConduitRoughnessType"; }
        }

        /// <summary>
        /// Per-point roughness column names, one for each of the four friction methods. They are
        /// prefixed like the station and elevation columns because they live in the same
        /// collection.
        /// </summary>
        public override string IrregularChannelCollection_ManningsNFieldName
        {
            get { return "IrregularChannelCollection_ManningsN"; }
        }

        public override string IrregularChannelCollection_DarcyWeisbachEFieldName
        {
            get { return "IrregularChannelCollection_DarcyWeisbachE"; }
        }

        public override string IrregularChannelCollection_HazenWilliamsCFieldName
        {
            get { return "IrregularChannelCollection_HazenWilliamsC"; }
        }

        public override string IrregularChannelCollection_KuttersNFieldName
        {
            get { return "IrregularChannelCollection_KuttersN"; }
        }

        /// <summary>
        /// The left and right bank station names are listed in the report right after the matching
        /// overbank Manning's n field.
        /// </summary>
        public override string ChannelTypeLeftBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_LeftBankStation";
            }
        }

        public override string ChannelTypeRightBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_RightBankStation";
            }
        }

        /// <summary>
        /// The bank-channel roughness names come in channel, left and right triples for each
        /// friction method. The conduit domain classes below use the same strings.
        /// </summary>
        public override string ChannelManningNFieldName
        {
            get
            {
                return "BankChannelType_ChannelManningsN";
            }
        }

        public override string LeftManningNFieldName
        {
            get
            {
                return "BankChannelType_LeftManningsN";
            }
        }

        public override string RightManningNFieldName
        {
            get
            {
                return "BankChannelType_RightManningsN";
            }
        }

        public override string ChannelHazenWilliamsCFieldName
        {
            get { return "BankChannelType_ChannelHazenWilliamsC"; }
        }

        public override string RightHazenWilliamsCFieldName
        {
            get { return "BankChannelType_RightHazenWilliamsC"; }
        }

        public override string LeftHazenWilliamsCFieldName
        {
            get { return "BankChannelType_LeftHazenWilliamsC"; }
        }

        public override string ChannelDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_ChannelDarcyWeisbachE"; }
        }

        public override string LeftDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_LeftDarcyWeisbachE"; }
        }

        public override string RightDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_RightDarcyWeisbachE"; }
        }

        public override string ChannelKuttersNFieldName
        {
            get { return "BankChannelType_ChannelKuttersN"; }
        }

        public override string LeftKuttersNFieldName
        {
            get { return "BankChannelType_LeftKuttersN"; }
        }

        public override string RightKuttersNFieldName
        {
            get { return "BankChannelType_RightKuttersN"; }
        }

        /// <summary>
        /// Builds a new list on each call from the current roughness mode. In bank-channel mode it
        /// holds five definitions: left n, left bank station, right n, right bank station, channel
        /// n. In any other mode it is empty.
        /// </summary>
        public override IList ReportEditorFieldDefinitions
        {
            get
            {
                IList fieldDefs = new ArrayList();

                // The cast requires the roughness-type field to implement IBindingFieldDefinition,
                // because only that interface exposes the Value read on the next line.
                IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)(DomainElementEditorModel.FieldDefinitionNamed(RoughnessTypeFieldName));
                RoughnessTypeEnum roughnessMethod = (RoughnessTypeEnum)fieldDefinition.Value;

                // The switch has one case. Every other RoughnessTypeEnum value leaves the list
                // empty, so the report adds no roughness fields for those modes. Only Manning's n
                // fields are listed, whatever friction method is set.
                switch (roughnessMethod)
                {
                    case RoughnessTypeEnum.BankChannel_RoughnessType:

                        // Order matters for display: each overbank roughness is followed by its
                        // bank station, and the channel roughness comes last.
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(LeftManningNFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelTypeLeftBankStationFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(RightManningNFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelTypeRightBankStationFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelManningNFieldName));
                        break;
                }

                return fieldDefs;
            }
        }

        #endregion
        /// <summary>
        /// Returning true tells the base editor that this element accepts the overbank
        /// (bank-channel) layout.
        /// </summary>
        public override bool SupportOverBankType
        {
            get
            { 
                return true; 
            }
        }

        /// <summary>
        /// Returns the roughness value at one index of the point collection, taken from the column
        /// named by FrictionMethodFieldName. args[0] must be a boxed int, or the unboxing throws
        /// InvalidCastException.
        /// </summary>
        public override object GetRoughnessValues(params object[] args)
        {
            // Walks from the collection field definition to its TableEditorModel and then to its
            // CollectionFieldListManager. Each cast fails if the runtime type differs.
            ICollectionFieldListManager collectionFieldListManager = ((SelectableCollectionElementTableEditorModelBase)((CatalogConduitIrregularChannelCollectionFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelCollectionListFieldName)).TableEditorModel).CollectionFieldListManager;
            IField roughnessIField = collectionFieldListManager.Field(FrictionMethodFieldName);
            // Returns the field's raw object value without unit conversion. The domain classes
            // below return a double from IUnitizedField.GetDoubleValue instead.
            return roughnessIField.GetValue((int)args[0]);
        }

       
        /// <summary>
        /// Prefers the element's own "FrictionMethodType" field. When its Value is null, the
        /// inherited choice is used instead; otherwise the Value must box an int. For example, a
        /// Value of boxed 2 returns 2 without consulting the base.
        /// </summary>
        public override int GetFrictionMethodValueForSelectedSolver()
        {
            IBindingFieldDefinition fieldDef = (IBindingFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed("FrictionMethodType");
            if (fieldDef.Value == null)
                return base.GetFrictionMethodValueForSelectedSolver();
            else
                return (int)fieldDef.Value;
        }
    }

    /// <summary>
    /// Cross-section domain variant. It reads the roughness type from "RoughnessType" and takes the
    /// point table directly from the collection field's Value. Its name strings otherwise match the
    /// catalog class.
    /// </summary>
    public class CrossSectionDomainIrregularChannelEditorUserControlModel : IrregularChannelEditorUserControlModelBase
    {
        /// <summary>
        /// Forwards all arguments to the base constructor; there is no extra initialisation.
        /// </summary>
        public CrossSectionDomainIrregularChannelEditorUserControlModel(IDomainElementEditorModel adomainElementEditorModel,
                                                                  IApplicationModel aapplicationModel,
                                                                  IDomainDataSet adomainDataSet,
                                                                  string astrName,
                                                                  string astrTitleKey)
            : base(adomainElementEditorModel, aapplicationModel, adomainDataSet, astrName, astrTitleKey)
        {
            
        }

        #region Abstract Method Implementation

        /// <summary>
        /// This is the name ReportEditorFieldDefinitions uses to read the roughness mode for this
        /// element.
        /// </summary>
        public override string RoughnessTypeFieldName
        {
            get { return "RoughnessType"; }
        }

        public override string ChannelManningNFieldName
        {
            get { return "BankChannelType_ChannelManningsN"; }
        }

        public override string ChannelTypeLeftBankStationFieldName
        {
            get { return "IrregularChannelType_LeftBankStation"; }
        }

        public override string ChannelTypeRightBankStationFieldName
        {
            get { return "IrregularChannelType_RightBankStation";}
        }

        public override string LeftManningNFieldName
        {
            get { return "BankChannelType_LeftManningsN"; }
        }

        public override string RightManningNFieldName
        {
            get { return "BankChannelType_RightManningsN"; }
        }

        public override string ChannelHazenWilliamsCFieldName
        {
            get { return "BankChannelType_ChannelHazenWilliamsC";}
        }

        public override string RightHazenWilliamsCFieldName
        {
            get { return "BankChannelType_RightHazenWilliamsC";}
        }

        public override string LeftHazenWilliamsCFieldName
        {
            get { return "BankChannelType_LeftHazenWilliamsC";}
        }

        public override string ChannelDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_ChannelDarcyWeisbachE";}
        }

        public override string LeftDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_LeftDarcyWeisbachE";}
        }

        public override string RightDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_RightDarcyWeisbachE";}
        }

        public override string ChannelKuttersNFieldName
        {
            get { return "BankChannelType_ChannelKuttersN";}
        }

        public override string LeftKuttersNFieldName
        {
            get { return "BankChannelType_LeftKuttersN";}
        }

        public override string RightKuttersNFieldName
        {
            get { return "BankChannelType_RightKuttersN";}
        }

        /// <summary>
        /// Station, elevation and the per-point roughness names match the catalog conduit class, so
        /// the three conduit-style editors share one collection column layout.
        /// </summary>
        public override string StationFieldName
        {
            get { return "IrregularChannelCollection_Station"; }
        }

        public override string ElevationFieldName
        {
            get { return "IrregularChannelCollection_Elevation"; }
        }

        public override string IrregularChannelCollectionListFieldName
        {
            get { return "IrregularChannelCollection"; }
        }

        public override string IrregularChannelCollection_ManningsNFieldName
        {
            get { return "IrregularChannelCollection_ManningsN"; }
        }

        public override string IrregularChannelCollection_DarcyWeisbachEFieldName
        {
            get { return "IrregularChannelCollection_DarcyWeisbachE"; }
        }

        public override string IrregularChannelCollection_HazenWilliamsCFieldName
        {
            get { return "IrregularChannelCollection_HazenWilliamsC"; }
        }

        public override string IrregularChannelCollection_KuttersNFieldName
        {
            get { return "IrregularChannelCollection_KuttersN"; }
        }

        /// <summary>
        /// Same logic as the catalog class, except that the mode is read through "RoughnessType".
        /// Bank-channel mode yields left n, left station, right n, right station and channel n; any
        /// other mode yields an empty list.
        /// </summary>
        public override IList ReportEditorFieldDefinitions
        {
            get
            {
                IList fieldDefs = new ArrayList();

                IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)(DomainElementEditorModel.FieldDefinitionNamed(RoughnessTypeFieldName));
                RoughnessTypeEnum roughnessMethod = (RoughnessTypeEnum)fieldDefinition.Value;

                switch (roughnessMethod)
                {
                    case RoughnessTypeEnum.BankChannel_RoughnessType:

                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(LeftManningNFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelTypeLeftBankStationFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(RightManningNFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelTypeRightBankStationFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelManningNFieldName));
                        break;
                }

                return fieldDefs;
            }
        }

        #endregion

        #region Irregular Channel Editor User Control Base implementation
        /// <summary>
        /// Enables the overbank layout for cross-section domain elements.
        /// </summary>
        public override bool SupportOverBankType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reads one roughness value, as a double, from the column named by
        /// FrictionMethodFieldName. args[0] must be a boxed int index.
        /// </summary>
        public override object GetRoughnessValues(params object[] args)
        {
            IBindingFieldDefinition channelDefinition= (IBindingFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelCollectionListFieldName);
           // Here the collection field's Value is itself the table editor model. It is not reached
           // through a TableEditorModel property as in the catalog class.
           SelectableCollectionElementTableEditorModelBase collectionTableEditorModelBase = (SelectableCollectionElementTableEditorModelBase)channelDefinition.Value;
                                    
           IField roughnessIField = collectionTableEditorModelBase.CollectionFieldListManager.Field(FrictionMethodFieldName);
			// GetDoubleValue requires the column to be an IUnitizedField, and the double it
			// returns comes back boxed as object.
			return ((IUnitizedField)roughnessIField).GetDoubleValue((int)args[0]);
            
        }
		#endregion
    }

    /// <summary>
    /// Conduit domain variant. Its field names, report list and roughness lookup are the same as in
    /// the cross-section domain class.
    /// </summary>
    public class ConduitDomainIrregularChannelEditorUserControlModel : IrregularChannelEditorUserControlModelBase
    {
        /// <summary>
        /// Forwards every argument to the base constructor without adding state.
        /// </summary>
        public ConduitDomainIrregularChannelEditorUserControlModel(IDomainElementEditorModel adomainElementEditorModel,
                                                         IApplicationModel aapplicationModel,
                                                         IDomainDataSet adomainDataSet,
                                                         string astrName,
                                                         string astrTitleKey)
            : base(adomainElementEditorModel, aapplicationModel, adomainDataSet, astrName, astrTitleKey)
        {
            
        }


        #region Abstract Method Implementation

        /// <summary>
        /// Roughness mode field used by ReportEditorFieldDefinitions; it must hold a
        /// RoughnessTypeEnum value.
        /// </summary>
        public override string RoughnessTypeFieldName
        {
            get { return "RoughnessType"; }
        }

        public override string ChannelManningNFieldName
        {
            get { return "BankChannelType_ChannelManningsN"; }
        }

        public override string ChannelTypeLeftBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_LeftBankStation";
            }
        }

        public override string ChannelTypeRightBankStationFieldName
        {
            get
            {
                return "IrregularChannelType_RightBankStation";
            }
        }

        public override string LeftManningNFieldName
        {
            get { return "BankChannelType_LeftManningsN"; }
        }

        public override string RightManningNFieldName
        {
            get { return "BankChannelType_RightManningsN"; }
        }

        public override string ChannelHazenWilliamsCFieldName
        {
            get { return "BankChannelType_ChannelHazenWilliamsC"; }
        }

        public override string RightHazenWilliamsCFieldName
        {
            get { return "BankChannelType_RightHazenWilliamsC"; }
        }

        public override string LeftHazenWilliamsCFieldName
        {
            get { return "BankChannelType_LeftHazenWilliamsC"; }
        }

        public override string ChannelDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_ChannelDarcyWeisbachE"; }
        }

        public override string LeftDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_LeftDarcyWeisbachE"; }
        }

        public override string RightDarcyWeisbachEFieldName
        {
            get { return "BankChannelType_RightDarcyWeisbachE"; }
        }

        public override string ChannelKuttersNFieldName
        {
            get { return "BankChannelType_ChannelKuttersN"; }
        }

        public override string LeftKuttersNFieldName
        {
            get { return "BankChannelType_LeftKuttersN"; }
        }

        public override string RightKuttersNFieldName
        {
            get { return "BankChannelType_RightKuttersN"; }
        }

        public override string StationFieldName
        {
            get { return "IrregularChannelCollection_Station"; }
        }

        public override string ElevationFieldName
        {
            get { return "IrregularChannelCollection_Elevation"; }
        }

        public override string IrregularChannelCollectionListFieldName
        {
            get { return "IrregularChannelCollection"; }
        }

        public override string IrregularChannelCollection_ManningsNFieldName
        {
            get { return "IrregularChannelCollection_ManningsN"; }
        }

        public override string IrregularChannelCollection_DarcyWeisbachEFieldName
        {
            get { return "IrregularChannelCollection_DarcyWeisbachE"; }
        }

        public override string IrregularChannelCollection_HazenWilliamsCFieldName
        {
            get { return "IrregularChannelCollection_HazenWilliamsC"; }
        }

        public override string IrregularChannelCollection_KuttersNFieldName
        {
            get { return "IrregularChannelCollection_KuttersN"; }
        }

        /// <summary>
        /// Lists the five bank-channel fields in overbank/station pairs with the channel n last
        /// when the mode is BankChannel_RoughnessType; otherwise returns an empty list.
        /// </summary>
        public override IList ReportEditorFieldDefinitions
        {
            get
            {
                IList fieldDefs = new ArrayList();

                IBindingFieldDefinition fieldDefinition = (IBindingFieldDefinition)(DomainElementEditorModel.FieldDefinitionNamed(RoughnessTypeFieldName));
                RoughnessTypeEnum roughnessMethod = (RoughnessTypeEnum)fieldDefinition.Value;

                switch (roughnessMethod)
                {
                    case RoughnessTypeEnum.BankChannel_RoughnessType:

                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(LeftManningNFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelTypeLeftBankStationFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(RightManningNFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelTypeRightBankStationFieldName));
                        fieldDefs.Add(DomainElementEditorModel.FieldDefinitionNamed(ChannelManningNFieldName));
                        break;
                }

                return fieldDefs;
            }
        }

        #endregion
        /// <summary>
        /// Enables the overbank layout for conduit domain elements.
        /// </summary>
        public override bool SupportOverBankType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Looks up the collection field, treats its Value as the table editor model, and reads the
        /// FrictionMethodFieldName column at index args[0], which must be a boxed int.
        /// </summary>
        public override object GetRoughnessValues(params object[] args)
        {
            IBindingFieldDefinition channelDefinition = (IBindingFieldDefinition)DomainElementEditorModel.FieldDefinitionNamed(IrregularChannelCollectionListFieldName);
            SelectableCollectionElementTableEditorModelBase collectionTableEditorModelBase = (SelectableCollectionElementTableEditorModelBase)channelDefinition.Value;

            IField roughnessIField = collectionTableEditorModelBase.CollectionFieldListManager.Field(FrictionMethodFieldName);
            // Returns the value as a double through IUnitizedField, matching the cross-section
            // domain class.
            return ((IUnitizedField)roughnessIField).GetDoubleValue((int)args[0]);
        }
    }
}
