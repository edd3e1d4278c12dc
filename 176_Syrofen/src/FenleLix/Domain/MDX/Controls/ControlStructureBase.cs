/*
 * Abstract base for control structures built on Element. It registers six attributes used by its
 * subclasses, five doubles and LoopToIndex as an int, all defaulting to zero, and adds no
 * children. Subclasses that override attributes call the base first and then add their own.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public abstract class ControlStructureBase : Element
    {
        #region Constants
        
        public const string INVERTLEVEL = "InvertLevel";
        public const string DESIGNDEPTH = "DesignDepth";
        public const string DESIGNFLOW = "DesignFlow";
        public const string DESIREDDESIGNDEPTH = "DesiredDesignDepth";
        public const string DESIREDDESIGNFLOW = "DesiredDesignFlow";
        public const string LOOPTOINDEX = "LoopToIndex";

        #endregion
        
        public ControlStructureBase(string name)
            : base(name)
        { }

        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(INVERTLEVEL, 0.0);
            AddDoubleAttribute(DESIGNDEPTH, 0.0);
            AddDoubleAttribute(DESIGNFLOW, 0.0);
            AddDoubleAttribute(DESIREDDESIGNDEPTH, 0.0);
            AddDoubleAttribute(DESIREDDESIGNFLOW, 0.0);
            AddIntAttribute(LOOPTOINDEX, 0);
        }
        
        /// <summary>
        /// Subclasses that do not override this, such as ControlVNotchWeir and ControlWeir,
        /// therefore have no child elements.
        /// </summary>
        protected override void InitializeChildElements()
        {
          //No Child Elements...
        }
    }
}
