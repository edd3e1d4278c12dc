using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.SelectionCriteria
{
	/// <summary>
	/// Helper methods responsible for creating a Select clause of a Content Query.
	/// </summary>
    public static class SelectClauseHelper
    {
		/// <summary>
		/// Creates an <see cref="IECPropertySelectClassCriteria"/> instance that is used to select all properties of a given class.
		/// </summary>
		/// <param name="searchClass">The actual <see cref="IECClass"/> instance representing the class that is to returned from the query.</param>
		/// <param name="schema">The actual <see cref="IECSchema"/> instance that contains <paramref name="searchClass"/>.</param>
		/// <param name="includeDerivedProperties">If true, joined and geometric properties of this class are included in the selection.</param>
		/// <returns>An <see cref="IECPropertySelectClassCriteria"/> that selects the names of the properties of <paramref name="searchClass"/>.</returns>
		public static IECPropertySelectClassCriteria CreateSelectAllPropertiesSelectClause(IECClass searchClass, IECSchema schema, bool includeDerivedProperties)
        {
            // The schema argument is never read; the single flag controls both joined and
            // geometric properties.
            return CreateSelectAllPropertiesSelectClause (searchClass, includeDerivedProperties, includeDerivedProperties);
        }

		/// <summary>
		/// Builds a select clause for exactly the given properties, by name, in the order passed.
		/// Throws on a null class or array; an empty array adds no names.
		/// </summary>
		public static IECPropertySelectClassCriteria CreateSelectClause(IECClass searchClass, bool selectDistinctValues, params IECProperty[] selectedProperties)
        {
            ArgumentChecker.ThrowIfNull (searchClass, "searchClass");
            ArgumentChecker.ThrowIfNull (selectedProperties, "selectedProperties");

            IECPropertySelectClassCriteria propertySelect = new ECPropertySelectClassCriteria (searchClass);
            propertySelect.Distinct = selectDistinctValues;
            // A null element in the array throws here when its Name is read.
            foreach (IECProperty prop in selectedProperties)
            {
                propertySelect.PropertiesToInclude.Add (prop.Name);
            }

            return propertySelect;
        }

		/// <summary>
		/// Selects every property of the class, optionally dropping geometric and joined ones; each
		/// flag is checked independently.
		/// </summary>
		public static IECPropertySelectClassCriteria CreateSelectAllPropertiesSelectClause(IECClass searchClass, bool includeJoinProperties, bool includeGeometricProperties)
        {
            ArgumentChecker.ThrowIfNull (searchClass, "searchClass");
            
            IECPropertySelectClassCriteria propertySelect = new ECPropertySelectClassCriteria(searchClass);
            // Properties keep the class's enumeration order; a property that is both geometric and
            // joined is dropped if either flag is false.
            foreach (IECProperty prop in searchClass)
            {
                if (!includeGeometricProperties && GeometricPropertyManager.IsGeometricProperty (prop))
                {
                    continue;
                }
                if (!includeJoinProperties && ECJoinManager.IsJoinedProperty (prop))
                {
                    continue;
                }
                propertySelect.PropertiesToInclude.Add (prop.Name);
            }

            return propertySelect;
        }
	}
}
