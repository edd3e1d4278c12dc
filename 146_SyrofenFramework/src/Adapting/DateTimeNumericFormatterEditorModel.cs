/*
 * Adds a date/time format choice to the numeric formatter editor. InitializeFieldDefinitions
 * appends a pick-only choice field for the DateTimeFormatForBinding attribute after the base
 * fields. Its choices come from AvailableDateTimeFormats, and setting its value refreshes the
 * preview through HandleDateTimeValueSet. ElementProperties adds the same property name to the
 * base list, and IsUnitless treats every date/time format except ElapsedTimeShort as unitless.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using System.Collections;

namespace Syrofen.Framework.Adapting
{
  public class DateTimeNumericFormatterEditorModel : NumericFormatterEditorModel
  {
    #region constructors

    public DateTimeNumericFormatterEditorModel(string astringName, NumericPresentationManager amanager)
      : base(astringName, amanager)
    {
    }

    public DateTimeNumericFormatterEditorModel(string astringName, NumericPresentationManager amanager, double elapsedTime)
      :base(astringName, amanager, elapsedTime)
    {
    }

    #endregion constructors

    #region properties

    /// <summary>
    /// A DateTimeFormatter with any format but ElapsedTimeShort is unitless whatever its Dimension.
    /// Other formatters, and ElapsedTimeShort, fall back to the Dimension check. Example: ShortDate
    /// gives true, while ElapsedTimeShort gives true only when Dimension is Unitless.
    /// </summary>
    public override bool IsUnitless
    {
      get 
      {
        if (NumericFormatter is DateTimeFormatter)
        {
          DateTimeFormatter dtf = (DateTimeFormatter)NumericFormatter;
          if (dtf.DateTimeFormat != DateTimeFormats.ElapsedTimeShort)
          {
            return true;
          }
        }
        
        return NumericFormatter.Dimension == Dimension.Unitless;
      }
    }

    #endregion properties

    #region methods

    protected override void InitializeFieldDefinitions()
    {
      // When Initialize is false, neither the base fields nor the choice field are added.
      if (!Initialize)
      {
        return;
      }
      // Base fields go in first, so the date/time choice is appended after them in
      // FieldDefinitions.
      base.InitializeFieldDefinitions();

      IField iField;
      IDictionary dict = SupportedAttributeMap();

      // The attribute map key ties this field to the formatter's DateTimeFormatForBinding
      // property.
      iField = (IField)dict["DateTimeNumericFormatter.DateTimeFormatForBinding"];
      ChoiceFieldDefinition dtfChoiceFD = new ChoiceFieldDefinition(this, iField);
      dtfChoiceFD.ChoicesDelegate = new ChoicesDelegate(AvailableDateTimeFormats);
      // Only listed formats can be picked. Key supplies the localized text shown, and Value
      // supplies the DateTimeFormats value stored.
      dtfChoiceFD.PickOnly = true;
      dtfChoiceFD.ChoiceDisplayMember = "Key";
      dtfChoiceFD.ChoiceValueMember = "Value";
      // A new format changes how values render, so the preview must be refreshed.
      dtfChoiceFD.ValueSet += new EventHandler(HandleDateTimeValueSet);
      FieldDefinitions.Add(dtfChoiceFD);
      return;
    }

    protected override string[] ElementProperties
    {
      get
      {
        string[] strings = base.ElementProperties;
        // Copying into a new list leaves the base array as it is while one more name is added.
        List<string> propertyList = new List<string>(strings);
        propertyList.Add("DateTimeFormatForBinding");
        return propertyList.ToArray();
      }
    }

    /// <summary>
    /// Builds a new list of 13 entries on each call, in display order. Each entry pairs the
    /// localized text, looked up by the enum name, with the DateTimeFormats value.
    /// </summary>
    private IList AvailableDateTimeFormats(IFieldDefinition aifd, int aposition)
    {
      ArrayList choices = new ArrayList();

      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.ElapsedTimeShort.ToString()], DateTimeFormats.ElapsedTimeShort, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.LongDate.ToString()], DateTimeFormats.LongDate, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.ShortDate.ToString()], DateTimeFormats.ShortDate, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.LongDateAndLongTime.ToString()], DateTimeFormats.LongDateAndLongTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.LongDateAndShortTime.ToString()], DateTimeFormats.LongDateAndShortTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.ShortDateAndShortTime.ToString()], DateTimeFormats.ShortDateAndShortTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.ShortDateAndLongTime.ToString()], DateTimeFormats.ShortDateAndLongTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.M.ToString()], DateTimeFormats.M, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.R.ToString()], DateTimeFormats.R, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.SortableDateTime.ToString()], DateTimeFormats.SortableDateTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.LongTime.ToString()], DateTimeFormats.LongTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.ShortTime.ToString()], DateTimeFormats.ShortTime, DictionaryEntryExStringType.Key));
      choices.Add(new DictionaryEntryEx(TextManager.Current[DateTimeFormats.UniversalSortableDateTime.ToString()], DateTimeFormats.UniversalSortableDateTime, DictionaryEntryExStringType.Key));
      
      return choices;
    }

    /// <summary>
    /// Forwards the choice field's ValueSet event to the preview-changed notification.
    /// </summary>
    private void HandleDateTimeValueSet(object aobject, EventArgs aea)
    {
      OnPreviewChanged();
    }

    #endregion methods
  }
}
