#region Using Directives



using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;
using System.Linq;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.LibraryObjects;

#endregion

namespace Syrofen.DesignStandards.Forms.EditorModel
{
    /// <summary>
    /// Pick-list model for one design-criterion field: it fills a DesignStandardValuesManager with
    /// enumerated choices, library material labels, or unit-converted numbers, then sorts them.
    /// </summary>
    public class DesignStandardsValueSelectorEditorModel :
        SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region Constructors


        public DesignStandardsValueSelectorEditorModel(IObjectListManager amanager, NumericPresentationManager anpm,IDomainProject project)
            : base("DesignStandardsDetailedMessageEditorModel", amanager, anpm)
        {
            ApplicationModel = project.ProjectManager.ApplicationModel;
            Project = project;
        }

        #endregion

        #region Methods
        public void GetValues(IField selectedField, IBindingFieldDefinition elementType)
        {
            // elementType.Value must be a boxed int, or this cast throws.
            int selectedDomainElementType = (int) elementType.Value;
            DomainField = selectedField;
            if (DomainField.FieldDataType == FieldDataType.Enumerated)
            {
                foreach (IEnumeratedMember enumType in ((IEnumeratedField)DomainField).GetEnumeratedMembers())
                {
                    ValuesManager.Add(new DesignStandardsDefinitionValue(enumType.Label, enumType.Label, enumType.EnumerationValue));
                }
            }
            // Materials are recognised by the field label "Material"; other object-reference
            // fields add no values.
            if (DomainField.FieldDataType == FieldDataType.OBJECT && DomainField.Label.Equals("Material"))
            {
                EngineeringLibraryCollection materialLibraries = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                for (int k = 0; k < materialLibraries.Count; k++)
                {
                    IEngineeringLibrary library = materialLibraries[k];
                    IField field = library.EngineeringLibraryField("Label");
                    HmIDCollection engineeringlibraryIds = library.ElementIDs();
                    for (int t = 0; t < engineeringlibraryIds.Count; t++)
                    {
                        var title = (string)field.GetValue(engineeringlibraryIds[t]);
                        // Materials carry enum value 0 and use the library label as both their
                        // name and their value.
                        ValuesManager.Add(new DesignStandardsDefinitionValue(title, title, 0));

                    }


                }

            }
            if (DomainField.FieldDataType == FieldDataType.Real)
            {
                var hashValues = DomainField.GetValues();
                string unitPresentation = this.PresentationUnitsManager.GetDisplayUnitFor(((IDomainField)DomainField).FieldType.NumericFormatterName).ShortLabel;
                foreach (var key in hashValues)
                {
                    // Every stored value is parsed back from its string form with the current
                    // culture before unit conversion.
                    var dbl = Double.Parse(((System.Collections.DictionaryEntry)key).Value.ToString());
                    string viewString = ConvertForUnitsAndFormatting(dbl, selectedDomainElementType, DomainField);
                    // The display text adds the unit, e.g. "12.5 (m)", while the stored value
                    // keeps only "12.5"; duplicates are skipped using the manager's Contains.
                    var val = new DesignStandardsDefinitionValue(viewString + " (" + unitPresentation + ")", viewString, 0);
                    if (!ValuesManager.Contains(val))
                        ValuesManager.Add(val);
                }
            }
           ValuesManager.Sort();
         }

        public void GetUniqueValues()
        {
            if (DomainField == null)
                return;
            // Numeric lists are kept as they are, because their values are formatted view strings
            // that would not match raw unique values.
            if (DomainField.FieldDataType == FieldDataType.Real)
                return;
                // The current list is snapshotted before Clear, so only entries that already
                // existed and also occur among the field's unique values survive, and they keep
                // their original objects.
                var orgianlValues = ValuesManager.CriterionValues.ToList();
                Array fieldValues = ((IDomainField)DomainField).GetUniqueValues();
                ValuesManager.Clear();

                foreach (var value in fieldValues)
                {
                    string tempValue = value.ToString();
                    int index;
                    if (DomainField.FieldDataType == FieldDataType.Enumerated)
                        index = orgianlValues
                                .FindIndex(x => x.EnumValue.Equals(value));
                    else
                    {
                        index = orgianlValues
                                   .FindIndex(x => x.Value.Equals(tempValue));

                    }

                    if (index >= 0)
                        ValuesManager.Add(orgianlValues[index]);
                }

                ApplySortFilter();
         }

        private string ConvertForUnitsAndFormatting(double dbl, int domainElementTypeID, IField domainField)
        {
            double convertedDouble = dbl;
            string unitConvertedValueString = dbl.ToString();
            if (domainField != null)
            {
                var unitPresentation = this.PresentationUnitsManager.GetDisplayUnitFor(((IDomainField)domainField).FieldType.NumericFormatterName);               
                var unitStorage = GetStorageUnit(domainElementTypeID, UnitConversionManager.Current.UnitAt(((IUnitizedField)domainField).StorageUnitIndex), domainField);
                NumericFormatter nfmt = NumericPresentationManager[((domainField as IDomainField).FieldType.NumericFormatterName)];
                NumericConversionHandler nch = new NumericConversionHandler(nfmt.DisplayUnit, nfmt);
                // Converts only between units of the same dimension; a dimension mismatch leaves
                // the number as stored.
                if (unitPresentation.Dimension == unitStorage.Dimension && unitPresentation != unitStorage)
                {
                    convertedDouble = unitPresentation.ConvertFrom(convertedDouble, unitStorage);
                }
                unitConvertedValueString = nch.ViewStringFromStorageDouble(convertedDouble);                
            }
            return unitConvertedValueString;
        }

        private Unit GetStorageUnit(int elementID, Unit unit, IField domainField)
        {
            var originalStorage = (domainField as IUnitizedField).StorageUnitIndex;
            // Falls back to the given unit only when the field's storage unit index is Unknown.
            if (originalStorage != UnitConversionManager.UnitIndex.Unknown)
            return UnitConversionManager.Current.UnitAt(originalStorage);

            return unit;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return aposition;
        }

        public override string GetRowLabelAt(int aposition)
        {

            return ValuesManager.CriterionValues[aposition].Name;
        }


        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();

            IField field = new ObjectListAttributeModel(new
               DisconnectedAttributeDefinition(DesignStandardsValueFieldName.Name, typeof(DesignStandardsDefinitionValue)),
               (IObjectListManager)ElementManager, DesignStandardsValueFieldName.Name);
            FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected override void InitializeColumnDefinitions()
        {

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(DesignStandardsValueFieldName.Name), 30));
            ((ColumnDefinition)ColumnDefinitions[0]).HorizontalAlignment = ColumnDefinitionHorizontalAlignment.Left;

        }
        #endregion
        #region Properties


        public DesignStandardValuesManager ValuesManager
        {
            get
            {
                return (DesignStandardValuesManager)ElementManager;
            }
        }

        private IApplicationModel ApplicationModel { get; set; }
        private IDomainProject Project { get; set; }
        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }
        private IField DomainField { get; set; }
        private IPresentationUnitsManager PresentationUnitsManager
        {
            get { return ((Syrofen.Domain.ModelingObjects.DomainDataSetBase)ValuesManager.DomainDataSet).PresentationUnitManager; }
        }
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }


        #endregion
    }
}
