using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Read-only view of the contour tip data: the pointer's X and Y and the surface value there,
    /// shown in the units of the contour definition's field.
    /// </summary>
    public class ContourTipWindowEditorModel : SingleElementEditorModelBase
    {
        public ContourTipWindowEditorModel(ContourDefinition contourDefinition, string name, NumericPresentationManager npm, ContourTipDataElement element)
            : base(name, npm, element)
        {
            // The base constructor asks for the field definitions before the contour definition
            // is known; they are built here instead.
            m_contourDefinition = contourDefinition;
            InitializeFieldDefinitions();
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        protected override string[] ElementProperties
        {
            get { return new string[] { "XLocation", "YLocation", "ParameterValue" }; }
        }

        protected override void InitializeFieldDefinitions()
        {
            if (m_contourDefinition == null)
                return;
            ContourDefinition contourDefinition = m_contourDefinition;
            ContourTipDataElement element = (ContourTipDataElement)Element;

            string coordinateFormatter = NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate);
            AddReadOnlyField(new ObjectAttributeModel(new DisconnectedAttributeDefinition("XLocation", typeof(double), coordinateFormatter, Unit.Feet,
                ChoiceValidaterFactory.Current.None(), "XLocation", string.Empty, string.Empty, 0.0), element, "XLocation"));
            AddReadOnlyField(new ObjectAttributeModel(new DisconnectedAttributeDefinition("YLocation", typeof(double), coordinateFormatter, Unit.Feet,
                ChoiceValidaterFactory.Current.None(), "YLocation", string.Empty, string.Empty, 0.0), element, "YLocation"));

            // The surface value is in the contour field's own storage unit and formatter.
            IDomainField contourField = contourDefinition.ContourField;
            string formatter = contourField == null ? null : contourField.FieldType.NumericFormatterName;
            Unit unit = contourField is IUnitizedField ? Unit.FromIndex(((IUnitizedField)contourField).StorageUnitIndex) : Unit.None;
            AddReadOnlyField(new ObjectAttributeModel(new DisconnectedAttributeDefinition("ParameterValue", typeof(double), formatter, unit,
                ChoiceValidaterFactory.Current.None(), contourField == null ? "ParameterValue" : contourField.Label, string.Empty, string.Empty, 0.0), element, "ParameterValue"));
        }

        private void AddReadOnlyField(IField field)
        {
            FieldDefinition fieldDefinition = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            fieldDefinition.ReadOnly = true;
            FieldDefinitions.Add(fieldDefinition);
        }

        private ContourDefinition m_contourDefinition;
    }
}
