/*
 * A gate control built directly on Element rather than on ControlStructureBase. It therefore
 * declares its own copies of the six shared names and registers them itself, followed by Width,
 * Height and CoefContraction.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX.Controls
{
    public class ControlGate : Element
    {
        #region Constants

        public const string INVERTLEVEL = "InvertLevel";
        public const string DESIGNDEPTH = "DesignDepth";
        public const string DESIGNFLOW = "DesignFlow";
        public const string DESIREDDESIGNDEPTH = "DesiredDesignDepth";
        public const string DESIREDDESIGNFLOW = "DesiredDesignFlow";
        public const string LOOPTOINDEX = "LoopToIndex";
        public const string WIDTH = "Width";
        public const string HEIGHT = "Height";
        public const string COEFCONTRACTION = "CoefContraction";

        #endregion
        
        public ControlGate(string label)
            : base(label)
        { }

        /// <summary>
        /// Registers eight double attributes and one int, LoopToIndex, all defaulting to zero, with
        /// the shared six first in the same order as the base class.
        /// </summary>
        protected override void InitializeAttributeDefinitions()
        {
            AddDoubleAttribute(INVERTLEVEL, 0.0);
            AddDoubleAttribute(DESIGNDEPTH, 0.0);
            AddDoubleAttribute(DESIGNFLOW, 0.0);
            AddDoubleAttribute(DESIREDDESIGNDEPTH, 0.0);
            AddDoubleAttribute(DESIREDDESIGNFLOW, 0.0);
            AddIntAttribute(LOOPTOINDEX, 0);
            AddDoubleAttribute(WIDTH, 0.0);
            AddDoubleAttribute(HEIGHT, 0.0);
            AddDoubleAttribute(COEFCONTRACTION, 0.0);
        }
        protected override void InitializeChildElements()
        {
          //No Child Elements...
        }
    }
}
