/*
 * Lets the user pick one storm, identified by Guid, from a list built on demand. The selection is
 * stored in SelectedIDFStorm on this model rather than on the wrapped element. GetStorms reads
 * label and identifier rows when the element is a collection field list manager. Otherwise it asks
 * StormEventLibrary for RainFile storm events from the element treated as a domain data set.
 * Validate reports an error until a non-empty Guid has been chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Library.StormEvents;
using SyrofenDomain = Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
  /// <summary>
  /// Presents a selector of IDF Storms associated with the 
  ///   current Storm Event Group.
  /// </summary>
  public class IDFStormSelectorEditorModel : SingleElementEditorModelBase
  {
    #region Constructor(s)
    public IDFStormSelectorEditorModel(object element)
      : base("IDFStormSelectorEditorModel",
        element)
    {
      // Guid.Empty stands for "nothing selected", which is the value Validate tests for.
      SelectedIDFStorm = Guid.Empty;
    }
    #endregion Constructor(s)

    #region Methods
    /// <summary>
    /// Returns an error message when no IDF storm has been selected.
    /// </summary>
    public override string Validate()
    {
      if (SelectedIDFStorm == Guid.Empty)
      {
        // The message is looked up by the text key ChicagoStormImportNoSelection. A null return
        // means the selection is valid.
        return TextManager.Current["ChicagoStormImportNoSelection"];
      }

      return null;
    }

    protected override void InitializeFieldDefinitions()
    {
      IAttributeDefinition ad =
        new DisconnectedAttributeDefinition("SelectedIDFStorm", typeof(Guid), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "SelectedIDFStormLabel", string.Empty, string.Empty, string.Empty);

      // The attribute is bound to this model, not to Element, so picking a storm writes
      // SelectedIDFStorm here.
      IField text = new ObjectAttributeModel(ad, this, "SelectedIDFStorm");
      FieldDefinitions.Add(new ChoiceFieldDefinition(this, text, text.Name));
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
      ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetStorms;
    }
    #endregion Methods

    #region Properties
    /// <summary>
    /// No element properties are listed, because the only field reads from this model.
    /// </summary>
    protected override string[] ElementProperties { get { return null;} }

    public Guid SelectedIDFStorm { get; set; }

    private SyrofenDomain.ICollectionFieldListManager CollectionFieldListManager
    {
      get { return Element as SyrofenDomain.ICollectionFieldListManager; }
    }

    private SyrofenDomain.IDomainDataSet DomainDataSet
    {
      get { return Element as SyrofenDomain.IDomainDataSet; }
    }
    #endregion Properties

    #region Misc Methods
    /// <summary>
    /// Both branches produce entries whose display is the storm label and whose value is a Guid.
    /// The Guid constructor throws FormatException if a stored identifier is not Guid text.
    /// </summary>
    private IList GetStorms(IFieldDefinition fd, int id)
    {
      List<DictionaryEntryEx> choices = new List<DictionaryEntryEx>();

      if (CollectionFieldListManager != null)
      {
        IField label = CollectionFieldListManager.Field("StormEventsCollection_Label");
        IField eventId = CollectionFieldListManager.Field("StormEventsCollection_StormIdentifier");
        // Rows are read by index from 0 to Count - 1, pairing the label and identifier columns of
        // the same row.
        for (int i = 0; i < CollectionFieldListManager.Count; i++)
          choices.Add(new DictionaryEntryEx((string)label.GetValue(i), new Guid((string)eventId.GetValue(i)), DictionaryEntryExStringType.DisplayString));
      }
      else
      {
        // Only events from RainFile storm event groups are requested. Each value is converted to a
        // string and parsed back into a Guid.
        IList l = StormEventLibrary.AvailableStormEvents(DomainDataSet, new StormEventGroupTypeEnum[] { StormEventGroupTypeEnum.RainFile });
        foreach (DictionaryEntryEx d in l)
        {
          choices.Add(new DictionaryEntryEx(d.Key, new Guid(d.Value.ToString()), DictionaryEntryExStringType.DisplayString));
        }
      }

      return choices;
    }
    #endregion Misc Methods
  }
}
