/*
 * Abstract docking proxy base for the storm sewer product; its constructor only assigns the given
 * name to Name.
 */
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.Forms
{
    public abstract class StormSewerProductDockingUserControlProxy : SyrofenDockingUserControlProxy
    {
        public StormSewerProductDockingUserControlProxy(string name)
        {
            Name = name;
        }
    }
}
