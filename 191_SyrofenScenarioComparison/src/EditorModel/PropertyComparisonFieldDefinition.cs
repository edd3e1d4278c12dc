using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public class PropertyComparisonFieldDefinition : DomainFieldDefinition
	{
		/// <summary>
		/// The id passed to every wrapped field. Rows are selected by position in WrappedFields,
		/// not by this id.
		/// </summary>
		private int idForGetValue;
	    private IScenario scenario;
		private FieldCollection wrappedFields;
        private NumericPresentationManager numericPresentationManager;

		public PropertyComparisonFieldDefinition(IElementEditorModel aeditormodel, IScenario scenario, 
			int idForGetValue, FieldCollection wrappedFields, NumericPresentationManager numericPresentationManager)
			: base(aeditormodel, new PropertyComparisonField(scenario), "PropertyComparisonFieldDefinition" + idForGetValue, string.Empty)
		{
			ReadOnly = true;
			this.wrappedFields = wrappedFields;
			this.idForGetValue = idForGetValue;
			this.numericPresentationManager = numericPresentationManager;
		    this.scenario = scenario;
		}
			
		/// <summary>
		/// Index selects the wrapped field, and every value is turned into display text by data
		/// type.
		/// </summary>
		protected override object GetAttributeValue(int index)
		{
			IField field = WrappedFields[index];
			object val = field.GetValue(IdForGetValue);
			string valStr;

			switch(field.FieldDataType)
			{
				case FieldDataType.Collection: 
					valStr = GetStringForCollection(field, val); 
					break;
				case FieldDataType.Enumerated: 
					valStr = GetStringForEnum(field, val); 
					break;
				case FieldDataType.Double: 
					valStr = GetStringForReal(field, val); 
					break;
				case FieldDataType.Referenced: 
					valStr = GetStringForReferenced(field, val);
					break;
                default:
                    if (val != null)
                    {
                        valStr = val.ToString();
                    }
                    else
                    {
                        // This assumes DefaultNullValue never returns null for these types, or
                        // ToString would throw.
                        valStr = DefaultNullValue().ToString();
                    }
                    break;
			}

			return valStr;

        }

        protected FieldCollection WrappedFields
        {
            get { return wrappedFields; }
        }

        protected int IdForGetValue
        {
            get { return idForGetValue; }
        }

        protected IScenario Scenario
        {
            get { return scenario; }
        }

        protected NumericPresentationManager NumericPresentationManager
        {
            get { return numericPresentationManager; }
        }

        private string GetStringForReal(IField unitizedField, object avalue)
		{
			// The formatter and converter are built before the null checks, so a field that is not
			// unitized fails even when its value is missing.
			NumericFormatter formatter = NumericPresentationManager[((IDomainField)unitizedField).FieldType.NumericFormatterName];
			NumericConversionHandler conversionHandler = new NumericConversionHandler(
				UnitConversionManager.Current.UnitAt(((IUnitizedField)unitizedField).StorageUnitIndex), formatter);

			if (avalue == null)
			{
				return TextManager.Current["notAvailable_short"];
			}

			// A missing double, stored as NaN, shows the same short text as a null value.
			if (avalue is double && double.IsNaN((double)avalue))
			{
				return TextManager.Current["notAvailable_short"];
			}

			return conversionHandler.ViewStringFromStorageDouble((double)avalue);
		}

		private string GetStringForEnum(IField enumField, object avalue)
		{
			if (avalue == null)
			{
				return DefaultNullValue().ToString();
			}

            // Members are matched by enumeration value here, unlike
            // EnumeratedComparisonFieldDefinition, which indexes by position.
            int retVal = (int)avalue;
            foreach (IEnumeratedTypeMember member in ((IDomainField)enumField).FieldType.GetEnumeratedTypeMembers())
            {
                if (member.EnumerationValue == retVal)
                {
                    return member.Label;
                }
            }

            return DefaultNullValue().ToString();
		}

		private string GetStringForReferenced(IField refField, object avalue)
		{
            if (avalue == null)
            {
                return DefaultNullValue().ToString();
            }

			int elementID = (int)avalue;
		    IField labelField = Scenario.Manager.DomainDataSet.FieldManager.ModelingElementField("Label",
		        ModelingElementType.Alternative, 0);

			object val = labelField.GetValue(elementID);
			
			// Shows the referenced element as its id together with its alternative label.
			return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", new string[] { elementID.ToString(), val.ToString() }];
		}

		private string GetStringForCollection(IField collectionField, object avalue)
		{
			// Shows only the item count of the list, with a non-null list manager expected as the
			// value.
			ICollectionFieldListManager collMgr = (ICollectionFieldListManager)avalue;
			return TextManager.Current["CollectionMoreItems", new string[] { collMgr.Count.ToString() }];
		}
    }
}
