/*
 * Lets a caller pick one element whose id is in a fixed list of allowed ids, optionally narrowed
 * further by a validation callback. SelectElement checks the list, then the callback, then records
 * the id, raises SelectionEnded and marks the pick complete. CancelSelection raises the same event
 * with id -1 and the cancelled flag set. Tag carries caller data that the pick itself never reads.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public class SelectionSinglePickFromElementList : ISinglePick
  {
    public SelectionSinglePickFromElementList(HmIDCollection validElementIDs)
      :this(validElementIDs, null)
    {
    }


    public SelectionSinglePickFromElementList(HmIDCollection validElementIDs, object tag)
      :this(validElementIDs, tag, null)
    {
    }

    /// <summary>
    /// The callback may be null, and then membership in validElementIDs alone decides whether a
    /// pick is accepted.
    /// </summary>
    public SelectionSinglePickFromElementList(HmIDCollection validElementIDs, object tag, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback)
    {
      m_validElementIDs = validElementIDs;
      m_Tag = tag;
      m_elementValidationCallback = elementValidationCallback;
    }

    public event SelectionEndedEventHandler SelectionEnded;

    public bool SelectElement(int id)
    {
      // An id outside the list is rejected without raising any event and leaves the previous
      // SelectedElementId in place.
      if (m_validElementIDs.Contains(id))
      {
        // No additional validation is done unless needed
        if ((m_elementValidationCallback != null) && (!m_elementValidationCallback(id)))
        {
          return false;
        }

        // SelectedElementId is set before SelectionEnded fires so that handlers can read it, while
        // SelectionCompleted only turns true after the handlers return.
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
		/// Cancelling does not clear SelectedElementId, so after an earlier successful pick that id
		/// stays readable while Cancelled is true.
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

    public object Tag
    {
      get
      {
        return m_Tag;
      }
      set
      {
        m_Tag = value;
      }
    }

    private void OnSelectionEnded(int id, bool cancelled)
    {
      if (SelectionEnded != null)
      {
        SelectionEnded(this, new SelectionEndedEventArgs(id, cancelled));
      }
    }

    private HmIDCollection m_validElementIDs;
    private int m_selectedElementId;
    private bool m_selectionCompleted;
    private bool m_cancelled;
    private object m_Tag;
    private GenericGetOneObjectWithOneParameterEventHandler<int, bool> m_elementValidationCallback;

	}
}
