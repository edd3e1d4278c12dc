/*
 * Tracks a set of selected element ids and accepts only ids whose element type, read from the
 * domain data set, is in an allowed list. Two stores are kept in step: the CurrentSelection
 * collection, and a dictionary from element id to type id used for membership tests. Every add,
 * remove and clear updates both. The add and remove methods return only the ids they actually
 * changed. Whichever of EndSelection or CancelSelection runs first raises SelectionEnded, and
 * later calls to either do nothing.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
  public class StandardMultipleSelect : IMultipleSelect, IMultiplePickWithValidElementTypes, IMultiplePick
  {

    #region Events

    public event InteractionModeChangedEventHandler InteractionModeChanged;
    protected void OnInteractionModeChanged(InteractionModeChangedEventArgs e)
    {
      if (InteractionModeChanged != null)
      {
        InteractionModeChanged(this, e);
      }
    }

    public event MultiSelectSelectionStyleChangedEventHandler SelectionStyleChanged;
    private void OnSelectionStyleChanged()
    {
      if (SelectionStyleChanged != null)
      {
        SelectionStyleChanged(this,
          new MultiSelectSelectionStyleChangedEventArgs(SelectionStyle));
      }
    }

    public event MultiPickSelectionEndedEventHandler SelectionEnded;
    private void OnSelectionEnded(MultiPickSelectionEndedEventArgs e)
    {
      if (SelectionEnded != null)
      {
        SelectionEnded(this, e);
      }
    }

    public event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;
    private void OnSelectionModeChanged(MultiPickSelectionModeChangedEventArgs e)
    {
      if (SelectionModeChanged != null)
      {
        SelectionModeChanged(this, e);
      }
    }
    #endregion Events

    #region MultiSelect Members

    #region Constructors
    public StandardMultipleSelect(IDomainDataSet domainDataSet, HmIDCollection acurrentSelection,
      HmIDCollection validElementTypeIds)
    {
      m_domainDataSet = domainDataSet;
      m_selectionCurrent = acurrentSelection;
      // When acurrentSelection is given, the current and original fields refer to that same
      // collection; when it is null, each field gets its own new empty collection.
      m_collectionOriginalIds = acurrentSelection;
      m_intValidElementTypeIds = validElementTypeIds;

      if (m_selectionCurrent == null)
      {
        m_selectionCurrent = new HmIDCollection();
        m_collectionOriginalIds = new HmIDCollection();
      }

      m_dictionarySelectedIds = new HmIDToObjectHashtable(m_selectionCurrent.Count);

      for (int i = 0; i < m_selectionCurrent.Count; ++i)
      {
        // Initial ids are not checked against validElementTypeIds; each is recorded with whatever
        // type the data set reports for it.
        int dataType = DomainDataSet.DomainElementTypeID(m_selectionCurrent[i]);

        // Duplicate ids in the incoming collection stay in the collection but enter the dictionary
        // only once.
        if (!SelectedElementIds.Contains(m_selectionCurrent[i]))
        {
          SelectedElementIds.Add(m_selectionCurrent[i], dataType);
        }
      }
    }
    #endregion

    #region Public Methods
    public HmIDCollection CurrentSelection()
    {
      return m_selectionCurrent;
    }

    /// <summary>
    /// Returns a collection holding the id if it was accepted, or an empty one if it was already
    /// selected or of a type not allowed. Appending an empty result to the current selection
    /// changes nothing.
    /// </summary>
    public virtual HmIDCollection AddElement(int id)
    {
      HmIDCollection newSelection = new HmIDCollection(1);

      if (IsValidNewSelection(id))
      {
        newSelection.Add(id);
        SelectedElementIds.Add(id, DomainDataSet.DomainElementTypeID(id));
      }

      CurrentSelection().AddRange(newSelection);
      return newSelection;
    }

    /// <summary>
    /// Ids are tested one at a time against the dictionary as it grows, so a duplicate within ids
    /// is accepted only once. For ids {4, 4}, with 4 valid and not yet selected, the first passes
    /// and the second fails the Contains test, giving {4}.
    /// </summary>
    public virtual HmIDCollection AddElements(HmIDCollection ids)
    {
      HmIDCollection newSelection = new HmIDCollection(ids.Count);
      for (int i = 0; i < ids.Count; ++i)
      {
        if (IsValidNewSelection(ids[i]))
        {
          newSelection.Add(ids[i]);
          SelectedElementIds.Add(ids[i], DomainDataSet.DomainElementTypeID(ids[i]));
        }
      }

      CurrentSelection().AddRange(newSelection);
      return newSelection;
    }

    /// <summary>
    /// Only ids present in the dictionary are removed; unknown ids are ignored and left out of the
    /// returned collection.
    /// </summary>
    public virtual HmIDCollection RemoveElement(int id)
    {
      HmIDCollection newSelection = new HmIDCollection(1);

      if (SelectedElementIds.Contains(id))
      {
        newSelection.Add(id);
        CurrentSelection().Remove(id);
        SelectedElementIds.Remove(id);
      }

      return newSelection;
    }

    public virtual HmIDCollection RemoveElements(HmIDCollection ids)
    {
      HmIDCollection newSelection = new HmIDCollection(ids.Count);
      for (int i = 0; i < ids.Count; ++i)
      {
        if (SelectedElementIds.Contains(ids[i]))
        {
          newSelection.Add(ids[i]);
          // The collection and the dictionary are changed together, so IsValidNewSelection stays
          // consistent with what CurrentSelection returns.
          CurrentSelection().Remove(ids[i]);
          SelectedElementIds.Remove(ids[i]);
        }
      }

      return newSelection;
    }

    /// <summary>
    /// Clears both stores so that later adds are judged against an empty selection;
    /// IsSelectionEnded and the original selection are left untouched.
    /// </summary>
    public virtual void ClearSelection()
    {
      CurrentSelection().Clear();
      SelectedElementIds.Clear();
    }

    public virtual void EndSelection()
    {
      // Once EndSelection or CancelSelection has run, this flag makes later calls to either return
      // without raising SelectionEnded again. Nothing in this class resets it.
      if (IsSelectionEnded)
      {
        return;
      }

      IsSelectionEnded = true;
      OnSelectionEnded(new MultiPickSelectionEndedEventArgs(CurrentSelection(), false));
    }

    public virtual void CancelSelection()
    {
      if (IsSelectionEnded)
      {
        return;
      }

      IsSelectionEnded = true;
      // The current selection is replaced by the collection held as the original before the event
      // is built, so the event carries that collection with cancelled set to true.
      m_selectionCurrent = m_collectionOriginalIds;
      OnSelectionEnded(new MultiPickSelectionEndedEventArgs(CurrentSelection(), true));
    }


    public InteractionMode InteractionMode
    {
      get
      {
        return m_interactiveMode;
      }
      set
      {
        // Assigning the current value again raises no InteractionModeChanged event; the style and
        // mode setters below follow the same rule.
        if (m_interactiveMode != value)
        {
          m_interactiveMode = value;
          OnInteractionModeChanged(new InteractionModeChangedEventArgs(value));
        }
      }
    }

    public MultiSelectSelectionStyle SelectionStyle
    {
      get
      {
        return m_multiSelectSelectionStyle;
      }
      set
      {
        if (m_multiSelectSelectionStyle != value)
        {
          m_multiSelectSelectionStyle = value;
          OnSelectionStyleChanged();
        }
      }
    }


    #endregion

    #endregion

    #region IMultiPickWithValidTypes Members

    public int[] ValidElementTypes
    {
      get
      {
        return m_intValidElementTypeIds.ToArray();
      }
    }

    public bool SupportsSelectionStyle
    {
      get
      {
        return m_boolSupportsSelectionStyle;
      }
      set
      {
        m_boolSupportsSelectionStyle = value;
      }
    }

    public bool SupportsInvertSelection
    {
      get
      {
        return m_boolSupportsInvertSelection;
      }
      set
      {
        m_boolSupportsInvertSelection = value;
      }
    }

    public bool SupportsClearSelection
    {
      get
      {
        return m_boolSupportsClearSelection;
      }
      set
      {
        m_boolSupportsClearSelection = value;
      }
    }
    #endregion

    #region IMultiPick Members

    public MultiPickSelectionMode SelectionMode
    {
      get
      {
        return m_selectionMode;
      }
      set
      {
        if (m_selectionMode != value)
        {
          m_selectionMode = value;
          OnSelectionModeChanged(new MultiPickSelectionModeChangedEventArgs(value));
        }
      }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Maps each selected element id to its type id. The values are recorded on add, but this class
    /// only ever uses the keys.
    /// </summary>
    protected IHmIDToObjectDictionary SelectedElementIds
    {
      get
      {
        return m_dictionarySelectedIds;
      }
    }

    protected HmIDCollection ValidElementTypeIds
    {
      get
      {
        return m_intValidElementTypeIds;
      }
    }

    protected IDomainDataSet DomainDataSet
    {
      get
      {
        return m_domainDataSet;
      }
    }

    protected bool IsSelectionEnded
    {
      get
      {
        return m_boolSelectionEnded;
      }
      set
      {
        m_boolSelectionEnded = value;
      }
    }

    protected HmIDCollection OriginalSelection
    {
      get
      {
        return m_collectionOriginalIds;
      }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// An already selected id is rejected before the data set is asked for its type. With allowed
    /// types {2}, an unselected element of type 2 is valid and one of type 5 is not.
    /// </summary>
    private bool IsValidNewSelection(int id)
    {
      if (!SelectedElementIds.Contains(id))
      {
        int domainElementTypeId;
        domainElementTypeId = DomainDataSet.DomainElementTypeID(id);
        bool isValid = ValidElementTypeIds.Contains(domainElementTypeId);
        return isValid;
      }
      return false;

    }

    #endregion

    #region Private Fields

    private InteractionMode m_interactiveMode;
    private MultiSelectSelectionStyle m_multiSelectSelectionStyle;
    private MultiPickSelectionMode m_selectionMode;
    private HmIDCollection m_selectionCurrent;

    private HmIDCollection m_intValidElementTypeIds;
    private IDomainDataSet m_domainDataSet;
    private HmIDCollection m_collectionOriginalIds;
    /// <summary>
    /// Support for selection style and for clear selection defaults to on, and support for invert
    /// selection defaults to off.
    /// </summary>
    private bool m_boolSupportsSelectionStyle = true;
    private bool m_boolSupportsInvertSelection;
    private bool m_boolSupportsClearSelection = true;
    private bool m_boolSelectionEnded;

    private IHmIDToObjectDictionary m_dictionarySelectedIds;

    #endregion
  }
}
