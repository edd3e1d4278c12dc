/*
 * Specialises the irregular-channel station-elevation table for gutter cross sections by naming
 * its station and elevation fields. It then builds one unitized definition for each of those
 * fields through the base class's name properties.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class GutterIrregularChannelStationElevationCollectionTableEditorModel : IrregularChannelStationElevationCollectionTableEditorModelBase
    {
        /// <summary>
        /// Passes null as the last base constructor argument.
        /// </summary>
        public GutterIrregularChannelStationElevationCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Framework.Application.IDomainApplicationModel domainApplicationModel)
            : base(aicflm, stringName, anpm, domainApplicationModel, null)
		{
		}

        /// <summary>
        /// Looks the fields up through the overridden name properties, so changing a property's
        /// string also changes which field this binds to.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IEditField ifield = null;

            ifield = CollectionFieldListManager.Field(StationFieldName) as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
                , ifield.Name, ifield.DefaultValue, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));

            ifield = CollectionFieldListManager.Field(ElevationFieldName) as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
                , ifield.Name, ifield.DefaultValue, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));
        }

        #region protected properties
        /// <summary>
        /// These two names are what the base class and InitializeFieldDefinitions use to find the
        /// collection's fields.
        /// </summary>
        protected override string StationFieldName
        {
            get { return "IrregularGutterCrossSection_Station"; }
        }

        protected override string ElevationFieldName
        {
            get { return "IrregularGutterCrossSection_RelativeElevation"; }
        }
        #endregion
    }
}
