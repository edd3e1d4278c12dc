/*
 * Presents twelve month rows of climate adjustments: a read-only month-name column plus four
 * unitized numeric columns for temperature, evaporation, rain and soil conductivity. These use the
 * general-number, depth, percentage and percentage formatters respectively. On construction the
 * model tops the collection up to twelve rows, and AllowNew stays false so the grid cannot add
 * further rows. Column setup uses the month definition created during field setup, so field
 * definitions must be initialized before column definitions.
 */
using System;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    /// <summary>
    /// A computed column that maps a row position to a localized month name and accepts no writes.
    /// </summary>
    public class AdjustmentsMonthFieldDefinition : FieldDefinitionBase
    {
        public AdjustmentsMonthFieldDefinition(IEditorModel editorModel) : base (editorModel)
        {}

        protected override string DefaultLabel
        {
            get { return TextManager.Current["MonthLabel"]; }
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public override object GetValueAt(int aposition)
        {
            // Position 0 is January and position 11 is December; any other position throws
            // ArgumentOutOfRangeException, so rows beyond twelve cannot be labeled.
            switch (aposition)
            {
                case 0:
                    return TextManager.Current["JanMonth"];
                case 1:
                    return TextManager.Current["FebMonth"];
                case 2:
                    return TextManager.Current["MarMonth"];
                case 3:
                    return TextManager.Current["AprMonth"];
                case 4:
                    return TextManager.Current["MayMonth"];
                case 5:
                    return TextManager.Current["JunMonth"];
                case 6:
                    return TextManager.Current["JulMonth"];
                case 7:
                    return TextManager.Current["AugMonth"];
                case 8:
                    return TextManager.Current["SepMonth"];
                case 9:
                    return TextManager.Current["OctMonth"];
                case 10:
                    return TextManager.Current["NovMonth"];
                case 11:
                    return TextManager.Current["DecMonth"];
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override bool GetReadOnlyAt(int aposition)
        {
            return true;
        }

        public override string Name
        {
            get { return "Month"; }
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // Throws for any write, while GetReadOnlyAt marks every row read-only.
            throw new NotSupportedException();
        }

    }


    public class ClimateMonthlyAdjustmentsTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Created in InitializeFieldDefinitions and used by InitializeColumnDefinitions; it is
        /// null until the former has run.
        /// </summary>
        private AdjustmentsMonthFieldDefinition _AdjustmentsMonthDef;

        public ClimateMonthlyAdjustmentsTableEditorModel(ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, CollectionEventArgs arguments)
            :base(aicflm, stringName, anpm, arguments)
        {
            // Runs after the base constructor, so Count reflects the collection as it was passed
            // in.
            InitializeCollectionFieldListManager();
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        private void InitializeCollectionFieldListManager()
        {
            const int totalNumberOfMonths = 12;
            // For example, 9 existing rows lead to three AddNew calls for indices 9 to 11; with 12
            // or more rows nothing is added, and extra rows are left in place.
            int currentCount = Count;

            if (currentCount < totalNumberOfMonths)
            {
                for (int index = currentCount; index < totalNumberOfMonths; index++)
                {
                    AddNew();
                }
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // Clearing first keeps a repeated initialization from duplicating definitions.
            FieldDefinitions.Clear();

            // Kept in a field so InitializeColumnDefinitions can place it as the first column.
            _AdjustmentsMonthDef = new AdjustmentsMonthFieldDefinition(this);
            // Each name must match a domain field of the collection exactly as spelled here, and
            // each field gets a formatter chosen by its standard kind.
            AddNewDomainFieldDefinition("MontlyClimateAdjustments_Temp", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralNumbers)]);
            AddNewDomainFieldDefinition("MontlyClimateAdjustments_Evap", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]);
            AddNewDomainFieldDefinition("MontlyClimateAdjustments_Rain", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage)]);
            AddNewDomainFieldDefinition("MontlyClimateAdjustments_SoilConductivity", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage)]);
        }

        protected override void InitializeColumnDefinitions()
        {
            // Month names come first, then the four adjustments in field order, every column 15
            // wide.
            ColumnDefinitions.Add(new ColumnDefinition(_AdjustmentsMonthDef, 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MontlyClimateAdjustments_Temp"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MontlyClimateAdjustments_Evap"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MontlyClimateAdjustments_Rain"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MontlyClimateAdjustments_SoilConductivity"), 15));
        }

    }
}
