using System.Windows.Forms;

using Syrofen.Drawing.Tools;
using Syrofen.Drawing.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Tools
{
   /// <summary>
   /// TextTool is a TextToolBase that prompts for label text with a text editor form.
   /// </summary>
   public class TextTool : TextToolBase
   {
      #region Constructors


      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      public TextTool ( string name ) : base( name )
      {
      }
      #endregion Constructors

      #region Methods

      #region TextToolBase overrides
      /// <summary>
      /// Returns the starting text unchanged unless the editor is closed with OK.
      /// </summary>
      protected override string PromptForText( IDrawingControl drawingControl, string startingText )
      {
         string returnStr = startingText;

         Framework.Windows.Forms.Forms.TextEditorForm tef = new Framework.Windows.Forms.Forms.TextEditorForm( startingText );

         // The drawing control is cast to GLDrawingControl to act as owner, so any other
         // IDrawingControl here throws InvalidCastException.
         if ( tef.ShowDialog( ( GLDrawingControl )drawingControl ) == DialogResult.OK)
            returnStr = tef.Text;

         tef.Dispose();

         return returnStr;
      }
      #endregion TextToolBase overrides
      #endregion Methods
   }
}
