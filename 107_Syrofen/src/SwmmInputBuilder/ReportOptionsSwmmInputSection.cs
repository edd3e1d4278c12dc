/*
 * Defines the report options section with five fields: INPUT and CONTROLS default to NO, and
 * SUBCATCHMENTS, NODES and LINKS default to ALL.
 */
namespace Syrofen.SwmmInputBuilder
{
    public class ReportOptionsSwmmInputSection : SwmmOptionsBaseInputSection
    {

        public const string INPUT = "INPUT";
        public const string CONTROLS = "CONTROLS";
        public const string SUBCATCHMENTS = "SUBCATCHMENTS";
        public const string NODES = "NODES";
        public const string LINKS = "LINKS";

        public ReportOptionsSwmmInputSection()
            : base(SwmmSectionNames.REPORT)
        {
        }

        protected override void InitializeFields()
        {
			AddField(INPUT, "NO");
            AddField(CONTROLS, "NO");
            AddField(SUBCATCHMENTS, "ALL");
            AddField(NODES, "ALL");
            AddField(LINKS, "ALL");
        }
    }
}
