/*
 * An orifice control: the six shared base attributes plus CD and Diameter, both defaulting to
 * zero, with no child elements.
 */
namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class ControlOrifice : ControlStructureBase
    {
        #region Constants
        
        public const string CD = "CD";
        public const string DIAMETER = "Diameter";

        #endregion
        
        public ControlOrifice(string name)
            : base(name)
        { }

        protected override void InitializeAttributeDefinitions()
        {
            // Calling the base first registers the shared six before CD and Diameter; without it,
            // only these two would exist.
            base.InitializeAttributeDefinitions();
            AddDoubleAttribute(CD, 0.0);
            AddDoubleAttribute(DIAMETER, 0.0);
        }
        
        protected override void InitializeChildElements()
        {
          //No Child Elements...
        }
    }
}
