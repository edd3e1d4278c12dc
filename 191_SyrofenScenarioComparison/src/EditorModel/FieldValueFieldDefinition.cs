/*
 * Column definition that turns one field's value on one element into display text under a fixed
 * alternative. Row i pairs field type i with element id i, so both lists must line up. Fields come
 * from a delegate supplied by the table model and are cached, and the raw value is then formatted
 * according to the field's data type.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class FieldValueFieldDefinition: FieldLabelFieldDefinition
   {
		#region Private Data Members
      private HmIDCollection elementIds;
      /// <summary>
      /// Set on every alternative field obtained, so values are read from the alternative chosen by
      /// the owning table.
      /// </summary>
      private int alternativeID;
      private IDomainDataSet domainDataSet;
      private FieldByTypeDelegate fieldDelegate;
      /// <summary>
      /// Both caches live as long as this definition, so fields and conversion handlers are built
      /// once per name and reused for later rows.
      /// </summary>
      private Dictionary<string, IField> cachedFlds = new Dictionary<string, IField>();
      private Dictionary<string, NumericConversionHandler> cachedNumericConversionHandlers = new Dictionary<string,NumericConversionHandler>();
		#endregion
 		#region Public Constructors
      public FieldValueFieldDefinition(IElementEditorModel editorModel, IAttributeDefinition field, FieldTypeCollection fieldTypeList, 
          HmIDCollection elementIds, FieldByTypeDelegate fieldDelegate, IDomainDataSet domainDataSet, int alternativeID)
         :base(editorModel, field, fieldTypeList)
		{
         this.elementIds = elementIds;
         this.alternativeID = alternativeID;
         this.fieldDelegate = fieldDelegate;
         this.domainDataSet =  domainDataSet;
		}
		#endregion

		#region Public Methods 
      public override object GetValueAt (int aposition)
      {
         IFieldType fieldType = FieldTypeList[aposition];
         int elementId = ElementIds[aposition];
         IField fld;
         if(!cachedFlds.ContainsKey(fieldType.Name))
         {
             fld = fieldDelegate( fieldType, elementId);
            if(fld is IAlternativeField)
               ((IAlternativeField)fld).ActiveAlternativeID = alternativeID;
            cachedFlds.Add(fld.Name, fld);
         }
         else
         {
            fld = cachedFlds[fieldType.Name];
            // A cached field belongs to one domain element type and must be an
            // IDomainElementField. If a later row's element has another type, the field is fetched
            // again and replaces the entry. For example, a name first seen on an element of type 3
            // and then on one of type 5 gets a new field for type 5.
            int elementIDTypeId = DomainDataSet.DomainElementTypeID(elementId);
            if(((IDomainElementField)fld).DomainElementType.Id != elementIDTypeId)
            {
               fld = fieldDelegate( fieldType, elementId);
               if(fld is IAlternativeField)
                  ((IAlternativeField)fld).ActiveAlternativeID = alternativeID;
               cachedFlds[fld.Name] = fld;
            }
         }
                           
         object val = fld.GetValue(elementId);
         // A missing value shows as an empty cell, so the formatters below never get null from
         // this path.
         if (val == null)
            return string.Empty;

         switch(fld.FieldDataType)
         {
            case FieldDataType.Enumerated:
               return GetStringForEnum(val, fld, fieldType);
            case FieldDataType.Real:
                return GetStringForReal(val, fld, fieldType);
            case FieldDataType.Referenced:
                return GetStringForReferenced(val, fld);
            case FieldDataType.Collection:
                return GetStringForCollection(val, fld);
            default:
               return val.ToString();
         }
      }
		#endregion
		#region Protected Properties
      protected IDomainDataSet DomainDataSet
      {
         get { return domainDataSet;}
      }
      protected HmIDCollection ElementIds
      {
         get{return elementIds;}
      }
      protected FieldByTypeDelegate FieldDelegate
      {
         get{return fieldDelegate;}
      }
		#endregion	
      #region Private Helpers
      private string GetStringForReal(object objValue, IField fld, IFieldType fldType)
      {
         // NaN marks a value as not available, and it shows as the short not-available text
         // instead of a number.
         if(objValue is double && double.IsNaN((double) objValue))
            return TextManager.Current["notAvailable_short"];
         // The handler pairs the field's working unit with the formatter named by the field type,
         // and the field must implement IUnitizedField.
         if(!cachedNumericConversionHandlers.ContainsKey(fld.Name))
         {
            IUnitizedField unitField = (IUnitizedField) fld;
            Unit unit = UnitConversionManager.Current.UnitAt(unitField.WorkingUnitIndex);
            cachedNumericConversionHandlers.Add(fld.Name,  new NumericConversionHandler(unit, NumericPresentationManager[fldType.NumericFormatterName]));
         }
         return cachedNumericConversionHandlers[fld.Name].ViewStringFromStorageDouble((double)objValue);
      }
      private string GetStringForEnum(object avalue, IField enumField, IFieldType fldType)
      {
         if(avalue == null)
            return DefaultNullValue().ToString();
         // Linear search of the field type's enum members; an integer with no matching member
         // shows the default null value.
         int iValue = (int) avalue;
         foreach( IEnumeratedTypeMember member in fldType.GetEnumeratedTypeMembers())
         {
            if(member.EnumerationValue == iValue)
               return member.Label;
         }
         return DefaultNullValue().ToString();
      }
      private string GetStringForReferenced(object avalue, IField refField)
      {
         if(avalue == null)
            return DefaultNullValue().ToString();
         // The stored value is an element id, shown together with its label read from the generic
         // Label field.
         int iElementIDRef = ((int)avalue);
         object labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0).GetValue(iElementIDRef);
         return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", iElementIDRef.ToString(),  labelField.ToString()];
      }
      private string GetStringForCollection(object avalue, IField collectionField)
      {
         // Collections show only their item count.
         ICollectionFieldListManager manager = (ICollectionFieldListManager)avalue;
         return TextManager.Current["CollectionMoreItems", manager.Count.ToString()];
      }
      #endregion
   }
}
