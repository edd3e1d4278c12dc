/*
 * Moves conduit loss coefficients from the physical alternative into a separate headloss
 * alternator for conduits, built with 3 and 3. That alternator is not added to Alternators.
 * RunPreUpdate and RunPostUpdate drive it directly, reading data for the source ids before the
 * update and writing it back afterwards. SetPhysToHeadlossAlternativeMap supplies the alternative
 * id map that the write uses, so it belongs before RunPostUpdate.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Stormwater Datafile Map--2005 to 2008
    /// </summary>
    public class ConduitHeadlossMap : DomainElementMap
    {
        /// <summary>
        /// Built in InitializeAlternators and used only by the pre- and post-update overrides.
        /// </summary>
        DynamicAlternator _HeadlossAlternator;
        /// <summary>
        /// Physical alternative id to headloss alternative id, passed to the alternator on write.
        /// </summary>
        IDictionary<int, int> _PhysToHeadlossMap;

        #region Constructors: Public

        /// <summary>
        /// Constructor: Initializes the file map.
        /// </summary>
        /// <param name="dataSetType"></param>
        /// <param name="progressIndicator"></param>
        public ConduitHeadlossMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(3, 3, dataSetType, progressIndicator) { }

        #endregion

        #region DomainElement Methods
        protected override void InitializeFieldRenamers() { }

        protected override void InitializeAlternators()
        {
            // Constructed with 4 and 40 and never added to Alternators.
            _HeadlossAlternator = new DynamicAlternator(DataSet, 4, 40, ProgressIndicator, "Conduit Headloss");

                // Each physical loss coefficient maps to its Headloss counterpart under a new
                // name.
                _HeadlossAlternator.AddFieldMap(@"Physical_ExpansionLossCoefficient", @"Headloss_ExpansionLossCoefficient");
                _HeadlossAlternator.AddFieldMap(@"Physical_ContractionLossCoefficient", @"Headloss_ContractionLossCoefficient");
                _HeadlossAlternator.AddFieldMap(@"Physical_EntranceLossCoefficient", @"Headloss_EntranceLossCoefficient");
                _HeadlossAlternator.AddFieldMap(@"Physical_ExitLossCoefficient", @"Headloss_ExitLossCoefficient");
                
        }

        protected override void InitializeFieldMaps() {}

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            base.RunPreUpdate(dataSet);
            // Reads the coefficients for every source id once the base pre-update has run;
            // RunPostUpdate writes them back.
            _HeadlossAlternator.GetData(SourceElementType, SourceIDs);
        }

        /// <summary>
        /// SetPhysicalToHeadlossAlternativeMap: helper to take advantage of SHARED fieldNames
        /// in both phys and headloss alternatives.
        /// </summary>
        /// <param name="map"></param>
        public void SetPhysToHeadlossAlternativeMap(IDictionary<int,int> map)
        {
            _PhysToHeadlossMap = map;
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            base.RunPostUpdate(dataSet);
            // Source and target ids are both SourceIDs, so each conduit gets its own values back.
            // The alternative ids are translated through _PhysToHeadlossMap, which is null if the
            // setter was never called.
            _HeadlossAlternator.SetData(SourceIDs, ElementType, SourceIDs, _PhysToHeadlossMap);
        }

        #endregion

    }
}
