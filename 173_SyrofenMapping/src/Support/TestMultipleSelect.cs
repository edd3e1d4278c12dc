/*
 * Implements IMultipleSelect with fixed answers. Selection queries and edits return null, the
 * commands do nothing, and the mode, style and interaction properties report constant values and
 * ignore writes. The private On methods raise the interface's events, with arguments built from
 * those constant property values.
 */
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
   public class TestMultipleSelect : IMultipleSelect
   {
      /// <summary>
      /// Returns null whatever ids are passed; the selection does not change.
      /// </summary>
      public HmIDCollection AddElements(HmIDCollection ids)
      {
         return null;
      }

      public HmIDCollection RemoveElements(HmIDCollection ids)
      {
         return null;
      }

      #region IMultiplePickWithValidElementTypes Members

      public int[] ValidElementTypes
      {
         get { return null; }
      }

      /// <summary>
      /// Declared to meet the interface. Raised only through OnInteractionModeChanged.
      /// </summary>
      public event InteractionModeChangedEventHandler InteractionModeChanged;

      public event MultiPickSelectionEndedEventHandler SelectionEnded;

      public event MultiSelectSelectionStyleChangedEventHandler SelectionStyleChanged;

      public event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;

      #endregion

      #region IMultiplePick Members

      public HmIDCollection CurrentSelection()
      {
         return null;
      }

      public HmIDCollection AddElement(int id)
      {
         return null;
      }

      public HmIDCollection RemoveElement(int id)
      {
         return null;
      }

      public void ClearSelection()
      {
      }

      public void EndSelection()
      {
      }

      public void CancelSelection()
      {
      }

      /// <summary>
      /// Always reports Active; values written to it are discarded.
      /// </summary>
      public InteractionMode InteractionMode
      {
         get
         {
            return InteractionMode.Active;
         }
         set
         {
         }
      }

      /// <summary>
      /// The event is null when nothing is subscribed, so it is checked before it is raised.
      /// </summary>
      private void OnInteractionModeChanged()
      {
         if (InteractionModeChanged != null)
         {
            InteractionModeChanged(this, new InteractionModeChangedEventArgs(InteractionMode));
         }
      }

      private void OnSelectionEnded()
      {
         if (SelectionEnded != null)
         {
            // Reports an empty id collection together with true.
            SelectionEnded(this, new MultiPickSelectionEndedEventArgs(new HmIDCollection(), true));
         }
      }

      private void OnSelectionModeChanged()
      {
         if (SelectionModeChanged != null)
         {
            SelectionModeChanged(this, new MultiPickSelectionModeChangedEventArgs(SelectionMode));
         }
      }

      private void OnSelectionStyleChanged()
      {
         if (SelectionStyleChanged != null)
         {
            SelectionStyleChanged(this, new MultiSelectSelectionStyleChangedEventArgs(SelectionStyle));
         }
      }

      /// <summary>
      /// Always reports Add; values written to it are discarded.
      /// </summary>
      public MultiPickSelectionMode SelectionMode
      {
         get
         {
            return MultiPickSelectionMode.Add;
         }
         set
         {

         }
      }

      #endregion

      #region IMultiSelect Members

      public MultiSelectSelectionStyle SelectionStyle
      {
         get
         {
            return MultiSelectSelectionStyle.Default;
         }
         set
         {
         }
      }

      /// <summary>
      /// Each Supports property returns false, so callers that check them do not offer style,
      /// invert or clear actions.
      /// </summary>
      public bool SupportsSelectionStyle
      {
         get { return false; }
      }

      public bool SupportsInvertSelection
      {
         get { return false; }
      }

      public bool SupportsClearSelection
      {
         get { return false; }
      }

      #endregion
   }
}
