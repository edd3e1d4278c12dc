/*
 * A weir control: the shared base attributes plus CD and Width, both defaulting to zero, with no
 * child elements.
 */
namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class ControlWeir : ControlStructureBase
    {
        #region Constants
        
        public const string CD = "CD";
        public const string WIDTH = "Width";

        #endregion

        public ControlWeir(string name)
            : base(name)
        { }

        protected override void InitializeAttributeDefinitions()
        {
            // Calling the base first registers the shared attributes before CD and Width.
            base.InitializeAttributeDefinitions();
            AddDoubleAttribute(CD, 0.0);
            AddDoubleAttribute(WIDTH, 0.0);
        }
    }
}
