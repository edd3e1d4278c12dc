using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
  /// <summary>
  /// SyrofenFormModel that uses a common static ApplicationModel across many different instances.
  /// </summary>
  public class PreInitializedSyrofenFormModel : SyrofenFormModel
  {
    /// <summary>
    /// Static application model that needs to be initialized before any instances of PreInitializedSyrofenFormModel can be created.
    /// </summary>
    static private IApplicationModel SoleApplicationModel;

    /// <summary>
    /// Initialization method, necessary to get instances of PreInitializedSyrofenFormModel to work.
    /// </summary>
    static public IApplicationModel SessionApplicationModel
    {
      // Write-only and shared by all instances; it must be assigned before the first constructor
      // call, because the base receives whatever value is current then.
      set
      {
        // Replacing it affects only instances created later, since existing ones already hold the
        // earlier model.
        SoleApplicationModel = value;
      }
    }

    /// <summary>
    /// Creates a new form model with an initialized application model.
    /// </summary>
    /// <param name="astringName">The name of the model.</param>
    public PreInitializedSyrofenFormModel( string astringName )
        : base( astringName, SoleApplicationModel )
    {
    }
  }
}
