/*
 * Maps catchment rainfall data for type 6 elements through one "Catchment Rainfall" alternator,
 * whose only field map is a LocalStormEventFieldMap. That field map instance is also kept in a
 * field, so SetIdToGuidDictionary can later hand the same object an int-to-Guid lookup.
 * InitializeAlternators must therefore run before SetIdToGuidDictionary, or the field is still
 * null.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Data;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// Stormwater Datafile Map--2005 to 2008
    /// </summary>
    public class CatchmentRainfallMap : DomainElementMap
    {
        #region Private Fields

        /// <summary>
        /// Holds the same instance that the alternator uses, so the dictionary passed in later
        /// reaches the map that actually runs.
        /// </summary>
        private LocalStormEventFieldMap _StormEventFieldMap;
        /// <summary>
        /// Kept as a field as well as added to Alternators.
        /// </summary>
        private DynamicAlternator _RainfallRunoffAlternator;

        #endregion

        #region Constructors: Public

        /// <summary>
        /// Constructor: Initializes the file map.
        /// </summary>
        /// <param name="dataSetType"></param>
        /// <param name="progressIndicator"></param>
        public CatchmentRainfallMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(6, 6, dataSetType, progressIndicator) { }

        #endregion

        #region EventProcessing Updater
        /// <summary>
        /// Forwards the dictionary unchanged to the storm event field map.
        /// </summary>
        public void SetIdToGuidDictionary(Dictionary<int, Guid> dict)
        {
            _StormEventFieldMap.SetIdToGuidDictionary(dict);
        }
        
        #endregion
        #region Abstract Methods

        protected override void InitializeFieldRenamers() { }

        protected override void InitializeAlternators()
        {
            // Built with 10 and 10, unlike the 6 and 6 given to the base constructor.
            _RainfallRunoffAlternator = new DynamicAlternator(DataSet, 10, 10, ProgressIndicator, "Catchment Rainfall");

            _StormEventFieldMap = new LocalStormEventFieldMap();
            _RainfallRunoffAlternator.AddFieldMap(_StormEventFieldMap);

            // Registered so the base processing runs it along with any other alternators.
            Alternators.Add(_RainfallRunoffAlternator);
        }

        protected override void InitializeFieldMaps() { }

        #endregion

    }
}
