/*
 * Common base for LID control layer rows. It passes the label "N/A" to the table subsection and
 * always adds Label and Layer first, with Layer prefilled from the subclass's layer name.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public abstract class SwmmLIDControlSubsectionBase : SwmmInputTableSubSection
    {
        #region Constants
        public const string LABEL = "Label";
        public const string LAYER = "Layer";
        #endregion Constants

        public SwmmLIDControlSubsectionBase()
            : base("N/A")
        {
        }

        protected override void InitializeFields()
        {
            AddField(LABEL);
            AddField(LAYER, Layer);
        }

        protected abstract string Layer { get; }
    }
}
