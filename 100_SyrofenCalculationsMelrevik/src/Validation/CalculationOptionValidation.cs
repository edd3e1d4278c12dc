/*
 * Holds calculation-option checks that report through the shared notification list; its one check
 * confirms that each value in an indexed table equals its own position.
 */
using System.Collections;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.Melrevik.Validation
{
    public class CalculationOptionValidation : ElementValidationBase {

        #region Fields
        ICalculationOptionsManager m_calcOptionsManager;
        #endregion

        #region Constructors

        /// <summary>
        /// The base gets no element manager; the options manager is kept for this class alone.
        /// </summary>
        public CalculationOptionValidation( int scenarioId, ICalculationOptionsManager calcOptionsManager, IList userNotificationList )
            :
            base( scenarioId, null, userNotificationList ) {
                m_calcOptionsManager = calcOptionsManager;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Expects dataList keyed 0 to Count-1 with int values; values 0, 1, 3 fail at position 2.
        /// hasError ends the loop, so only the first mismatch is reported. Outside validation a
        /// FatalError throws with every notification collected so far, and that cast needs the list
        /// to be an ArrayList.
        /// </summary>
        public void ValidatePQRSTInOrder( NotificationLevel level, int elementId, string fieldName, string tableName, IDictionary dataList, bool isValidating ) {
            int dicCnt = dataList.Count;
            int cnt = 0;
            bool hasError = false;
            for ( int i = 0; i < dicCnt && !hasError; i++ ) {
                cnt = (int)dataList[i];
                if ( cnt != i ) {
                    IUserNotification notification = new CalculationUserNotification( 0, level, "PQRSTMustBeInStrictOrder", "PreCalculationSource", elementId, string.Empty, ScenarioId, new object[] {fieldName, tableName });
                    UserNotificationList.Add( notification );

                    hasError = true;
					
                    if ( !isValidating && level == NotificationLevel.FatalError ) 
                        throw new EngineFatalErrorException( (IUserNotification[])((ArrayList)UserNotificationList).ToArray( typeof( IUserNotification ) ) );
                }
            }
        } 

        #endregion
    }
}
