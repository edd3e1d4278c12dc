/*
 * Abstract base for the infiltration variants: it names the INFILTRATION section, writes a dashed
 * header line and registers Subcatchment, which subclasses follow with their own fields after
 * calling base.InitializeFields.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// The Infiltration Input Section
    /// </summary>
    public abstract class SwmmInfiltrationInputSection : SwmmInputTableSectionRegular
    {
        public const string SUBCATCHMENT = "Subcatchment";

        public SwmmInfiltrationInputSection()
            : base(SwmmSectionNames.INFILTRATION.ToString())
        { } 

        protected override void InitializeHeader()
        {
            SectionHeader = ";;-------------------------------------------------\n";
        }

        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT);
        }
    } 
}
