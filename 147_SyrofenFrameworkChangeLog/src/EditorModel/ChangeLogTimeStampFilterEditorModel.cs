using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.ChangeLog.EditorModel
{
  /// <summary>
  /// Editor model behind the time-stamp filter: start and stop times, a date filter type, and a
  /// relative "last N units" choice, all bound to properties of the wrapped element.
  /// </summary>
  public class ChangeLogTimeStampFilterEditorModel : ChangeLogFilterEditorModelBase
  {
    #region Constructor

    public ChangeLogTimeStampFilterEditorModel(object aoElement)
      : base("ChangeLogTimeStampFilterEditorModel", aoElement) { }

    #endregion

    protected override void InitializeFieldDefinitions()
    {
      IAttributeDefinition lad;
      IField lfld;

      // Start time
      lad = new DisconnectedAttributeDefinition("StartTime", typeof(DateTime));
      // Start and stop time edits raise an items-changed event with an empty position list, so
      // listeners treat it as a general refresh instead of a single-row change.
      lfld = new ObjectAttributeModel(lad, Element, "StartTime");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lfld, lfld.Name));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ChangeLogTimeStampFilterEditorModel_ValueSet);

      // Stop time
      lad = new DisconnectedAttributeDefinition("StopTime", typeof(DateTime));
      lfld = new ObjectAttributeModel(lad, Element, "StopTime");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lfld, lfld.Name));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ChangeLogTimeStampFilterEditorModel_ValueSet);

      // Date filter type
      lad = new DisconnectedAttributeDefinition("DateFilterType", typeof(DateFilterType));
      lfld = new ObjectAttributeModel(lad, Element, "DateFilterType");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lfld, lfld.Name));

      // Last Date Type
      lad = new DisconnectedAttributeDefinition("LastDateType", typeof(LastDateType));
      lfld = new ObjectAttributeModel(lad, Element, "LastDateType");
      // The "last" unit is a pick-only choice list; each entry's Key is the localized caption
      // shown and its Value is the LastDateType stored on the element.
      var choiceFieldDef = new ChoiceFieldDefinition(this, lfld, lfld.Name);
      choiceFieldDef.SupportsNoPositionChoicesDelegate = true;
      choiceFieldDef.ChoicesDelegate = HandleDateTypeList;
      choiceFieldDef.ChoiceDisplayMember = "Key";
      choiceFieldDef.ChoiceValueMember = "Value";
      choiceFieldDef.PickOnly = true;
      FieldDefinitions.Add(choiceFieldDef);
      // Changes to the unit or to the count report the current position as modified, so dependent
      // views recompute the relative range for this row.
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ChangeLogTimeStamp_ValueSet);

      // Last date value
      lad = new DisconnectedAttributeDefinition("LastDateValue", typeof(Int32));
      lfld = new ObjectAttributeModel(lad, Element, "LastDateValue");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lfld, lfld.Name));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(ChangeLogTimeStamp_ValueSet);     

      // Custom End Time
      lad = new DisconnectedAttributeDefinition("UseCustomStopTime", typeof(bool));
      lfld = new ObjectAttributeModel(lad, Element, "UseCustomStopTime");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, lfld, lfld.Name));
    }

    protected override string[] ElementProperties
    {
      get
      {
        // UseCustomStopTime has a field definition but is not listed here, so it is not among the
        // element properties this model reports.
        return new String[] { "StartTime", "StopTime", "DateFilterType", "LastDateType", "LastDateValue" };
      }
    }

    #region Events

    /// <summary>
    /// The choices are rebuilt on every call and do not depend on the field or position passed in;
    /// they run in order from minutes to years.
    /// </summary>
    private IList HandleDateTypeList(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IList lal = new ArrayList();
      lal.Add(new DictionaryEntryEx(TextManager.Current["lastdatetype_minutes"], LastDateType.Minutes));
      lal.Add(new DictionaryEntryEx(TextManager.Current["lastdatetype_hours"], LastDateType.Hours));
      lal.Add(new DictionaryEntryEx(TextManager.Current["lastdatetype_days"], LastDateType.Days));
      lal.Add(new DictionaryEntryEx(TextManager.Current["lastdatetype_weeks"], LastDateType.Weeks));
      lal.Add(new DictionaryEntryEx(TextManager.Current["lastdatetype_months"], LastDateType.Months));
      lal.Add(new DictionaryEntryEx(TextManager.Current["lastdatetype_years"], LastDateType.Years));

      return lal;
    }

    private void ChangeLogTimeStamp_ValueSet(object sender, EventArgs e)
    {
      this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Modified, new ArrayList(new int[] { this.Position })));
    }

    /// <summary>
    /// True when the filter type is Between, where explicit start and stop times apply instead of
    /// the relative choice.
    /// </summary>
    private bool HandleLastReadOnly(IFieldDefinition aifd, int aintIdOrPosition)
    {
      IBindingFieldDefinition lbfd = BindingFieldDefinitionNamed("DateFilterType");
      return (DateFilterType)lbfd.Value == DateFilterType.Between;
    }

    private void ChangeLogTimeStampFilterEditorModel_ValueSet(object sender, EventArgs e)
    {
      this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Modified, new ArrayList()));
    }

    #endregion
  }
}
