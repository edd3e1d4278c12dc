/*
 * Translates source choice numbers to target choices, falling back to a default for any source
 * choice not added. AddChoiceForSourceChoice uses Dictionary.Add, so adding the same source choice
 * twice throws ArgumentException. For example, with default 0 and 2 mapped to 5, source 2 gives 5
 * and source 7 gives 0.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class ChoiceToChoiceMap
    {
        #region fields

        private int _defaultChoice;
        private IDictionary<int, int> _ChoiceMap = new Dictionary<int, int>();

        #endregion

        #region constructors

        public ChoiceToChoiceMap( int defaultChoice )
        {
            _defaultChoice = defaultChoice;
        }

        #endregion

        #region public methods

        public void AddChoiceForSourceChoice( int sourceChoice, int choice )
        {
            _ChoiceMap.Add( sourceChoice, choice );
        }

        public int GetChoiceFromSourceChoice( int sourceChoice )
        {
            if ( _ChoiceMap.ContainsKey( sourceChoice ) )
                return _ChoiceMap[ sourceChoice ];

            return _defaultChoice;
        }

        #endregion
    }
}
