using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Mixed;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves
{
    /// <summary>
    /// Table editor model for the time of day column used for schedules.
    /// </summary>
    public class TimeRangeCollectionTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="aicflm">aicflm</param>
        /// <param name="stringName">stringName</param>
        /// <param name="anpm">anpm</param>
        public TimeRangeCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
            /* No Code */
        }

        /// <summary>
        /// Initialize Collection Editor Model
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The first supported field of the collection is taken to be the time of day; this
            // table has only this one field.
            IField fieldTimeOfDay = CollectionFieldListManager.SupportedFields()[0];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldTimeOfDay, fieldTimeOfDay.Name));
        }

        /// <summary>
        /// Initialize Column Defintions. The Base classs implementation will use this to fill 
        /// the table editor control
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // The only column is bound to the single field definition added above, at index 0.
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
        }
    }
}
