/*
 * Extends the UI adapter with access to presentation settings, a typed lookup of a parent form
 * helper, and creation of Graphics objects.
 */
using System.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Support
{
   public interface IGraphicalUIAdapter : IUIAdapter
   {
      IPresentationSettingsHelper PresentationSettingsHelper { get; }
      /// <summary>
      /// The class constraint lets an implementation return null when it has no helper of the
      /// requested type.
      /// </summary>
      TParentFormHelperType QueryParentFormHelper<TParentFormHelperType>()
         where TParentFormHelperType : class, IParentFormHelper;

      Graphics NewGraphics();
   }
}
