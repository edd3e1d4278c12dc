/*
 * Progress window for the converter. Whether it closes when finished depends only on the
 * constructor's autoClose flag, and when it stays open, Done keeps the progress bar shown.
 */
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SQLiteConverter.Core;

namespace Syrofen.SQLiteConverter
{
   public class ConverterProgressForm : ProgressIndicatorForm
   {
      public ConverterProgressForm(bool autoClose)
         : base(autoClose)
      {
      }

      public override void Done()
      {
         base.Done();
         if (!ShouldCloseForm)
            EnsureProgressBarVisible();
      }

      protected override bool ShouldCloseForm
      {
         get
         {
            return AutoClose;
         }
      }
   }
}
