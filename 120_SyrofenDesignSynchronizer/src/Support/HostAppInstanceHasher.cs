#region Using Directives
using System.Globalization;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
#endregion Using Directives

namespace Syrofen.DesignSynchronizer.Support
{
  /// <summary>
  /// Generates unique hash keys for ECInstances.
  /// 
  /// This class is used by the Design History Differencing Tool's Find Differences operation to
  /// detect changes to model elements when synchronizing with the host application. The generated 
  /// value is stored in the host application's data store, and then to the consensus repository
  /// file, facilitating the accurate comparison of elements over time.
  /// </summary>
  public class HostAppInstanceHasher : InstanceHasher
  {
    /// <summary>
    /// Initializes an new instance of the <see cref="HostAppInstanceHasher"/> class.
    /// </summary>
    public HostAppInstanceHasher()
      : base()
    {
    }

    /// <summary>   
    /// Return the hash code for the ECInstance, taken from its ElementID property.
    /// </summary>
    /// <param name="instance">The ECInstance that needs a hash code.</param>
    /// <returns>Hash code of the supplied instance.</returns>
    public override string GetHashValue(IECInstance instance)
    {
    	// The hash is the ElementID written as invariant-culture integer text, for example 4711 ->
    	// "4711". Two instances with the same ElementID therefore hash equal, whatever their other
    	// values.
    	return instance.GetPropertyValue("ElementID").IntValue.ToString(CultureInfo.InvariantCulture);
    }
  }
}
