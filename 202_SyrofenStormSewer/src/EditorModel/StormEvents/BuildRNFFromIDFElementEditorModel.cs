/*
 * Exposes a single wrapped element for editing as four fields: a minimum time and a duration, both
 * unitized doubles in seconds, an integer step count, and a reference picker. Each field is a
 * disconnected attribute definition bound by ObjectAttributeModel to the element property of the
 * same name. The reference picker takes its choices from GetReferenceList and carries the injected
 * command item as an extra edit command. Refresh raises an ItemsReset change so that bound views
 * reread every value.
 */
using System.Collections;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
  public class BuildRNFFromIDFElementEditorModel : SingleElementEditorModelBase
  {
    #region Fields
    private ICommandItem m_commandItem;
    #endregion Fields

    #region Constructor(s)
    /// <summary>
    /// The command item is stored before InitializeFieldDefinitions runs, because that method adds
    /// no fields while CommandItem is null.
    /// </summary>
    public BuildRNFFromIDFElementEditorModel(string asName, NumericPresentationManager anpm, object aoElement, ICommandItem commandItem)
      : base(asName, anpm, aoElement)
    {
      m_commandItem = commandItem;
      InitializeFieldDefinitions();
    }
    #endregion Constructor(s)

    #region Methods
    public void Refresh()
    {
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
    }

    protected override string[] ElementProperties
    {
      get { return new string[] { }; }
    }

    protected override void InitializeFieldDefinitions()
    {
      // With no command item the model ends up with an empty field list, including the reference
      // picker.
      if (CommandItem == null)
        return;

      IAttributeDefinition ad = null;
      IField field = null;

      // The unit is Seconds. The unitized definition below gets its presentation formatter from
      // NumericPresentationManager, looked up under the SimpleSeconds formatter name.
      ad = new DisconnectedAttributeDefinition("MinimumTd", typeof(double),
        StandardNumericFormatters.SimpleSeconds.ToString().ToLowerInvariant(),
        Unit.Seconds, ChoiceValidaterFactory.Current.None(), "BuildRNF_MinimuTdLabel", string.Empty, string.Empty, 0.0d);

      field = new ObjectAttributeModel(ad, Element, "MinimumTd");
      FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name,
        NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SimpleSeconds)]));

      ad = new DisconnectedAttributeDefinition("NumberSteps", typeof(int),
        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "BuildRNF_NumberStepsLabel", string.Empty, string.Empty, 240);

      field = new ObjectAttributeModel(ad, Element, "NumberSteps");
      FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));

      ad = new DisconnectedAttributeDefinition("Duration", typeof(double),
        StandardNumericFormatters.SimpleSeconds.ToString().ToLowerInvariant(),
        Unit.Seconds, ChoiceValidaterFactory.Current.None(), "BuildRNF_DurationLabel", string.Empty, string.Empty, 24.0);

      field = new ObjectAttributeModel(ad, Element, "Duration");
      FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name,
        NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SimpleSeconds)]));

      // Reference is typed IEngineeringReference. The last-added definition is cast back to
      // ChoiceFieldDefinition so that its entries show their Key and store their Value.
      ad = new DisconnectedAttributeDefinition("Reference", typeof(IEngineeringReference),
        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "BuildRNF_ReferenceLabel", string.Empty, string.Empty, null);
      field = new ObjectAttributeModel(ad, Element, "Reference");
      FieldDefinitions.Add(new ChoiceFieldDefinition(
          this,
          field,
          field.Name));
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetReferenceList;
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(CommandItem);
    }
    #endregion Methods

    #region Properties
    private ICommandItem CommandItem { get { return m_commandItem; } }
    #endregion Properties

    #region Misc Methods
    /// <summary>
    /// Returns an empty list while the element's Reference is null. Otherwise it returns exactly
    /// one entry, keyed by the reference's Label with the reference itself as the value, so the
    /// picker offers only the current reference.
    /// </summary>
    private IList GetReferenceList(IFieldDefinition fd, int id)
    {
      IList choices = new ArrayList();

      if (((BuildRNFFromIDFElement)Element).Reference != null)
      {
        IEngineeringReference eng = ((BuildRNFFromIDFElement)Element).Reference;
        choices.Add(new DictionaryEntryEx(eng.Label, eng, DictionaryEntryExStringType.DisplayString));
      }

      return choices;
    }
    #endregion Misc Methods
  }
}
