/*
 * A V-notch weir control: the six shared base attributes plus Angle and CD, both defaulting to
 * zero.
 */
namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class ControlVNotchWeir : ControlStructureBase
    {
        #region Constants
        
        public const string ANGLE = "Angle";
        public const string CD = "CD";

        #endregion

        public ControlVNotchWeir(string name)
            : base(name)
        { }

        protected override void InitializeAttributeDefinitions()
        {
            // Keeps the shared six; with no InitializeChildElements override here, the base's
            // empty one applies.
            base.InitializeAttributeDefinitions();
            AddDoubleAttribute(ANGLE, 0.0);
            AddDoubleAttribute(CD, 0.0);
        }
  
    }
  
}
