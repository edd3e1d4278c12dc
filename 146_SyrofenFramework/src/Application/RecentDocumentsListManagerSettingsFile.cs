/*
 * Builds recent-document list managers from a menu item editor and an integer, and refreshes their
 * menu items when the base settings file activates one.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Application
{
  public class RecentDocumentsListManagerSettingsFile : SimpleSettingsFile
  {
    #region Constructors

    public RecentDocumentsListManagerSettingsFile(string astringLabel, string astringFullPath) :
      base(astringLabel, astringFullPath)
    { }

    #endregion

    #region Protected functions

    /// <summary>
    /// The cast throws InvalidCastException for any element that is not a
    /// RecentDocumentsListManager.
    /// </summary>
    protected override void ActivateStorageElement(IStorageElement aelement)
    {
      ((RecentDocumentsListManager)(aelement)).AdjustMenuItems();
    }

    protected override IStorageElement NewStorageElement(object[] aarrayArg)
    {
      // Index 0 must hold an IMenuItemEditor and index 1 a boxed Int32, or the casts throw.
      return new RecentDocumentsListManager((IMenuItemEditor)aarrayArg[0], (Int32)aarrayArg[1]);
    }

    #endregion
  }
}
