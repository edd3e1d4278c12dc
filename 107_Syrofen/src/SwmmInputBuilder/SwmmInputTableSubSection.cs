/*
 * Writes a section as the text of its rows alone, with no bracketed label and an empty header, so
 * the output can sit inside another section's block.
 */
namespace Syrofen.SwmmInputBuilder
{
    //Used for sections which belong to another table
    public abstract class SwmmInputTableSubSection : SwmmInputTableSectionIrregular
    {
        public SwmmInputTableSubSection(string sectionLabel)
            : base(sectionLabel)
        {
        }

        public override string WriteOutData()
        {
            var outData = string.Empty;

            for (var i = 0; i < InputRows.Count; i++)
            {
                outData += InputRows[i].WriteOutData();
            }

            return outData;
        }

        protected override void InitializeHeader()
        {
            SectionHeader = string.Empty;
        }
    }
}
