/*
 * Edits five properties of a profile settings element: horizontal and vertical axis scales, each
 * in a US form tied to inches and an SI form tied to centimeters, and the profile direction.
 * InitializeFieldDefinitions builds a disconnected attribute definition for each property, binds
 * it to the element by property name through an ObjectAttributeModel, and appends a field
 * definition. ElementProperties lists the same five names in the same order. Profile direction is
 * shown as a pick-only choice whose options come from HandleProfileDirection.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Profiling
{
    public class ProfileAxisOptionsEditorModel : SingleElementEditorModelBase
    {
        /// <summary>
        /// Passes the model's name, the presentation manager and the edited settings element to the
        /// base class, which exposes the element as Element.
        /// </summary>
        public ProfileAxisOptionsEditorModel(NumericPresentationManager npm, ProfileSettingsElement element)
            : base("ProfileAxisOptionsEditorModel", npm, element)
        {
            
        }

        /// <summary>
        /// The order of the additions sets the order of FieldDefinitions: horizontal US, horizontal
        /// SI, direction, vertical US, vertical SI.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attrDefinition;
            IField field;

            // Both horizontal scales use the HorizontalLength formatter, while both vertical
            // scales use WholeNumber.
            attrDefinition = new DisconnectedAttributeDefinition("HorizontalAxisScaleUS",
                typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HorizontalLength),
                Unit.Inches, ChoiceValidaterFactory.Current.None(),
                "HorizontalAxisScaleLabelUS", string.Empty, string.Empty, 480.0);
            field = new ObjectAttributeModel(attrDefinition, Element, "HorizontalAxisScaleUS");
            FieldDefinitions.Add(
                FieldDefinition.NewFieldDefinition(this, field));

            attrDefinition = new DisconnectedAttributeDefinition("HorizontalAxisScaleSI",
                typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HorizontalLength),
                Unit.Centimeters, ChoiceValidaterFactory.Current.None(),
                "HorizontalAxisScaleLabelSI", string.Empty, string.Empty, 500.0);
            field = new ObjectAttributeModel(attrDefinition, Element, "HorizontalAxisScaleSI");
            FieldDefinitions.Add(
                FieldDefinition.NewFieldDefinition(this, field));

            attrDefinition = new DisconnectedAttributeDefinition("ProfileDirection",
                typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                "ProfileDirectionLabel", string.Empty, string.Empty, 0);
            field = new ObjectAttributeModel(attrDefinition, Element, "ProfileDirection");
            // The casts below configure the definition just added, which relies on it being the
            // last entry; inserting another definition between the Add and these lines would
            // configure the wrong one.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoicesDelegate = HandleProfileDirection;

            attrDefinition = new DisconnectedAttributeDefinition("VerticalAxisScaleUS",
                typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber),
                Unit.Inches, ChoiceValidaterFactory.Current.None(),
                "VerticalAxisScaleLabelUS", string.Empty, string.Empty, 48.0);
            field = new ObjectAttributeModel(attrDefinition, Element, "VerticalAxisScaleUS");
            FieldDefinitions.Add(
                FieldDefinition.NewFieldDefinition(this, field));

            attrDefinition = new DisconnectedAttributeDefinition("VerticalAxisScaleSI",
                typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber),
                Unit.Centimeters, ChoiceValidaterFactory.Current.None(),
                "VerticalAxisScaleLabelSI", string.Empty, string.Empty, 50.0);
            field = new ObjectAttributeModel(attrDefinition, Element, "VerticalAxisScaleSI");
            FieldDefinitions.Add(
                FieldDefinition.NewFieldDefinition(this, field));
        }

        /// <summary>
        /// Matches the property names bound in InitializeFieldDefinitions; renaming one without the
        /// other would make the two lists disagree.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[]
                           {
                               "HorizontalAxisScaleUS",
                               "HorizontalAxisScaleSI",
                               "ProfileDirection",
                               "VerticalAxisScaleUS",
                               "VerticalAxisScaleSI"
                           };
            }
        }

        /// <summary>
        /// Builds a new list on each call. Each entry pairs localized text (shown through the Key
        /// member) with the enum's int value (stored through the Value member), which matches the
        /// int type of the ProfileDirection attribute.
        /// </summary>
        private IList HandleProfileDirection(IFieldDefinition fd, int id)
        {
            IList lstChoices = new System.Collections.ArrayList();
            lstChoices.Add(new DictionaryEntryEx(TextManager.Current["ProfileDirection_LeftToRight"], (int)ProfileDirection.LeftToRight));
            lstChoices.Add(new DictionaryEntryEx(TextManager.Current["ProfileDirection_RightToLeft"], (int)ProfileDirection.RightToLeft));
            return lstChoices;
        }
    }
}
