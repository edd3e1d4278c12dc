/*
 * Reports whether lazy initialization has finished, exposes the contour control model, and reloads
 * the layout controller while reporting through a progress indicator.
 */
using Mapping = Syrofen.Mapping.Application;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;

namespace Syrofen.Drawing.Control.Support
{
   public interface IParentFormHelper
   {
      bool IsLazyInitializationDone { get; }
      Syrofen.Mapping.Application.ContourUserControlModel ContourUserControlModel { get; }
      void ReloadLayoutController(IProgressIndicator progressIndicator);
   }
}
