/*
 * A factory delegate that supplies a progress indicator when called.
 */
using Syrofen.Support.User;

namespace Syrofen.DesignStandards
{
  public delegate IProgressIndicator ProgressIndicatorDelegate();
}
