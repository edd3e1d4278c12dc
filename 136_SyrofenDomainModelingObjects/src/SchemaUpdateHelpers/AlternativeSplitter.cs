/*
 * Gives scenarios separate target alternatives when they share one source alternative but pair it
 * with different targets. SplitAlternatives runs three passes in a fixed order over a shared map
 * from source alternative ID to its pair manager. The first collects the distinct source-target
 * pairings used by scenarios. The second creates a new target alternative for each pairing of a
 * source that has more than one. The third points each affected scenario at its new target. For
 * example, scenarios (F1,T1), (F2,T1) and (F1,T2) give F1 the pairs T1 and T2, and give F2 only
 * T1. F1's pairs then get new alternatives labelled "F1 - T1" and "F1 - T2", while F2 keeps T1.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    /// <summary>
    /// This class allows disaggregation of Alternatives.  This version only support the 
    /// till in which one alternative should now depend on another one.  I.e. The RENDATIA & EGL are both
    /// dependent on the flow alternative and the physical alternative.
    /// </summary>
    public class AlternativeSplitter
    {
        #region fields

        private IDomainDataSet _DataSet;
        private AlternativeType _FromAltType;
        private AlternativeType _ToAltType;

        /// <summary>
        /// Keyed by source alternative ID. It is filled by CycleThroughScenarios and read by both
        /// later passes, ContainsFromAltID and GetPairs.
        /// </summary>
        private Dictionary<int, AlternativePairsManager> _AltPairsMap = new Dictionary<int, AlternativePairsManager>();

        #endregion

        #region constructors

        public AlternativeSplitter( IDomainDataSet dataSet, AlternativeType fromAltType, AlternativeType toAltType )
        {
            _DataSet        = dataSet;
            _FromAltType    = fromAltType;
            _ToAltType      = toAltType;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Order matters: the pairs must be built while scenarios still hold their old target IDs,
        /// and new IDs must be recorded in the pairs before scenarios are reassigned.
        /// </summary>
        public void SplitAlternatives()
        {
            CycleThroughScenarios();
            CreateChildrenAlternatives();
            SetAlternativesToScenarios();
        }

        #endregion

        #region private methods

        private void CycleThroughScenarios()
        {
            ModelingElementCollection scenarios = _DataSet.ScenarioManager.Elements();

            IScenario scenario;
            int parentAltID;
            int childAltID;

            for ( int i = 0; i < scenarios.Count; i++ )
            {
                scenario = ( IScenario ) scenarios[ i ];
                parentAltID = scenario.AlternativeID( ( int ) _FromAltType );
                childAltID = scenario.AlternativeID( ( int ) _ToAltType );

                // A source alternative seen in several scenarios gets a single manager, and
                // repeated target IDs are ignored, so each pair is distinct.
                ProcessPair( parentAltID, childAltID );
            }
        }

        private void ProcessPair( int fromAltID, int toAltID )
        {
            AlternativePairsManager manager;

            if ( _AltPairsMap.ContainsKey( fromAltID ) )
                manager = _AltPairsMap[ fromAltID ];
            else
            {
                manager = new AlternativePairsManager( fromAltID );
                _AltPairsMap.Add( fromAltID, manager );
            }

            manager.AddToAltIDIfDoesNotExist( toAltID );
        }

        private void CreateChildrenAlternatives()
        {
            IAlternativeManager fromAltManager = _DataSet.AlternativeManager( ( int ) _FromAltType );
            IAlternativeManager toAltManager = _DataSet.AlternativeManager( ( int ) _ToAltType );

            List<int> altIDs = new List<int>( _AltPairsMap.Keys );

            foreach ( int altID in altIDs )
            {
                IAlternative fromAlternative = ( IAlternative ) fromAltManager.Element( altID );
                AlternativePairsManager manager = _AltPairsMap[ altID ];
                List<AlternativePair> pairs = manager.GetAlternativePairs();

                // A source paired with one target needs no split, so the pair maps the target to
                // itself and SetAlternativesToScenarios leaves those scenarios alone.
                if ( pairs.Count == 1 )
                {
                    AlternativePair pair = pairs[ 0 ];
                    pair.NewAltID = pair.OldAltID;
                }
                else
                    CreateChildrenAlternativesForFromAlternative( fromAlternative, toAltManager, pairs );
            }
        }

        private void CreateChildrenAlternativesForFromAlternative( IAlternative fromAlternative, 
                                                                        IAlternativeManager toAltManager,
                                                                        List<AlternativePair> pairs )
        {
            foreach ( AlternativePair pair in pairs )
            {
                IAlternative toAlternative = ( IAlternative ) toAltManager.Element( pair.OldAltID );
                // Add receives the existing target ID and returns the new alternative's ID. That
                // ID is stored in the pair object shared with the manager's list.
                pair.NewAltID = toAltManager.Add( pair.OldAltID );
                IAlternative newToAlternative = ( IAlternative ) toAltManager.Element( pair.NewAltID );
                // Joins the source label and the old target label, so "Base" and "High" give "Base
                // - High".
                string label = string.Format( "{0} - {1}", fromAlternative.Label, toAlternative.Label );
                newToAlternative.Label = label;
            }
        }

        private void SetAlternativesToScenarios()
        {
            ModelingElementCollection scenarios = _DataSet.ScenarioManager.Elements();

            IScenario scenario;
            int parentAltID;
            int childAltID;

            for ( int i = 0; i < scenarios.Count; i++ )
            {
                scenario = ( IScenario ) scenarios[ i ];
                parentAltID = scenario.AlternativeID( ( int ) _FromAltType );
                childAltID = scenario.AlternativeID( ( int ) _ToAltType );

                // The lookup relies on CycleThroughScenarios having recorded this scenario's
                // source ID.
                AlternativePairsManager manager = _AltPairsMap[ parentAltID ];

                // Only split sources need reassignment; with a single pair the new ID equals the
                // old one.
                if ( manager.ToIDCount > 1 )
                {
                    int newToID = manager.GetNewToID( childAltID );
                    scenario.AlternativeID( ( int)_ToAltType, newToID );
                }
            }
        }

        /// <summary>
        /// Lets callers test a source ID before calling GetPairs, whose dictionary indexer throws
        /// KeyNotFoundException for an unknown key.
        /// </summary>
        public bool ContainsFromAltID( int altID )
        {
            return _AltPairsMap.ContainsKey( altID );
        }

        public List<AlternativePair> GetPairs( int altID )
        {
            return _AltPairsMap[ altID ].GetAlternativePairs();
        }

        #endregion
    }

    #region AlternativePairsManager

    /// <summary>
    /// Holds, for one source alternative, the list of distinct target pairings in the order they
    /// were met in scenarios.
    /// </summary>
    public class AlternativePairsManager
    {
        #region fields

        private int _fromAltID;
        private List<AlternativePair> _toIDs = new List<AlternativePair>();

        #endregion

        #region constructors

        public AlternativePairsManager( int fromAltID )
        {
            _fromAltID = fromAltID;
        }

        #endregion

        #region properties

        public int FromAltID { get { return _fromAltID; } }

        #endregion

        #region public methods

        /// <summary>
        /// A linear scan by old target ID; the list holds only as many entries as there are
        /// distinct targets for this source.
        /// </summary>
        private bool ContainsToAltID( int altID )
        {
            foreach ( AlternativePair pair in _toIDs )
            {
                if ( pair.OldAltID == altID )
                    return true;
            }

            return false;
        }

        public void AddToAltIDIfDoesNotExist( int altID )
        {
            if ( !ContainsToAltID( altID ) )
            {
                AlternativePair pair = new AlternativePair( altID );
                _toIDs.Add( pair );
            }
        }

        public int ToIDCount { get { return _toIDs.Count; } }

        /// <summary>
        /// Returns the live list rather than a copy, so NewAltID values set on its pairs are seen
        /// by GetNewToID.
        /// </summary>
        public List<AlternativePair> GetAlternativePairs()
        {
            return _toIDs;
        }

        /// <summary>
        /// Maps an old target ID to the ID recorded for it. An ID that is not in the list comes
        /// back unchanged.
        /// </summary>
        public int GetNewToID( int oldToID )
        {
            foreach ( AlternativePair pair in _toIDs )
            {
                if ( pair.OldAltID == oldToID )
                    return pair.NewAltID;
            }

            return oldToID; // should never happen, but just in case.
        }

        #endregion
    }

    #endregion

    #region AlternativePair

    /// <summary>
    /// Holds one old target ID and the target ID that replaces it; NewAltID stays -1 until
    /// CreateChildrenAlternatives sets it.
    /// </summary>
    public class AlternativePair
    {
        #region fields
    
        private int _oldAltID;
        private int _newAltID = -1;

        #endregion

        #region constructors

        public AlternativePair( int oldAltID )
        {
            _oldAltID = oldAltID;
        }

        #endregion

        #region properties

        public int OldAltID { get { return _oldAltID; } }
        public int NewAltID 
        { 
            get { return _newAltID; } 
            set { _newAltID = value; } 
        }

        #endregion
    }

    #endregion
}
