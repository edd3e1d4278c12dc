/*
 * Sets up the editable subarea table by extending the base subarea-with-Tc layout. It adds
 * definitions for depression storage, cover type, runoff coefficient and lag time, and then lays
 * out columns for them along with a Tc method editor. Columns look up definitions by name, so the
 * field definitions must exist before the columns are built. Lag time becomes read-only on any row
 * whose cover type is not Pervious. A composite Tc column is added, fixed as read-only, only when
 * the arguments are not an alternative.
 */
using System.Xml.Serialization;

using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
    public class ILSAXSubareaCollectionTableEditorModel : SubareaCollectionWithTcTableEditorModelBase
    {
        #region Constructors
        public ILSAXSubareaCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region Protected Methods
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            base.InitializeFieldDefinitions();

            AddUnitizedFieldDefinition("SubareaCollection_DepressionStorage");
            AddChoiceFieldDefinition("CoverType");
            AddUnitizedFieldDefinition("SubareaCollection_RunoffCoefficient");

            field = CollectionFieldListManager.Field("SubareaCollection_LagTime");
            // Lag time is built in place so that the new definition ends up as the last entry in
            // FieldDefinitions, which is how the cast below finds the definition that gets the
            // read-only delegate.
            FieldDefinitions.Add(new
            UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = delegate(IFieldDefinition fd, int id)
                {
                    // The delegate runs once per row id and reads that same row's cover type. Any
                    // value other than Pervious returns true and locks the row's lag time, while a
                    // Pervious row keeps it editable.
                    IField field1 = CollectionFieldListManager.Field("CoverType");
                    if ((SubareaCoverTypeEnum)field1.GetValue(id) != SubareaCoverTypeEnum.Pervious)
                        return true;
                    return false;
                };
        }
        
        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();
            
            AddColumnDefinition("SubareaCollection_DepressionStorage", 15);
            AddColumnDefinition("CoverType", 15);            
            AddColumnDefinition("SubareaCollection_LagTime", 15);
            AddColumnDefinition("TcMethodTypeEditor", 25);

            // The composite Tc column appears only in the non-alternative view, and because
            // DefaultReadOnly is set it can be shown but not typed into.
            if (!Arguments.IsAlternative)
            {
                ColumnDefinition cd = AddColumnDefinition("TcMethodType_CompositeTc", 15);
                cd.DefaultReadOnly = true;
            }
        }
        #endregion
    }
}
