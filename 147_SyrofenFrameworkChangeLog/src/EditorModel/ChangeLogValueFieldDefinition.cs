using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
  /// <summary>
  /// Field definition for a change-log value column that turns the stored raw value into display
  /// text, using the field named by the same row's field-name, alternative and element-type
  /// columns.
  /// </summary>
  public class ChangeLogValueFieldDefinition : FieldDefinition
  {
    /// <summary>
    /// Caches field names whose lookup threw, so later rows skip the lookup. Only keys are used;
    /// values are always null.
    /// </summary>
    private Dictionary<String, Object> m_missingFields = new Dictionary<String, Object>();

    #region Constructor

    public ChangeLogValueFieldDefinition(IElementEditorModel deemb,
                                         IField aad,
                                         String asName,
                                         IField fieldNameField, IField alternativeTypeIDField, IField elementTypeField,
                                         IField changeTypeField, IDomainDataSet domainDataSet, NumericPresentationManager npm, IProjectOptions projectOptions)
      : base(deemb, aad, asName)
    {
      DomainDataSet = domainDataSet;
      ChangeTypeField = changeTypeField;
      FieldNameField = fieldNameField;
      AlternativeTypeIDField = alternativeTypeIDField;
      ElementTypeIDField = elementTypeField;
      NumericPresentationManager = npm;
      ProjectOptions = projectOptions;
    }

    #endregion

    #region Methods

    protected override Object GetAttributeValue(Int32 aposition)
    {
      // The base value is the stored database value, normally a string, and is returned unchanged
      // when no conversion applies.
      Object lo = base.GetAttributeValue(aposition);

      IField lfldActual = GetActualField(aposition);
      if (lfldActual != null)
      {
        // Use the actual field to determine the proper lookup method. Otherwise, the ActualFieldValue will always
        // be a string (the db type) and never get properly looked up.
        switch (lfldActual.FieldDataType)
        {
          case FieldDataType.Decimal:
            {
              // This will be the DB value, probably a numeric string. Fix it up for display with the site units.
              lo = GetFormattedValue(lfldActual, lo);
              break;
            }
          case FieldDataType.Enumerated:
            {
              // The value stored is an integar that refers to the main enumeration (ie. 0 = Null, etc).
              lo = GetEnumLabel(lfldActual, lo);
              break;
            }
          case FieldDataType.Referenced:
            {
              // The value stored refers to another model element's ID. Get the label for that element.
              lo = GetReferencedLabel(lfldActual, lo);
              break;
            }
          case FieldDataType.Collection:
            {
              // The value stored is probably a one-to-many relationship. Get the number of related members.
              lo = GetCollectionCount(lfldActual, lo);
              break;
            }
          default:
            {
              // Fallthrough case, use the default value.
              break;
            }
        }
      }
      else // Accommodate pre-1.1 changelog dbs
      {
        // Without a resolvable field, only alternative IDs get a label: either the field is
        // AlternativeParentID, or the change type maps to AlternativeMerged.
        String objFieldName = (String)FieldNameField.GetValue(aposition);

        if (objFieldName == "AlternativeParentID")
        {
          lo = GetAlternativeLabel(aposition, lo);

        }//This is called if the baseFieldName is not parent ID but change type is alterative merged.
        else if (objFieldName != "AlternativeParentID")
        {
          string strChangeAction;
          if (ChangeLogLibrary.ActionsMap.TryGetValue((String)(ChangeTypeField.GetValue(aposition)), out strChangeAction) &&
              strChangeAction == "AlternativeMerged")            
          {
            lo = GetAlternativeLabel(aposition, lo);
          }
        }
      }

      return lo;
    }

    /// <summary>
    /// Returns "id:  label" for an existing alternative with a positive ID, and null otherwise, so
    /// an unparsable or unknown ID shows nothing instead of the raw value.
    /// </summary>
    private Object GetAlternativeLabel(Int32 aposition, Object id)
    {
      Object label = null;

      //We didn't find the reference by field name field so we check for alternative 

      Int32 intid;
      if (StringLibrary.TryGetInteger((String)id, StringLibrary.TryGetIntegerStrategy.ForceInt32InRange, out intid) && intid > 0 && DomainDataSet.Exists(intid))
      {
        IField alternativeLabelField =
          DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, 0);
        label = String.Format("{0}:  {1}", intid, alternativeLabelField.GetValue(intid));
      }
      
      return label;
    }

    private Object GetFormattedValue(IField field, Object value)
    {
      Object lo = value;
      // Only string values from unitized fields are converted. A value that does not parse as a
      // double is returned as stored.
      if (field is IUnitizedField && value is String && IsNotNull(value))
      {
        Unit lunit = UnitConversionManager.Current.UnitAt(((IUnitizedField)field).StorageUnitIndex);
        string storageFormatterName = ((IDomainField)field).FieldType.NumericFormatterName;
        NumericFormatter lnf = NumericPresentationManager[storageFormatterName];

        NumericConversionHandler lnch =
          new NumericConversionHandler(lunit, lnf);
        // NaN acts as the "unparsable" marker, so the text is only replaced when a real number was
        // read.
        Double ldbl = StringLibrary.ParseDoubleAny((String)value, Double.NaN);

        if (!Double.IsNaN(ldbl))
          lo = TextManager.Current["FormattedNewValue",
                                   new String[]
                                   {
                                     lnch.ViewStringFromStorageDouble(ldbl),
                                     lnch.Formatter.DisplayUnit.Label
                                   }].TrimEnd(' ');
      }

      return lo;
    }

    private Object GetEnumLabel(IField field, Object value)
    {
      Object lo = value;
      if (field is IEnumeratedField && IsNotNull(value))
      {
        var enumField = (IEnumeratedField)field;

        Int32 lint = -1;
        // Negative or unparsable values keep the raw text, as does any value that matches no
        // member.
        if (StringLibrary.TryGetInteger((String)value, StringLibrary.TryGetIntegerStrategy.ForceInt32InRange, out lint) && lint > -1)
        {
          foreach (IEnumeratedMember limem in enumField.GetEnumeratedMembers())
          {
            if (limem.EnumerationValue == lint)
            {
              lo = limem.Label;
              break;
            }
          }
        }
      }

      return lo;
    }

    private Object GetReferencedLabel(IField field, Object value)
    {
      Object lo = value;

      if (field is IReferenceField && IsNotNull(value))
      {
        Int32 lid = -1;
        // IDs of zero or less are not treated as element references and are shown as stored.
        if (StringLibrary.TryGetInteger((String)value, StringLibrary.TryGetIntegerStrategy.ForceInt32InRange, out lid) && lid > 0)
        {
          if (((IDomainDataSetGISIDLinks)DomainDataSet).IsElementAvailable(lid))
          {
            IField lfldLabel = DomainDataSet.FieldManager.ModelingElementField(
              "Label", ModelingElementType.All, 0);

            if (ProjectOptions != null)
            {
              // With project options, the label follows the project's element identifier format.
              // Without them, the bare label is shown.
              lo = ModelingElementManagerWrapper.DisplayLabel(lid, (string)lfldLabel.GetValue(lid), ProjectOptions.ElementIdentifierFormat);
            }
            else
            {
              lo = lfldLabel.GetValue(lid);
            }
          }
          else // Handle the case where the element is deleted
          {
            // A positive ID whose element is no longer available is shown as the localized deleted
            // marker.
            lo = TextManager.Current["_deleted_"];
          }
        }
      }

      return lo;
    }

    private Object GetCollectionCount(IField field, Object value)
    {
      /* We can't use the collection's Count property because the value has already been converted into its DB
       * storage format and the collection is no longer available. This would require getting into the actual values
       * before that point and crossing our wires a bit too much. It would also equire the correct related collection
       * to be passed into this class. Possible but not worth it for a field that's unaccessed in the UI. */

      return value;
    }
    
    /// <summary>
    /// Returns null for an empty field name, for a name already known to fail, or when the field
    /// manager throws.
    /// </summary>
    private IField GetActualField(Int32 aposition)
    {
      IField lfld = null;

      String fieldName = (String)FieldNameField.GetValue(aposition);

      if (String.IsNullOrEmpty(fieldName))
      {
        return null;
      }

      // No need to keep doing the expensive field manager operation for something we know doesn't work.
      if (m_missingFields.ContainsKey(fieldName))
      {
        return null;
      }      

      fieldName = GetActualFieldName(fieldName);     

      Object loAlternativeID = AlternativeTypeIDField.GetValue(aposition);
      Object loElementTypeID = ElementTypeIDField.GetValue(aposition);

      try
      {
        // Element type plus alternative selects the alternative-specific field, element type alone
        // selects the element-level field, and neither falls back to an undefined modeling
        // element.
        if (IsNotNull(loElementTypeID))
        {
          if (IsNotNull(loAlternativeID))
          {
            // These casts assume the ID columns hold Int32 values. Any other type throws here and,
            // outside a test run, marks the field name as missing.
            lfld = DomainDataSet.FieldManager.DomainElementField(fieldName, (Int32)loAlternativeID,
                                                                  (Int32)loElementTypeID);
          }
          else
          {
            lfld = DomainDataSet.FieldManager.DomainElementField(fieldName, (Int32)loElementTypeID);
          }
        }
        else
        {
          lfld = DomainDataSet.FieldManager.ModelingElementField(fieldName, ModelingElementType.Undefined, 0);
        }
      }
      catch
      {
        /* The attempt to look up the field has failed. This will most commonly occur when the changelog DB wasn't
         * created in the proper order, the field hasn't been defined because the element types were added in an 
         * incorrect order. This means it's impossible to look up the old data. In cases where the user is running
         * the watermain automated unit tests, we want to fail the test.
         */
        if (TestUnitPermission.IsTestUnitRunning())
        {
          throw new InvalidOperationException(fieldName);
        }

        lfld = null;
        // The cached key is the name as read from the row, before the actual-name mapping, which
        // matches the check made earlier.
        m_missingFields[fieldName] = lfld;
      }

      return lfld;
    }

    private String GetActualFieldName(String objFieldName)
    {
      return ChangeLogLibrary.GetActualFieldName(objFieldName);
    }

    Boolean IsNotNull(Object value)
    {
      return value != null && (value != DBNull.Value);
    }

    #endregion

    #region Properties

    IDomainDataSet DomainDataSet { get; set; }

    IField ChangeTypeField { get; set; }

    IField FieldNameField { get; set; }

    IField AlternativeTypeIDField { get; set; }

    IField ElementTypeIDField { get; set; }

    NumericPresentationManager NumericPresentationManager { get; set; }

    IProjectOptions ProjectOptions { get; set; }

    #endregion
  }
}
