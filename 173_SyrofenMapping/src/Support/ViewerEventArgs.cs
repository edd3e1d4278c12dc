/*
 * Defines the argument objects that viewer interactions pass to their handlers. They cover
 * interaction-mode changes, single-pick results with or without an offset, multi-pick results and
 * mode changes, multi-select style changes and extended results, and terrain point validity. Each
 * class takes its values in the constructor and exposes them only through getters.
 * SelectionEndedEventArgs, its offset subclass and DTMPointSelectEventArgs derive from EventArgs;
 * the other classes do not.
 */
using System;


using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Support
{
    #region Interaction Events
    /// <summary>
    /// Carries the new InteractionMode to handlers of an interaction-mode change.
    /// </summary>
    public class InteractionModeChangedEventArgs
    {
        public InteractionModeChangedEventArgs(InteractionMode interactionMode)
        {
            m_interactionMode = interactionMode;
        }

        public InteractionMode InteractionMode
        {
            get
            {
                return m_interactionMode;
            }
        }

        #region Private member variable
        InteractionMode m_interactionMode;
        #endregion
    }

    /// <summary>
    /// Result of a single pick: the picked element id and whether the pick was cancelled. Id is
    /// stored as given, even when Cancelled is true.
    /// </summary>
    public class SelectionEndedEventArgs
        :
        EventArgs
    {
        public SelectionEndedEventArgs(int id, bool cancelled)
        {
            m_id = id;
            m_cancelled = cancelled;
        }

        public bool Cancelled
        {
            get
            {
                return m_cancelled;
            }
        }

        public int Id
        {
            get
            {
                return m_id;
            }
        }

        #region Private member variables
        int m_id;
        bool m_cancelled;
        #endregion
    }

    /// <summary>
    /// Adds the X and Y offset of the pick to the single-pick result. The base constructor stores
    /// the id and cancellation first.
    /// </summary>
    public class SinglePickWithOffsetSelectionEndedEventArgs
        :
        SelectionEndedEventArgs
    {
        public SinglePickWithOffsetSelectionEndedEventArgs(int id, double offsetX, double offsetY, bool cancelled)
            :
            base(id, cancelled)
        {
            m_offsetX = offsetX;
            m_offsetY = offsetY;
        }

        public double OffsetX
        {
            get
            {
                return m_offsetX;
            }
        }

        public double OffsetY
        {
            get
            {
                return m_offsetY;
            }
        }

        #region Private member variables
        private double m_offsetX;
        private double m_offsetY;
        #endregion
    }
    #endregion

    #region MultiplePick
    /// <summary>
    /// Result of a multiple pick. Ids holds the collection passed in; TestMultiplePick sends it
    /// empty with Cancelled set to true.
    /// </summary>
    public class MultiPickSelectionEndedEventArgs
    {
        public MultiPickSelectionEndedEventArgs(HmIDCollection ids, bool cancelled) 
        {
            m_ids = ids;
            m_cancelled = cancelled;
        }

        public bool Cancelled 
        { 
            get 
            { 
                return m_cancelled; 
            } 
        }

        public HmIDCollection Ids 
        { 
            get 
            { 
                return m_ids; 
            } 
        }

        #region Private member variables
        HmIDCollection m_ids;
        bool m_cancelled;
        #endregion
    }

    /// <summary>
    /// Carries the selection mode after a multi-pick mode change. TestMultiplePick raises it with
    /// its SelectionMode value.
    /// </summary>
    public class MultiPickSelectionModeChangedEventArgs
    {
        public MultiPickSelectionModeChangedEventArgs(MultiPickSelectionMode multiPickSelectionMode)
        {
            m_multiPickSelectionMode = multiPickSelectionMode;
        }

        public MultiPickSelectionMode MultiPickSelectionMode
        {
            get
            {
                return m_multiPickSelectionMode;
            }
        }

        #region Private member variable
        MultiPickSelectionMode m_multiPickSelectionMode;
        #endregion
    }

    /// <summary>
    /// Carries the new MultiSelectSelectionStyle after a style change.
    /// </summary>
    public class MultiSelectSelectionStyleChangedEventArgs
    {
        public MultiSelectSelectionStyleChangedEventArgs(MultiSelectSelectionStyle multiSelectSelectionStyle)
        {
            m_multiSelectSelectionStyle = multiSelectSelectionStyle;
        }

        public MultiSelectSelectionStyle MultiSelectSelectionStyle
        {
            get
            {
                return m_multiSelectSelectionStyle;
            }
        }

        #region Private member variable
        MultiSelectSelectionStyle m_multiSelectSelectionStyle;
        #endregion
    }

    /// <summary>
    /// Extended multi-select result that carries SelectionSetItemCollection items rather than plain
    /// ids, plus the cancelled flag.
    /// </summary>
    public class MultiSelectExSelectionEndedEventArgs
    {
        public MultiSelectExSelectionEndedEventArgs(SelectionSetItemCollection ids, bool cancelled)
        {
            m_ids = ids;
            m_cancelled = cancelled;
        }

        public bool Cancelled
        {
            get
            {
                return m_cancelled;
            }
        }

        public SelectionSetItemCollection Ids
        {
            get
            {
                return m_ids;
            }
        }

        #region Private member variables
        SelectionSetItemCollection m_ids;
        bool m_cancelled;
        #endregion
    }
    #endregion 

    #region Terrain Surface Events
    /// <summary>
    /// Tells the handler whether the point chosen on the terrain surface is valid.
    /// </summary>
    public class DTMPointSelectEventArgs : EventArgs
    {
        public DTMPointSelectEventArgs(bool isValidPoint)
        {
            m_isValidPoint = isValidPoint;
        }

        public bool IsValidPoint
        {
            get
            {
                return m_isValidPoint;
            }
        }

        #region Private member variable
        bool m_isValidPoint;
        #endregion
    }
    #endregion
}
