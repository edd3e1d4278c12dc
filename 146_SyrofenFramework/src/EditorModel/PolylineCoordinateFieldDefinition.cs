/*
 * Coordinate field for polyline tables that silently ignores writes to the first and last rows,
 * keeping the line's end points fixed.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
    public class PolylineCoordinateFieldDefinition : UnitizedDomainFieldDefinition
    {
        public PolylineCoordinateFieldDefinition(IElementEditorModel aeditormodel, Syrofen.Support.Support.IField anattribute, string aname, object adefaultValue, NumericFormatter aformatter) :
            base(aeditormodel, anattribute, aname, adefaultValue, aformatter)
        {
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // With five rows, writes to positions 0 and 4 are dropped; in a one-row table every
            // write is dropped.
            if (aposition == 0 || aposition == EditorModel.Count - 1)
                return;
            base.SetValueAt(aposition, avalue);
        }
    }
}
