/*
 * Supplies the SewerGEMS pieces to the shared dynamic engine base by overriding two factory
 * methods. One returns an SWGFileCreator built from the input file name, and the other returns an
 * SWGDataValidation built from the network and support inputs. Each call builds a new object and
 * passes its arguments through unchanged, except that the two element inputs are cast.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Garvivik.Validation;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.LicensingFacade;


namespace Syrofen.SewerGEMS.Calculations.Dynamic
{
	/// <summary>
	/// Summary description for SWGDynamicEngine.
	/// </summary>
	public class SWGDynamicEngine : DynamicEngineBase
	{
		#region Constructor
		public SWGDynamicEngine() : base()
		{
		}
		#endregion Constructor

		#region Abstract Method Implementations
		/// <summary>
		/// Builds a new file creator on every call. The notification manager, owner window and
		/// license are only handed on and are not read here.
		/// </summary>
		protected override FileCreatorBase GetFileCreator(string inputFileName, bool validateData, IUserNotificationManager amanagerUserNotifications, System.Collections.IList userNotificationList,
			System.Collections.IDictionary anumericFormatterMap, object aobjectOwnerWindow, License license)
		{
			return new SWGFileCreator(inputFileName, validateData, amanagerUserNotifications, userNotificationList, anumericFormatterMap, aobjectOwnerWindow, license);
		}

		/// <summary>
		/// The runner, calculation options, ID table, formatter map and license go to
		/// SWGDataValidation unchanged. Only the domain and support inputs are converted.
		/// </summary>
		protected override DataValidationBase GetValidationObject(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, 
			IHydrologyHydraulicsRunner hhRunner, ICalculationOptions calcOptions, System.Collections.Hashtable idParserDirectionSameAsUITable,
			IUserNotificationManager userNotificationManager, System.Collections.IDictionary numericFormatterMap, object aobjectOwnerWindow, License license)
		{
			// The inputs are cast to the Ixsalio specific types; other input types throw an
			// invalid cast here.
			return new SWGDataValidation((IxsalioDomainNetworkElementInput)domainInput, (IxsalioSupportNetworkElementInput)supportInput, hhRunner, calcOptions, idParserDirectionSameAsUITable, userNotificationManager, numericFormatterMap, aobjectOwnerWindow, license);
		}

		#endregion Abstract Method Implementations
	}
}
