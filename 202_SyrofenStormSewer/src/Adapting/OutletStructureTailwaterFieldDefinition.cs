/*
 * Shows an outlet structure's tailwater as text. Values at or below the FREEOUTFALL constant read
 * as the localized free-outfall label, and other values pass through unchanged. GetAttributeValue
 * records which case the last value read fell into, and GetValue checks that flag after
 * base.GetValue returns. The flag is per instance, not per id.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    public class OutletStructureTailwaterFieldDefinition : UnitizedDomainFieldDefinition
    {
        private bool m_boolIsFreeOutfall;
        private const double FREEOUTFALL = -88888d;

        public OutletStructureTailwaterFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, NumericFormatter aformatter)
            : base(aeditormodel, anattribute, aname, adefaultValue, aformatter)
        {
        }

        public override object GetValue(int aid)
        {
            object value = base.GetValue(aid);

            if (!m_boolIsFreeOutfall)
            {
                return value;
            }

            return TextManager.Current["TWFreeOutfall", new string[0]];
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        protected override object GetAttributeValue(int aid)
        {
            double tailwater = (double)base.GetAttributeValue(aid);

            // Example: -88888 is not greater than the constant, so the flag is set; 12.5 clears
            // it.
            if (tailwater > FREEOUTFALL)
            {
                m_boolIsFreeOutfall = false;
            }
            else
            {
                m_boolIsFreeOutfall = true;
            }

            return tailwater;
        }
    }
}
