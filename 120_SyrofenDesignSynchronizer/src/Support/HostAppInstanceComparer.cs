#region Using Directives

using Bentley.ECObjects.Instance;
using Bentley.DesignSync.Differencing;
#endregion Using Directives

namespace Syrofen.DesignSynchronizer.Support
{
  /// <summary>
  /// Adds no comparison logic of its own. Every override defers to the base comparer, so behaviour
  /// changes belong in these overrides.
  /// </summary>
  public class HostAppInstanceComparer : DesignSyncInstanceComparer
  {
    /// <summary>
    /// Initializes an new instance of the <see cref="HostAppInstanceComparer"/> class.
    /// </summary>
    public HostAppInstanceComparer()
      : base()
    {
    }

    /// <summary>
    /// Compares two <see cref="IECInstance"/> objects and their generation hash values to
    /// determine if they represent the identical data.
    /// </summary> 
    /// <param name="source">A previosuly recorded <see cref="IECInstance"/>.</param>
    /// <param name="target">New the <see cref="IECInstance"/> to be recorded</param>
    /// <returns> bool - false if change type for the instance is Different, Insert or Delete;
    /// otherwise returns true if the compared hash values are identical.</returns>
    public override bool Compare(IECInstance source, IECInstance target)
    {
      // Instance comparison is unchanged from the base class.
      return base.Compare(source, target);
    }

    /// <summary>
    /// Compares the two <see cref="IECPropertyValue"/> objects to determine if they represent the identical data.
    /// </summary>
    /// <param name="sourceValue">A previosuly recorded <see cref="IECPropertyValue"/>.</param>
    /// <param name="targetValue">New the <see cref="IECPropertyValue"/> to be recorded</param>
    /// <returns> bool</returns>
    public override bool Compare(IECPropertyValue sourceValue, IECPropertyValue targetValue)
    {
      // Property value comparison is unchanged from the base class.
      return base.Compare(sourceValue, targetValue);
    }
  }
}
