using System.Linq;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>
    ///  Encapsulates rules needed to create a particular category of CustomAttributes.  This allow rules operative in
    ///  one context to be applied in a different context.  Separating the rules from the code invoking them allows the
    ///  same code to run in different contexts.
    /// </summary>
    public abstract class CustomAttributeFactory
    {
        /// <summary>Creates a new attribute according to the embedded rules</summary>
        public abstract CustomAttribute CreateCustomAttribute();
    }
}
