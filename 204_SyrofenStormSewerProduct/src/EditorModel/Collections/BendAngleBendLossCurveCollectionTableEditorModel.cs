/*
 * Configures the table editor for a two-column bend loss curve, pairing each bend angle with its
 * loss coefficient. InitializeFieldDefinitions builds both field definitions from the collection's
 * fields. InitializeColumnDefinitions then binds columns to them by the same names, so the field
 * step has to run first. One static flag, shared by every instance, decides whether rows can be
 * added, edited or removed and whether the fields are read-only.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class BendAngleBendLossCurveCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        #region Constructors...

        /// <summary>
        /// Static, so setting IsEditable on the class affects every instance of this editor model
        /// at once; it starts as true.
        /// </summary>
        static private bool m_boolIsEditable = true;

        public BendAngleBendLossCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region Overridden Properties...

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        public override bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public override bool SupportsRowHeightResizing
        {
            get { return true; }
        }

        public override bool SupportsRowReordering
        {
            get { return false; }
        }

        public override bool SupportsSorting
        {
            get { return true; }
        }

        #endregion

        #region Overridden Methods...

        /// <summary>
        /// AllowNew, AllowEdit and AllowRemove read the flag on each call, so they follow later
        /// changes to IsEditable.
        /// </summary>
        public override bool AllowNew
        {
            get { return IsEditable; }
        }

        public override bool AllowEdit
        {
            get { return IsEditable; }
        }
        public override bool AllowRemove
        {
            get { return IsEditable; }
        }

        #endregion

        /// <summary>
        /// Field ReadOnly values are copied from this flag only when InitializeFieldDefinitions
        /// runs. A change made after the fields are built reaches the Allow properties but not
        /// fields already defined.
        /// </summary>
        public static bool IsEditable
        {
            get { return m_boolIsEditable; }
            set{ m_boolIsEditable = value;}
        }

        #region CollectionElementTableEditorModelBase

        protected override void InitializeFieldDefinitions()
        {
            IEditField field = null;

            //Bend Angle
            field = (IEditField)CollectionFieldListManager.Field(BendAngleColumnName);
            // The bend angle uses the Scalar formatter. The definition just added is the last in
            // the list, which is why the next statement reaches it through Count - 1.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Scalar)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = !IsEditable;

            //Bend Coefficient
            field = (IEditField)CollectionFieldListManager.Field(BendCoefficientColumnName);
            // The coefficient uses the Decimals0 formatter and gets the same ReadOnly treatment as
            // the angle.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = !IsEditable;
        }

        protected override void InitializeColumnDefinitions()
        {
            // Columns look up field definitions by name, so each name used here must match one
            // added in InitializeFieldDefinitions.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(BendAngleColumnName), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(BendCoefficientColumnName), 20));
        }

        #region Field Names

        /// <summary>
        /// Virtual so a derived model can point both the field lookup and the column binding at
        /// another field name, since both go through this property.
        /// </summary>
        protected virtual String BendCoefficientColumnName
        {
            get
            {
                return "BendAngleBendLossCurve_BendLossCoefficient";
            }
        }

        protected virtual String BendAngleColumnName
        {
            get
            {
                return "BendAngleBendLossCurve_BendAngle";
            }
        }
        #endregion

        #endregion

    }
}
