/*
 * Raises node fields to six and accepts indices up to 5; the node record size and the gutter block
 * start follow from the overridden count.
 */
namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWTimeStepBrokerV108 : DWTimeStepBrokerV106
    {
        private const int NUM_NODE_FIELDS_v108 = 6;

        public DWTimeStepBrokerV108(System.IO.FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }

        protected override int NumberofNodeResults { get { return NUM_NODE_FIELDS_v108; } }

        protected override bool SupportsNodeResultField(int nodeFieldIndex)
        {
            if (nodeFieldIndex <= 5)
                return true;

            return false;
        }
    }
}
