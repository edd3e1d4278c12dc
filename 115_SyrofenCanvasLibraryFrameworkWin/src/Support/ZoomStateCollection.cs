/*
 * Keeps a back/forward history of zoom rectangles with a cursor index. Adding a state after
 * stepping back drops every state ahead of the cursor. Each change recomputes the CanZoomPrevious
 * and CanZoomNext flags, and each flag raises its event only when it flips. ZoomPrevious and
 * ZoomNext index the list directly, so callers must check the matching flag first.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support
{
  internal class ZoomStateCollection
  {
    private List<GeometryRectangle> m_zoomStateList = new List<GeometryRectangle>();
    /// <summary>
    /// -1 means empty; otherwise it points at the current state, in the range 0 to Count - 1.
    /// </summary>
    private int m_currentZoomStateIndex = -1;
    private bool m_canZoomPrevious;
    private bool m_canZoomNext;

    public event EventHandler CanZoomPreviousChanged;
    public event EventHandler CanZoomNextChanged;

    #region Constructors

    public ZoomStateCollection()
    {
    }

    #endregion Constructors

    #region Public

    public bool CanZoomPrevious
    {
      get { return m_canZoomPrevious; }
    }

    public bool CanZoomNext
    {
      get { return m_canZoomNext; }
    }

    public void AddZoomState( GeometryRectangle zoomState )
    {
      // The cursor is at the newest state, so the new state is simply appended.
      if ( CurrentZoomStateIndex == ( ZoomStateList.Count - 1 ) )
      {
        ZoomStateList.Add( zoomState );
        CurrentZoomStateIndex++;
      }
      else
      {
        // Truncates the forward history first. With [A, B, C] at index 0, adding D moves the index
        // to 1, RemoveRange(1, 2) drops B and C, and the list becomes [A, D].
        CurrentZoomStateIndex++;
        ZoomStateList.RemoveRange( CurrentZoomStateIndex, ZoomStateList.Count - CurrentZoomStateIndex );
        ZoomStateList.Add( zoomState );
      }

      SetCanZoomStates();
    }

    public GeometryRectangle ZoomPrevious()
    {
      // Pre-decrement returns the state before the current one. At index 0 this reads index -1 and
      // List throws.
      GeometryRectangle zoomRectangle = ZoomStateList[ --CurrentZoomStateIndex ];

      SetCanZoomStates();

      return zoomRectangle;
    }

    public GeometryRectangle ZoomNext()
    {
      GeometryRectangle zoomRectangle = ZoomStateList[ ++CurrentZoomStateIndex ];

      SetCanZoomStates();

      return zoomRectangle;
    }

    public void Clear()
    {
      CurrentZoomStateIndex = -1;
      ZoomStateList.Clear();

      SetCanZoomStates();
    }
    #endregion Public

    #region Private

    private List<GeometryRectangle> ZoomStateList
    {
      get { return m_zoomStateList; }
    }

    private int CurrentZoomStateIndex
    {
      get { return m_currentZoomStateIndex; }
      set { m_currentZoomStateIndex = value; }
    }

    private void SetCanZoomStates()
    {
      // Index 0 is the first state, so going back needs at least one entry before the cursor.
      bool canZoomPrevious = ( CurrentZoomStateIndex > 0 );
      bool canZoomNext = ( CurrentZoomStateIndex < ( ZoomStateList.Count - 1 ) );

      // Compared with the stored flags so the events fire only on a real change.
      if ( CanZoomPrevious != canZoomPrevious )
      {
        m_canZoomPrevious = canZoomPrevious;
        OnCanZoomPreviousChanged();
      }
      if ( CanZoomNext != canZoomNext )
      {
        m_canZoomNext = canZoomNext;
        OnCanZoomNextChanged();
      }
    }

    private void OnCanZoomPreviousChanged()
    {
      if ( CanZoomPreviousChanged != null )
      {
        CanZoomPreviousChanged( this, EventArgs.Empty );
      }
    }

    private void OnCanZoomNextChanged()
    {
      if ( CanZoomNextChanged != null )
      {
        CanZoomNextChanged( this, EventArgs.Empty );
      }
    }
    #endregion Private
  }
}
