/*
 * Manages the elements of one domain element type. It returns fields by name, optionally within an
 * alternative type. It returns result fields per result record type, optionally per engine type,
 * along with the supported result fields and a delayed collection of element IDs.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDomainElementManager:IModelingElementManager,ISelectableManager {
     IDomainElementType DomainElementType();

	  IHmIDDelayedCollection DelayedElementIDs();

	  IField DomainElementField(string fieldName);
	  IField DomainElementField(string fieldName,string alternativeTypeName);

	  IField ResultField(string fieldName,string resultRecordTypeName);
	  IField ResultField(string fieldName, string numericalEngineTypeName, string resultRecordTypeName);

	  FieldCollection SupportedResultFields();
	  FieldCollection SupportedResultFields(string numericalEngineTypeName);

	  /// <summary>
	  /// Returns a list manager for one collection field and alternative ID, taking the sort and
	  /// filter contexts to apply.
	  /// </summary>
	  ICrossElementFieldListManager CrossElementFieldListManager(string collectionFieldName,string alternativeTypeName,
	  																		int alternativeID,SortContextCollection sortContexts,FilterContextCollection filterContexts);
   }
}
