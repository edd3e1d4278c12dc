using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// This class abstracts an adapter method that uses a split manhole to connect to more than one pipe.  A lateral with this method
    /// will always have an end of Tap, because Taps are connected to splits by definition.
    /// </summary>
    public abstract class LateralMethodToSplitManhole : LateralMethod
    {
        #region initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LateralMethodToSplitManhole"/> class.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="linkData">The link data.</param>
        /// <param name="tapData">The tap data.</param>
        public LateralMethodToSplitManhole(GarvivikSwmmInputBuilder builder, DataChunk linkData, DataChunk tapData)
            : base(builder, linkData, tapData)
        {
        }

        #endregion initialization

        /// <summary>
        /// Gets the stop node ID, which will always be the tap ID.
        /// </summary>
        public override int GetStopNodeID()
        {
            return LateralStopNodeID;
        }

        /// <summary>
        /// This method creates a manhole from the tap (if the manhole has not been created yet).
        /// </summary>
        protected void CreateManholeFromTap()
        {
            // Several laterals can share a tap, so the manhole and its pipe split are created only
            // once per tap.
            if (!TapAdapter.TapCreated(LateralStopNodeID))
            {
                IDomainElement tapElement = TapManager.Element(LateralStopNodeID) as IDomainElement;
                TapNode tapNode = GetTapNodeData(tapElement);

                TapAdapter.IDomainElement = tapElement;
                TapAdapter.BuildSwmmInputSections(tapNode);

                // A tap with no reference link becomes a manhole without splitting any conduit.
                if (tapNode.ReferenceLinkData != null)
                {
                    Builder.GravityLinkSegmenter.AddTapToLink(tapNode.ReferenceLinkData.ID, tapNode);
                }
            }
        }

        TapNodeSwmmInputAdapter TapAdapter
        {
            get
            {
                return Builder.TapNodeAdapter;
            }
        }
    }
}
