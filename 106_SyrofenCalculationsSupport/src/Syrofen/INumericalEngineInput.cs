/*
 * Declares the contract a calculation uses to read model data for an active scenario: element
 * counts and IDs, and field values of domain elements, support elements, calculation options,
 * system records and results. It also declares factories for error, warning and info
 * notifications. Many reads come in pairs, where one overload takes a
 * UnitConversionManager.UnitIndex and the other does not. Bulk reads are offered both as data
 * readers and as enumerables. The interface extends IDisposable, so every implementation carries
 * Dispose alongside its own DisposeCaches and UnloadControlCaches members.
 */
namespace Syrofen
{
	namespace Calculations
	{
		namespace Support
		{
			using System.Collections;
			using Syrofen.Domain;
			using Syrofen.Support.Support;
			using Syrofen.Support.Units;
			using Syrofen.Support.User;
			
			public interface INumericalEngineInput : System.IDisposable
			{
				/// <summary>
				/// Takes the scenario ID together with an int array of alternative types to cache.
				/// </summary>
				void SetActiveScenario(int scenarioID, int[] alternativeTypesToCache);
				int ActiveScenario { get; }
				IDomainDataSet DomainDataSet { get; }
				int GetActiveAlternativeID(string alternativeTypeName);
				int GetActiveCalculationOptionsID(string numericalEngineTypeName);
				int GetDomainElementCount(string domainElementTypeName);
				int GetSupportElementCount(string supportElementTypeName);
				int GetDomainElementTypeID(int domainElementID);
				void LoadControlCaches();
				/// <summary>
				/// Element IDs come back as an HmIDCollection, keyed by a ModelingElementType plus
				/// either a numeric element type (here) or a type name (GetSupportElementIDs);
				/// SetDomainElementIDsCache accepts a collection in the same form for a numeric
				/// element type.
				/// </summary>
				HmIDCollection GetElementIDs(ModelingElementType type, int elementType);
				void SetDomainElementIDsCache(int elementType, HmIDCollection ids);
				HmIDCollection GetSupportElementIDs(ModelingElementType type, string elementTypeName);
				/// <summary>
				/// The first two reader overloads return an IAlternativeRecordDataReader, and the
				/// second names the alternative type explicitly. The query-based overload spans
				/// several alternative type names and returns an IFieldCollectionDataReader
				/// instead.
				/// </summary>
				IAlternativeRecordDataReader GetDomainElementDataReader(string domainElementTypeName, string[] fieldNames);
				IAlternativeRecordDataReader GetDomainElementDataReader(string alternativeTypeName, string domainElementTypeName, string[] fieldNames);
				IFieldCollectionDataReader GetDomainElementDataReader(string queryName, string domainElementTypeName, string[] alternativeTypeNames, string[] fieldNames);
				/// <summary>
				/// Enumerable counterparts of the readers: both alternative-based forms take filter
				/// and sort contexts, and only this one also takes a specific alternative ID.
				/// </summary>
				IDisposableEnumerable<IEnumeratorDataAccessor> GetDomainElementDataReaderEnumerable(string alternativeTypeName, int alternativeId, string domainElementTypeName, string[] fieldNames, FilterContextCollection filterContext, SortContextCollection sortContext);
				IDisposableEnumerable<IEnumeratorDataAccessor> GetDomainElementDataReaderEnumerable(string alternativeTypeName, string domainElementTypeName, string[] fieldNames, FilterContextCollection filterContext, SortContextCollection sortContext);
				IDisposableEnumerable<IEnumeratorDataAccessor> GetDomainElementDataReaderEnumerable(string queryName, string domainElementTypeName, string[] alternativeTypeNames, string[] fieldNames);
				HmIDCollection GetLateralLinkIdsConnectedToCustomerMeter(int customerMeterId);
				bool CheckForLateralLinksConnectedToCustomerMeterAsStopNode(bool isValidating);
				/// <summary>
				/// The overload with a unit index returns double, while the one without returns
				/// object, so callers of the latter must cast. Support element values, calculation
				/// options and system records have the same unit-index split but return object
				/// either way.
				/// </summary>
				double GetDomainElementValue(string alternativeTypeName, string domainElementTypeName, string fieldName, int domainElementId, UnitConversionManager.UnitIndex unitIndex);
				object GetDomainElementValue(string alternativeTypeName, string domainElementTypeName, string fieldName, int domainElementId);
				object GetSupportElementValue(string supportElementTypeName, string fieldName, int supportElementId, UnitConversionManager.UnitIndex unitIndex);
				object GetSupportElementValue(string supportElementTypeName, string fieldName, int supportElementId);
				IHmIDToDoubleDictionary GetSupportElementValues(string supportElementTypeName, string fieldName);
				object GetCalculationOptionsValue(string numericalEngineType, string fieldName, UnitConversionManager.UnitIndex unitIndex);
				object GetCalculationOptionsValue(string numericalEngineType, string fieldName);
				object GetSystemRecordValue(string alternativeTypeName, string fieldName, UnitConversionManager.UnitIndex unitIndex);
				object GetSystemRecordValue(string alternativeTypeName, string fieldName);
				object GetDomainDataSetValue(string fieldName);
				object GetModelingElementFieldValue(string fieldName, ModelingElementType modelingElementType, int elementTypeID, int elementId);
				IDictionary GetModelingElementFieldValues(string fieldName, ModelingElementType modelingElementType, int elementTypeID);
				/// <summary>
				/// Result reads mirror domain reads: the unit-index form returns double or an
				/// IHmIDToDoubleDictionary, and the plain form returns object or an
				/// IHmIDToObjectDictionary. The bulk forms take an HmIDCollection of element IDs.
				/// </summary>
				double GetResultFieldValue(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, int elementId, UnitConversionManager.UnitIndex unitIndex);
				object GetResultFieldValue(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, int elementId);
				IHmIDToDoubleDictionary GetResultFieldValues(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, HmIDCollection ids, UnitConversionManager.UnitIndex unitIndex);
				IHmIDToObjectDictionary GetResultFieldValues(string resultRecordTypeName, string numericalEngineTypeName, string domainElementTypeName, string fieldName, HmIDCollection ids);
				HmIDCollection GetSelectionSetIDs(int selectionSetID, int domainElementTypeID);
				int GetElementType(int elementId);
				/// <summary>
				/// All three overloads return an int: from an object, from a double, or from an
				/// engine type name plus a calculation option field name.
				/// </summary>
				int GetEngineTimeValueInSeconds(object timeValueInSeconds);
				int GetEngineTimeValueInSeconds(double timeValueInSeconds);
				int GetEngineTimeValueInSeconds(string engineTypeName, string calculationOptionFieldName);
				/// <summary>
				/// Notification factories return IUserNotification arrays at error, warning and
				/// info levels. Each level has three forms: a full form with parameter objects,
				/// their units and unit formatters; a form without formatters; and a bare form with
				/// only the element, message key and map ID.
				/// </summary>
				IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits, string[] parameterUnitFormatter);
				IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits);
				IUserNotification[] CreateErrorUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId);
				IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits, string[] parameterUnitFormatter);
				IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits);
				IUserNotification[] CreateWarningUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId);
				IUserNotification[] CreateInfoUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits, string[] parameterUnitFormatter);
				IUserNotification[] CreateInfoUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits);
				IUserNotification[] CreateInfoUserNotification(int elementId, MessageKeys messageKey, int messageKeyMapId);
				/// <summary>
				/// Time-step variants insert a time step after the element ID and offer only the
				/// with-parameters form and the bare form, with no unit formatters.
				/// </summary>
				IUserNotification[] CreateErrorUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits);
				IUserNotification[] CreateErrorUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId);
				IUserNotification[] CreateWarningUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits);
				IUserNotification[] CreateWarningUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId);
				IUserNotification[] CreateInfoUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId, object[] objectParameters, Unit[] parameterUnits);
				IUserNotification[] CreateInfoUserNotificationForTimeStep(int elementId, int timeStep, MessageKeys messageKey, int messageKeyMapId);
				/// <summary>
				/// Both overloads return an ICrossElementFieldListManager for one field, and only
				/// the first takes an explicit alternative ID.
				/// </summary>
				ICrossElementFieldListManager GetDomainCrossElementFieldListManager(string alternativeTypeName, int alternativeID, string domainElementTypeName, string fieldName);
				ICrossElementFieldListManager GetDomainCrossElementFieldListManager(string alternativeTypeName, string domainElementTypeName, string fieldName);
				bool SlowIsActiveElement(int elementID, string domainElementTypeName);
				bool IsValidElementID(ModelingElementType type, int elementID);
				bool DomainElementTypeExists(string domainElementTypeName);
				void SetErrorSource(string errorSource);
				void DisposeCaches();
				void UnloadControlCaches();
			}
		}
	}
}
