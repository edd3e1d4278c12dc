/*
 * Declares a delegate that maps an integer element type id to an image index, and a two-value mode
 * enum (StandAlone, InApp).
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.UserDataExtensions.Application
{
  public delegate int GetImageIndexDelegate(int aintElementTypeId);

  public enum UDXModeType
  {
    StandAlone,
    InApp,
  }
}
