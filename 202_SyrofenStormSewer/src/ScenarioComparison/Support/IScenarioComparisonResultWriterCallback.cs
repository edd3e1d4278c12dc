#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

#endregion

namespace Syrofen.StormSewer.ScenarioComparison.Support
{
   /// <summary>
   /// Declares three overloads for writing alternative results in a scenario comparison, and each
   /// takes an alternative type id, a field type and a progress indicator. Two of them take element
   /// identifiers paired with int lists, a map of which collection fields already had differences
   /// written, and an optional index in a parent collection. Only the first of these two also takes
   /// the field type of the parent collection. The third overload takes a plain
   /// ElementIdentifierCollection and none of those extras.
   /// </summary>
   public interface IScenarioComparisonResultWriterCallback
   {
      void WriteAlternativeResults(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IFieldType parentCollectionFieldType, IProgressIndicator progress);

      void WriteAlternativeResults(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IProgressIndicator progress);

      void WriteAlternativeResults(ElementIdentifierCollection elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IProgressIndicator progress);
   }
}
