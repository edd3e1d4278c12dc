/*
 * Lets a caller pick one element whose element type id, looked up in the domain data set, is in a
 * list of allowed type ids, with an optional callback as a further check. A successful
 * SelectElement stores the id, raises SelectionEnded and then sets SelectionCompleted.
 * CancelSelection raises SelectionEnded with id -1 and the cancelled flag, and also marks the pick
 * complete.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	public class SelectionSinglePickFromElementTypeList : ISinglePick
	{
    public SelectionSinglePickFromElementTypeList(IDomainDataSet domainDataSet, HmIDCollection validElementTypes)
      :this(domainDataSet, validElementTypes, null)
    {
    }


    public SelectionSinglePickFromElementTypeList(IDomainDataSet domainDataSet, HmIDCollection validElementTypes, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback)
    {
      m_validElementTypes = validElementTypes;
      m_domainDataSet = domainDataSet;
      m_elementValidationCallback = elementValidationCallback;
    }

    public event SelectionEndedEventHandler SelectionEnded;

    public bool SelectElement(int id)
    {
      // The type lookup runs before any check, so every id passed in goes to DomainElementTypeID.
      // With allowed types {3, 7}, an element of type 7 goes on to the callback, and one of type 4
      // returns false at once.
      int dataTypeId = m_domainDataSet.DomainElementTypeID(id);
      if (m_validElementTypes.Contains(dataTypeId))
      {
        // No additional validation is done unless needed
        if ((m_elementValidationCallback != null) && (!m_elementValidationCallback(id)))
        {
          return false;
        }

        // The id is stored before the event fires so handlers can read SelectedElementId, and
        // SelectionCompleted turns true only after they return.
        m_selectedElementId = id;
        OnSelectionEnded(id, false);
        SelectionCompleted = true;
        return true;
      }
      else
      {
        return false;
      }
    }

		/// <summary>
		/// SelectedElementId is left as it was, so an earlier successful pick stays readable while
		/// Cancelled is true.
		/// </summary>
		public void CancelSelection()
		{
			m_cancelled = true;
			OnSelectionEnded(-1, true);
			SelectionCompleted = true;
		}


    public bool Cancelled
    {
      get
      {
        return m_cancelled;
      }
    }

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

    public int SelectedElementId
    {
      get
      {
        return m_selectedElementId;
      }
    }

    private void OnSelectionEnded(int id, bool cancelled)
    {
      if (SelectionEnded != null)
      {
        SelectionEnded(this, new SelectionEndedEventArgs(id, cancelled));
      }
    }

    private HmIDCollection m_validElementTypes;
    private IDomainDataSet m_domainDataSet;
    private int m_selectedElementId;
    private bool m_selectionCompleted;
    private bool m_cancelled;
    private GenericGetOneObjectWithOneParameterEventHandler<int, bool> m_elementValidationCallback;
  }
}
