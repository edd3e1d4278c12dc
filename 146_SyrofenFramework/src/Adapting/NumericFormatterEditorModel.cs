/*
 * Edits one NumericFormatter held by a NumericPresentationManager, found by name. The fields are a
 * computed preview plus the display unit, decimal digits, and either Places and a station format
 * code (for a StationFormatter) or a plain format code. Every value set raises ItemsModified for
 * the current row, so the preview redraws. Edits are recorded as a NumericFormatterModifyAction;
 * CancelEdit flags it so no format change is broadcast. Commit ends the edit, commits the row
 * through the manager and notifies listeners of the format change.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
  public class NumericFormatterEditorModel : DisconnectedObjectEditorModelBase
  {
    private static readonly double DEFAULT_PREVIEW_VALUE = 1.0;

    private NumericFormatterModifyAction m_modifyAction;
    private bool m_boolInitialize;
    private double m_doubleValuePreview;

    public NumericFormatterEditorModel(string astringName,
      NumericPresentationManager amanager)
      : this(astringName, amanager, DEFAULT_PREVIEW_VALUE)
    {
    }

    public NumericFormatterEditorModel(string astringName, NumericPresentationManager amanager, double adoubleValuePreview)
      : base(astringName, amanager, amanager)
    {
      // Zero is replaced by the default 1.0; negative and other values are kept.
      m_doubleValuePreview = (adoubleValuePreview == 0) ? DEFAULT_PREVIEW_VALUE : adoubleValuePreview;

      // Position is set before the fields exist, so this first BeginEdit runs over an empty field
      // list.
      Position = amanager.IndexOf(amanager[astringName]);
      // Initialize is false until here, so any earlier call to InitializeFieldDefinitions adds
      // nothing. The fields are built only on the next line, after Position has picked the
      // formatter that decides the Places branch.
      Initialize = true;
      InitializeFieldDefinitions();
    }

    public override void CancelEdit()
    {
      base.CancelEdit();
      // Flags the pending modify action so its DoSucceeded skips NotifyFormatChanged.
      if (m_modifyAction!=null) m_modifyAction.CancelEdit();
    }

    public virtual bool IsUnitless
    {
      get
      {
        return NumericFormatter.Dimension == Dimension.Unitless;
      }
    }

    public NumericFormatter NumericFormatter
    {
      get
      {
        // Null when no row is current.
        if (Position != NO_POSITION)
        {
          return (NumericFormatter)ElementAt(Position);
        }
        else
        {
          return null;
        }
      }
    }

    public override int Position
    {
      set
      {
        // Unlike the list-based model, only an unchanged value skips the end and begin of the
        // edit.
        if (value == m_intPosition)
          return;
        EndEdit();
        m_intPosition = value;
        BeginEdit();
        OnPositionChanged(m_intPosition);
      }
    }

    public double PreviewValue
    {
      get
      {
        return m_doubleValuePreview;
      }
    }

    public override int Commit()
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "Commit");
      EndEdit();
      // The id returned by the manager's Commit is passed back to the caller.
      int id = NumericPresentationManager.Commit(Position);
      NumericPresentationManager.NotifyFormatChanged(Position);
      return id;
    }

    /// <summary>
    /// Names of the formatter properties this model covers.
    /// </summary>
    protected override string[] ElementProperties
    {
      get
      {
        return new string[] {"DisplayUnit", "DecimalDigits", "FormatCode", "Places"};
      }
    }


    protected override void InitializeFieldDefinitions()
    {
      if (!Initialize) return;

      // We have our own local preview field for preview purposes.
      FieldDefinitions.Add(new PreviewFieldDefinition(this));

      IField field;
      // Entries are keyed by "NumericFormatter." plus the property name.
      System.Collections.IDictionary am = SupportedAttributeMap();

      field = (IField)am["NumericFormatter.DisplayUnit"];
      // The display-unit field is cast to a ChoiceFieldDefinition. Its choices come from
      // AvailableUnits, and PickOnly limits input to that list.
      ChoiceFieldDefinition choiceFieldDefinition = (ChoiceFieldDefinition)FieldDefinition.NewFieldDefinition(this, field);
      choiceFieldDefinition.ChoicesDelegate = AvailableUnits;
      choiceFieldDefinition.PickOnly = true;
      choiceFieldDefinition.ValueSet += HandleValueSet;
      FieldDefinitions.Add(choiceFieldDefinition);

      field = (IField)am["NumericFormatter.DecimalDigits"];
      FieldDefinition decimalDigitsFieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
      decimalDigitsFieldDefinition.ValueSet += HandleValueSet;
      FieldDefinitions.Add(decimalDigitsFieldDefinition);

      field = (IField)am["NumericFormatter.Places"];
      // Decided once, from the formatter at construction time. A later change of Position does not
      // rebuild the field list.
      if ((field != null) && NumericFormatter is StationFormatter)
      {
        FieldDefinition fd;

        fd = FieldDefinition.NewFieldDefinition(this, field);
        fd.ValueSet += HandleValueSet;
        FieldDefinitions.Add(fd);

        field = (IField)am["NumericFormatter.StationFormatCode"];
        FieldDefinition fd2 = FieldDefinition.NewFieldDefinition(this, field);
        fd2.ValueSet += HandleValueSet;
        FieldDefinitions.Add(fd2);
      }
      else // Use the NumericFormatter.FormatCode as the text field for all other numeric formatters
      {
        field = (IField)am["NumericFormatter.FormatCode"];
        FieldDefinition fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
        fieldDefinition.ValueSet += HandleValueSet;
        FieldDefinitions.Add(fieldDefinition);
      }
    }

    protected override UndoableDisconnectedElementModifyAction NewModifyAction(PropertyMap apmAfter)
    {
      // Kept in a field so CancelEdit can reach the same action; the manager serves as its event
      // channel.
      m_modifyAction = new NumericFormatterModifyAction(ElementAt(Position),
        BeforePropertyMap,
        apmAfter,
        NumericPresentationManager);
      return m_modifyAction;
    }

    protected void OnPreviewChanged()
    {
      // Reports only the current row as modified, which redraws its preview.
      System.Collections.IList aindices = new System.Collections.ArrayList(1);
      aindices.Add(Position);
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, aindices));
    }

    /// <summary>
    /// Determines whether this instance is performing initialization.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is performing initialization; otherwise, <c>false</c>.
    /// </returns>
    protected bool Initialize
    {
      get
      {
        return m_boolInitialize;
      }
      set
      {
        m_boolInitialize = value;
      }
    }

    private System.Collections.IList AvailableUnits(IFieldDefinition aifd, int aposition)
    {
      // Offers the units of the display unit's dimension, sorted using the current unit's enum
      // value.
      return NumericFormatter.DisplayUnit.Dimension.AvailableUnitsSortedEx(NumericFormatter.DisplayUnit.EnumValue);
    }

    private void HandleValueSet(object aobject, EventArgs aea)
    {
      OnPreviewChanged();
    }
  }

  /// <summary>
  /// Calculated field that shows PreviewValue through a conversion handler built from the current
  /// formatter's display unit. The handler is rebuilt on every PositionChanged so the preview
  /// follows the selected formatter.
  /// </summary>
  internal class PreviewFieldDefinition : CalculatedFieldDefinition
  {
    private NumericConversionHandler m_numericconversionhandler;

    public PreviewFieldDefinition(NumericFormatterEditorModel amodel)
      : base(amodel, amodel.NumericPresentationManager)
    {
      EditorModel.PositionChanged += HandlePositionChanged;
      InitializeConversionHandler();
    }

    public override string Name
    {
      get
      {
        return ("NumericFormatter.Preview");
      }
    }

    protected override string DefaultLabel
    {
      get
      {
        return TextManager.Current["value"];
      }
    }

    protected override Object GetValueAtBasic(int aposition)
    {
      // The same preview number is shown for every row; only the formatting varies.
      return ((NumericFormatterEditorModel) EditorModel).PreviewValue;
    }

    protected override NumericConversionHandler NumericConversionHandler
    {
      get
      {
        return m_numericconversionhandler;
      }
    }

    private void HandlePositionChanged(object aobject, PositionEventArgs apea)
    {
      InitializeConversionHandler();
    }

    private void InitializeConversionHandler()
    {
      NumericFormatter nf = ((NumericFormatterEditorModel) EditorModel).NumericFormatter;
      // With no current formatter the handler is null.
      m_numericconversionhandler = (nf == null) ? null : new NumericConversionHandler(nf.DisplayUnit, nf);
    }
  }
}
