/*
 * Updates channel elements, built with 4 and 4, by gathering their physical fields into one
 * "Channel Physical" alternator. Renamers and plain field maps are both left empty. All channel
 * data handled here therefore travels through that alternator. Every field keeps its name except
 * the two link inverts, which drop the Link prefix on the target side.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Stormwater Datafile Map--2005 to 2008
    /// </summary>
    public class ChannelMap : DomainElementMap
    {
        #region Constructors: Public

        /// <summary>
        /// Constructor: Initializes the file map.
        /// </summary>
        /// <param name="dataSetType"></param>
        /// <param name="progressIndicator"></param>
        public ChannelMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(4, 4, dataSetType, progressIndicator) { }

        #endregion

        #region DomainElement Methods

        protected override void InitializeFieldRenamers() { }

        protected override void InitializeAlternators()
        {
            // Constructed with 4 and 4, matching the values passed to the base constructor.
            DynamicAlternator chanPhysAlt = new DynamicAlternator(DataSet, 4, 4, ProgressIndicator, "Channel Physical");
            // The user-defined length flag and its value are mapped together so the target keeps
            // both the switch and the number.
            chanPhysAlt.AddFieldMap(@"Physical_IsUserDefinedLength");
            chanPhysAlt.AddFieldMap(@"Physical_UserDefinedLength");

            // Both set-invert flags are copied unchanged.
            chanPhysAlt.AddFieldMap(@"Physical_SetInvertToUpstream");
            chanPhysAlt.AddFieldMap(@"Physical_SetInvertToDownstream");

            // Renamed pair: the source uses Physical_LinkUpstreamInvert and
            // Physical_LinkDownstreamInvert, the target the names without Link.
            chanPhysAlt.AddFieldMap(@"Physical_LinkUpstreamInvert", @"Physical_UpstreamInvert");
            chanPhysAlt.AddFieldMap(@"Physical_LinkDownstreamInvert", @"Physical_DownstreamInvert");

            // The flap gate flag is copied unchanged.
            chanPhysAlt.AddFieldMap(@"Physical_HasFlapGate");

            // The start and stop control structure flags are copied unchanged.
            chanPhysAlt.AddFieldMap(@"Physical_HasStartControlStructure");
            chanPhysAlt.AddFieldMap(@"Physical_HasStopControlStructure");

            Alternators.Add(chanPhysAlt);
        }

        /// <summary>
        /// Empty because every channel field here goes through chanPhysAlt.
        /// </summary>
        protected override void InitializeFieldMaps()
        {
           
        }

        #endregion
    }
}
