using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Mapping.Support
{
  /// <summary>
  /// Provides IDomainElement selection abilities for a single IDomainElement
  /// </summary>
  /// <remarks>
  /// If this SinglePick is created with an editor model, it will automatically provide all necessary editor
  /// model interaction.  However, if this is created using a direct field definition instead (such as for interacting
  /// with surface editors and model work sets), the caller is responsible for handling all selection events
  /// in order to provide editor model interaction.
  /// </remarks>
  public class SelectionSinglePick : ISinglePick
  {
    #region Variables

    private bool m_cancelled;
    private IDomainDataSet m_domainDataSet;
    private int[] m_validTypeIds;
    private bool m_selectionCompleted;
    private int m_selectedElementId;
    private IDomainElementEditorModel m_editorModel;
    private IElementEditorModel m_disconnectedEditorModel;
    private GenericGetOneObjectWithOneParameterEventHandler<int, bool> m_elementValidationCallback;

    #endregion

    #region Events

    public event SelectionEndedEventHandler SelectionEnded;
    /// <summary>
    /// Notifies EventHandlers when a selection has been set and the end set within the DomainElementEditorModel.
    /// </summary>
    /// <param name="eventArgs">EventArgs</param>
    protected void OnAfterSelectionValueSet(EventArgs eventArgs)
    {
        if (AfterSelectionValueSet != null) AfterSelectionValueSet(this, eventArgs);
    }

    public event EventHandler AfterSelectionValueSet;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new SelectionSinglePick instance with an underlying IElementEditorModel instance.
    /// </summary>
    /// <param name="adomainDataSet">The domain data set from which the selection is being made</param>
    /// <param name="aeditorModel">The editor model calling for the pick</param>
    /// <param name="afieldName">Name of the field in the editor model that is receiving the picked element
    /// id.</param>
    /// <param name="avalidTypes">One or more valid element types for the pick.  Usually will only be one
    /// allowable element type.  If more than one is included, the valid element type ids must share
    /// a common generic id.</param>
    /// <remarks>The field definition named in <i>afieldName</i> must be a PositioningFieldDefinition that
    /// contains an IntegerFieldType.IdFieldType.</remarks>
    public SelectionSinglePick(IDomainDataSet adomainDataSet, IDomainElementEditorModel aeditorModel,
      string afieldName, params int[] avalidTypeIds) :
      this(adomainDataSet, aeditorModel, afieldName, aeditorModel.ElementId, avalidTypeIds)
    {
    }

    /// <summary>
    /// Creates a new SelectionSinglePick instance with an underlying IElementEditorModel instance.  This 
    /// constructor is intended for callers that wish to interact with an editor model that was not originally
    /// populated through a tree editor (for which the GenericGetOneObjectFromDomainDataSet interface constructor
    /// is provided).
    /// </summary>
    /// <param name="adomainDataSet">The domain data set from which the selection is being made</param>
    /// <param name="aeditorModel">The editor model calling for the pick</param>
    /// <param name="afieldName">Name of the field in the editor model that is receiving the picked element
    /// id.</param>
    /// <param name="avalidTypes">One or more valid element types for the pick.  Usually will only be one
    /// allowable element type.  If more than one is included, the valid element type ids must share
    /// a common generic id.</param>
    /// <param name="elementId">The id of the element associated with the editor model.</param>
    /// <remarks>The field definition named in <i>afieldName</i> must be a PositioningFieldDefinition that
    /// contains an IntegerFieldType.IdFieldType.</remarks>
    public SelectionSinglePick(IDomainDataSet adomainDataSet, IElementEditorModel aeditorModel,
      string afieldName, int elementId, params int[] avalidTypeIds) :
      this(adomainDataSet, aeditorModel, afieldName, elementId, null, avalidTypeIds)
    {
    }

    /// <summary>
    /// Creates a new SelectionSinglePick instance with an underlying IElementEditorModel instance.  This 
    /// constructor is intended for callers that wish to interact with an editor model that was not originally
    /// populated through a tree editor (for which the GenericGetOneObjectFromDomainDataSet interface constructor
    /// is provided).
    /// </summary>
    /// <param name="adomainDataSet">The domain data set from which the selection is being made</param>
    /// <param name="aeditorModel">The editor model calling for the pick</param>
    /// <param name="afieldName">Name of the field in the editor model that is receiving the picked element
    /// id.</param>
    /// <param name="avalidTypes">One or more valid element types for the pick.  Usually will only be one
    /// allowable element type.  If more than one is included, the valid element type ids must share
    /// a common generic id.</param>
    /// <param name="elementId">The id of the element associated with the editor model.</param>
    /// <param name="elementValidationCallback">A callback method that can be used to perform additional validation
    /// of a selected element.  Takes an element ID as an argument and returns true if the element is valid and
    /// false if it is not.</param>
    /// <remarks>The field definition named in <i>afieldName</i> must be a PositioningFieldDefinition that
    /// contains an IntegerFieldType.IdFieldType.</remarks>
    public SelectionSinglePick(IDomainDataSet adomainDataSet, IElementEditorModel aeditorModel,
      string afieldName, int elementId, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback,
      params int[] avalidTypeIds)
    {
      // At least one type id is required; IsValidSelection matches only against this array, so an
      // empty list could never accept a pick.
      if (avalidTypeIds == null || avalidTypeIds.Length < 1)
      {
        throw new ArgumentException(TextManager.Current["hms.error.ArgumentExceptionAValidTypeIdsMustHaveALengthOfAtLeastOne"]);
      }

      try
      {
        // Assignment order matters: CacheDomainElementTypeIds reads DomainDataSet, so the data set
        // must be stored before the cache is built.
        DomainDataSet = adomainDataSet;
        ValidTypeIds = avalidTypeIds;
        DisconnectedEditorModel = aeditorModel;
        m_elementValidationCallback = elementValidationCallback;
        // The id of the element that owns the editor model; IsValidSelection rejects this id so an
        // element can never be picked for itself.
        m_elementid = elementId;
        FieldName = afieldName;
        // Builds TypeIds from every element type declared by the data set type; this runs once per
        // construction.
        CacheDomainElementTypeIds();
        VerifyTypeIds();
      }
      catch
      {
        throw;
      }
    }

    #endregion

    #region SinglePick Members

    /// <summary>
    /// Selects an element
    /// </summary>
    /// <param name="id">The id of the selected element</param>
    /// <returns>True if the element can be selected</returns>
    public bool SelectElement(int id)
    {
      // Verify that we have a valid selection... is it really the correct element type?
      if (IsValidSelection(id))
      {
        // No additional validation is done unless needed
        if ((m_elementValidationCallback != null) && (!m_elementValidationCallback(id)))
        {
          return false;
        }
          
        // The id is stored before SelectionEnded is raised, so handlers that read
        // SelectedElementId see the new pick.
        m_selectedElementId = id;
        OnSelectionEnded(id, false);
        SelectionCompleted = true;


        // Exactly one model path runs. When both or neither model is set, no field is written, but
        // AfterSelectionValueSet is still raised.
        if ((EditorModel != null) && (DisconnectedEditorModel == null))
        {
          IElementEditorModel editmodel = EditorModel;
          IDomainFieldDefinition setField = (IDomainFieldDefinition)(editmodel.FieldDefinitionNamed(FieldName));
          // The value is written through the domain field keyed by the owning element id, not by a
          // row position.
          setField.SetValue(m_elementid , SelectedElementId);
          EditorModel.EndEdit();
          EditorModel.BeginEdit();
        }
        else if ((EditorModel == null) && (DisconnectedEditorModel != null))
        {
          IPositioningFieldDefinition setField = 
            (IPositioningFieldDefinition)DisconnectedEditorModel.FieldDefinitionNamed(FieldName);
          // The disconnected model is written at its current Position, so the row shown in that
          // model receives the picked id.
          setField.SetValueAt(DisconnectedEditorModel.Position, SelectedElementId);
          DisconnectedEditorModel.EndEdit();
          DisconnectedEditorModel.BeginEdit();
        }
        // Raised after the field write and the EndEdit/BeginEdit pair, so listeners see the
        // committed value and a model already reopened for editing.
        OnAfterSelectionValueSet(id, false);
        return true;
      }
      else
      {
        // A rejected type or self-pick clears any earlier pick to 0. A rejection by the callback
        // returns earlier and keeps the previous id.
        m_selectedElementId = 0;
        return false;
      }
    }

    public bool Cancelled
    {
      get
      {
        return m_cancelled;
      }
    }

    public void CancelSelection()
    {
      m_cancelled = true;
      // Reports -1 as the id so handlers can tell a cancel from a real pick.
      OnSelectionEnded(-1, true);
      SelectionCompleted = true;
    }

    public void SetElementValidationCallback(GenericGetOneObjectWithOneParameterEventHandler<int, bool> callback)
    {
      m_elementValidationCallback = callback;
    }

    /// <summary>
    /// Virtual so derived picks can change the rule. By default the owning element is refused, and
    /// so is any id that does not resolve to an allowed type.
    /// </summary>
    protected virtual bool IsValidSelection(int aid)
    {
      if (aid != m_elementid)
      {
        // Unknown or failing ids resolve to -1, so they match only when -1 is itself listed as a
        // valid type.
        int id = GetDomainElementTypeId(aid);
        for (int i = 0; i <= ValidTypeIds.GetUpperBound(0); ++i)
        {
          if (ValidTypeIds[i] == id)
          {
            return true;
          }
        }
      }
      return false;
    }

    #endregion

    #region Event Routers

    private void OnSelectionEnded(int id, bool cancelled)
    {
      if (SelectionEnded != null)
      {
        SelectionEnded(this, new SelectionEndedEventArgs(id, cancelled));
      }
    }

    private void OnAfterSelectionValueSet(int id, bool cancelled)
    {
      OnAfterSelectionValueSet(new SelectionEndedEventArgs(id, cancelled));
    }

    #endregion

    #region Private Methods

    private void CacheDomainElementTypeIds()
    {
      IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
      DomainElementTypeCollection domainElementTypes = dataSetType.DomainElementTypes();
      foreach (IDomainElementType domainElementType in domainElementTypes)
      {
        TypeIds.Add(domainElementType.Id);
      }
    }

    private void VerifyTypeIds()
    {
      for (int i = 0; i <= ValidTypeIds.GetUpperBound(0); ++i)
      {
      }
    }

    /// <summary>
    /// Returns the element's type id, or -1 when the element does not exist or either lookup
    /// throws; it never lets a data set exception escape.
    /// </summary>
    private int GetDomainElementTypeId(int adomainElementId)
    {
      bool exists = false;
      int result = -1;
      try
      {
        // Existence is checked first so the type lookup is never asked about an absent id.
        exists = DomainDataSet.Exists(adomainElementId);
      }
      catch
      {
        exists = false;
      }
      if (exists)
      {
        try
        {
          result = DomainDataSet.DomainElementTypeID(adomainElementId);
        }
        catch
        {
          result = -1;
        }
      }
      return result;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Returns true if a selection has been made.
    /// </summary>
    public bool SelectionCompleted
    {
      get
      {
        return m_selectionCompleted;
      }
      set
      {
        m_selectionCompleted = value;
      }
    }

    /// <summary>
    /// Readonly property.  Returns the id of the selected element.
    /// </summary>
    public int SelectedElementId
    {
      get
      {
        return m_selectedElementId;
      }
      protected set
      {
        m_selectedElementId = value;
      }
    }

    /// <summary>
    /// Gets the IElementEditorModel to received the element selection.  This may also be the IDomainElementEditorModel
    /// instance to receive the selected element.
    /// </summary>
    public IDomainElementEditorModel EditorModel
    {
      get
      {
        return m_editorModel;
      }
      private set
      {
        m_editorModel = value;
      }
    }

    /// <summary>
    /// Gets the IElementEditorModel to receive the element selection.  This is intended for users who are
    /// working with an IElementEditorModel that was not signed onto through a tree editor and require
    /// access to the field value stored within that underlying editor model.
    /// </summary>
    public IElementEditorModel DisconnectedEditorModel
    {
      get
      {
        return m_disconnectedEditorModel;
      }
      private set
      {
        m_disconnectedEditorModel = value;
      }
    }

    /// <summary>
    /// Gets the element validation callback method.
    /// </summary>
    protected GenericGetOneObjectWithOneParameterEventHandler<int, bool> ElementValidationCallback
    {
      get
      {
        return m_elementValidationCallback;
      }
    }

    #endregion

    #region Protected Properties

    protected string FieldName
    {
      get
      {
        return m_fieldName;
      }
      set
      {
        m_fieldName = value;
      }
    }

    protected int ElementId
    {
      get
      {
        return m_elementid;
      }
    }

    /// <summary>
    /// Lets derived classes raise SelectionEnded with a sender and arguments of their own choosing.
    /// </summary>
    protected void OnSelectionEnded(object sender, SelectionEndedEventArgs args)
    {
      if (SelectionEnded != null)
      {
        SelectionEnded(sender, args);
      }
    }

    protected IDomainDataSet DomainDataSet
    {
      get
      {
        return m_domainDataSet;
      }
      set
      {
        m_domainDataSet = value;
      }
    }

    public int[] ValidTypeIds
    {
      get
      {
        return m_validTypeIds;
      }
      protected set
      {
        m_validTypeIds = value;
      }
    }

    #endregion

    #region Private Properties

    private IList TypeIds
    {
      get
      {
        return m_typeIds;
      }
    }

    #endregion

    private IList m_typeIds = new ArrayList();
    private string m_fieldName = string.Empty;
    /// <summary>
    /// -1 until a constructor sets it, so an element id of -1 is never selectable.
    /// </summary>
    private int m_elementid = -1;
  }
}
