using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application
{
  public class ScadaApplication
  {
    /// <summary>
    /// This event is fired when the source file of a data source connection cannot be found,
    /// so that the application can supply a resolved path.
    /// </summary>
    public static event EventHandler<ResolvePathEventArgs> ResolveMissingConnectionSourceFile;

    internal static string NotifyResolveMissingConnectionSourceFile(object requestedBy, string missingFile)
    {
      // With no subscriber, this returns null and the caller treats the file as unresolved.
      if (ResolveMissingConnectionSourceFile == null)
      {
        return null;
      }

      var args = new ResolvePathEventArgs(missingFile);
      // Subscribers run synchronously and report back through args.ResolvedPath. When several
      // handlers are attached, the last one to set it wins.
      ResolveMissingConnectionSourceFile(requestedBy, args);

      return args.ResolvedPath;
    }
  }
}
