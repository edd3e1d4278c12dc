/*
 * Defines the two editable columns of a valve relative closure curve table: time from start and
 * relative closure. Each column is formatted by the numeric formatter named by its field type, or
 * by a standard formatter when the type names none. The columns find their definitions by the same
 * field names, so each column name must match a definition added in InitializeFieldDefinitions.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
    /// <summary>
    /// Class for the ValveRelativeClosureCollectionElementCollection
    /// </summary>
    public class PatternValveRelativeClosureCollectionTableEditorModel : PatternCurveTableEditorModel
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PatternValveRelativeClosureCollectionTableEditorModel(ICollectionFieldListManager aicflm,
                                                                     string stringName,
                                                                     NumericPresentationManager anpm)
            : base(aicflm,
                   stringName,
                   anpm)
        {
        }

        #endregion

        #region Methods, protected

        /// <summary>
        /// Initialize all field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            //timeFromStart field
            IField field = null;
            field = CollectionFieldListManager.Field("ValveRelativeClosureCurve_TimeFromStart");
            // The field must implement both IDomainField and IEditField, since the as casts are
            // dereferenced directly; a null formatter name falls back to the standard time
            // formatter.
            string numericFormatterName = (field as IDomainField).FieldType.NumericFormatterName;
            if (numericFormatterName == null)
            {
                numericFormatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
            }
            // The definition formats and converts values with the formatter found under that name
            // in the NumericPresentationManager.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                                  field,
                                                                  field.Name,
                                                                  (field as IEditField).DefaultValue,
                                                                  NumericPresentationManager[numericFormatterName]));
            //valvePercentOpen field
            field = CollectionFieldListManager.Field("ValveRelativeClosureCurve_RelativeClosure");
            // Same lookup for the relative closure field, falling back to the standard percentage
            // formatter when its type names none.
            numericFormatterName = (field as IDomainField).FieldType.NumericFormatterName;
            if (numericFormatterName == null)
            {
                numericFormatterName = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage);
            }
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                                                            field,
                                                            field.Name,
                                                            (field as IEditField).DefaultValue,
                                                            NumericPresentationManager[numericFormatterName]));
        }

        /// <summary>
        /// Initialize all column definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            //Change the order of the following lines to change the order of the columns.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ValveRelativeClosureCurve_TimeFromStart"), 20));
            // Both columns have width 20, and each reaches its definition by the field name used
            // when that definition was added.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ValveRelativeClosureCurve_RelativeClosure"), 20));
        }

        #endregion
    }
}
