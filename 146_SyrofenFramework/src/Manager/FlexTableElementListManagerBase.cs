using System.Xml.Serialization;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  /// <summary>
  /// 
  /// FlexTableElementListManagerBase
  /// 
  /// Virtual class that allows for setting whether a table 
  /// element manager is a predefined manager that cannot be changed, and defines
  /// a delete operation.
  /// </summary>
  public abstract class FlexTableElementListManagerBase : ElementListManagerBase
    {
    /// <summary>
    /// Subclasses decide editability and whether the table is predefined, and they supply deletion
    /// by element rather than by id.
    /// </summary>
    public FlexTableElementListManagerBase(int capacity) : base(capacity)
      {
      }

    /// <summary>
    /// IsEditable defines the switch whether a particular element would be displayed
    /// grayed out since its an element that is predefined and not revisable. Therefore
    /// it cannot be edited for a property listing.
    /// </summary>
    public abstract bool IsEditable { get; }

    /// <summary>
    /// IsPredefined defines whether the table that allows for row id's to be used
    /// that can be used for columns further down the table.
    /// </summary>
    public abstract bool IsPredefined { get; }

    #region Public functions

    /// <summary>
    /// Deletes the element with the specified unique Id.
    /// </summary>
    public abstract void Delete(IElementListManagerElement element);

    #endregion
    }
  }
