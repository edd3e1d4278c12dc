/*
 * Static helpers that walk the subtype tree of domain element types and sort element types by
 * their UI order index. One walk, recursive and given a dataset type, replaces base IDs with the
 * IDs of leaf types that have no sub element types. The other is iterative with a stack, is given
 * a dataset, and can also keep the inner types. The ordering methods read OrderIndex by casting
 * each element type to IModelingElementTypeUI, then sort the types or their IDs by it with
 * Array.Sort over parallel arrays.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;


namespace Syrofen.Domain
{
	public sealed class DomainElementTypeLibrary
    {
        /// <summary>
        /// Replaces each base ID by the leaf IDs beneath it, recursing depth-first in listed order;
        /// an ID with no subtypes is kept as it is. If 5 has subtypes 6 and 7, and 7 has subtype 8,
        /// then the input [5] gives [6, 8]. An ID reached through more than one base is added each
        /// time.
        /// </summary>
        public static HmIDCollection GetConcreteDomainElementTypeIDs(IDomainDataSetType domainDataSetType, HmIDCollection baseDomainElementTypeIDs)
        {
            HmIDCollection concreteDomainElementTypeIDs = new HmIDCollection();
            foreach (int baseDomainElementTypeID in baseDomainElementTypeIDs)
            {
                HmIDCollection subDomainElementTypeIDs = domainDataSetType.DomainElementType(baseDomainElementTypeID).SubElementTypes();
                if (subDomainElementTypeIDs.Count == 0)
                {
                    //Base and concrete are the same :)
                    concreteDomainElementTypeIDs.Add(baseDomainElementTypeID);
                }
                else
                {
                    concreteDomainElementTypeIDs.AddRange(GetConcreteDomainElementTypeIDs(domainDataSetType, subDomainElementTypeIDs));
                }
            }

            return concreteDomainElementTypeIDs;
        }

		/// <summary>
		/// Returns the Element Type ID and the sub types IDs of the specified element.
		/// </summary>
		/// <param name="domainDataSet">Object to search.</param>
		/// <param name="elementTypeId">ID of element to return with all subtypes</param>
		/// <param name="includeBaseTypes">Include the element type ID as well as the subtype IDs?</param>
		/// <returns>Element type ID and all subtypes</returns>
		public static HmIDCollection GetSubtypeIds(IDomainDataSet domainDataSet, int elementTypeId, bool includeBaseTypes)
		{
			HmIDCollection subtypes = new HmIDCollection();

			// Depth-first walk with a stack: subtypes are pushed in listed order and so popped in
			// reverse. If 5 has subtypes 6 and 7 and includeBaseTypes is true, the result is [5,
			// 7, 6].
			Stack<int> stack = new Stack<int>();
			
			stack.Push(elementTypeId);

			do
			{
				int currentTypeId = stack.Pop();

				HmIDCollection temp = domainDataSet.DomainDataSetType().DomainElementType(currentTypeId).SubElementTypes();
				// The non-short-circuit | gives the same result as || here. Leaf types are always
				// kept and inner types only when includeBaseTypes is set, and that includes the
				// starting ID, so a leaf start returns just itself.
				if ((temp.Count == 0) | includeBaseTypes)
				{
					subtypes.Add(currentTypeId);
				}

				foreach (int subTypeId in temp)
				{
					stack.Push(subTypeId);
				}
			}
			while (stack.Count > 0);

			return subtypes;
		}


        /// <summary>
        /// Returns 0 for a null dataset type or a null element type, so such IDs sort as order
        /// index 0. An element type that does not implement IModelingElementTypeUI throws
        /// InvalidCastException at the cast.
        /// </summary>
        public static int GetOrderIndex(IDomainDataSetType domainDataSetType, int domainElementTypeID)
        {
            if (domainDataSetType == null)
            {
                return 0;
            }

            IModelingElementTypeUI uiProperties = (IModelingElementTypeUI)domainDataSetType.DomainElementType(domainElementTypeID);
            if (uiProperties == null)
            {
                return 0;
            }

            return uiProperties.OrderIndex;
        }


        /// <summary>
        /// Sorts the IDs using their order indexes as keys: IDs [4, 9, 2] with order indexes [3, 1,
        /// 2] come back as [9, 2, 4]. Array.Sort is not stable, so IDs with equal order indexes may
        /// come back in any order.
        /// </summary>
        public static HmIDCollection GetOrderedDomainElementTypeIDs(IDomainDataSetType domainDataSetType, HmIDCollection domainElementTypeIDs)
        {
            int[] orderIndex = new int[domainElementTypeIDs.Count];
            for (int i = 0; i < domainElementTypeIDs.Count; i++)
            {
                orderIndex[i] = GetOrderIndex(domainDataSetType, domainElementTypeIDs[i]);
            }

            int[] ids = domainElementTypeIDs.ToArray();
            Array.Sort(orderIndex, ids);

            return new HmIDCollection(ids);
        }


        public static DomainElementTypeCollection GetOrderedDomainElementTypes(IDomainDataSet domainDataSet)
        {
            return GetOrderedDomainElementTypes(domainDataSet, false);
        }


        /// <summary>
        /// Copies the types into an array next to their order indexes and sorts both arrays
        /// together. The cast requires every element type to implement IModelingElementTypeUI.
        /// </summary>
        public static DomainElementTypeCollection GetOrderedDomainElementTypes(IDomainDataSet domainDataSet, bool includeBaseTypes)
        {
            DomainElementTypeCollection elementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(includeBaseTypes);

            IDomainElementType[] orderedElementTypes = new IDomainElementType[elementTypes.Count];

            int[] orderIndices = new int[elementTypes.Count];

            for (int i = 0; i < elementTypes.Count; i++)
            {
                orderedElementTypes[i] = elementTypes[i];
                IModelingElementTypeUI elementTypeUi = (IModelingElementTypeUI)elementTypes[i];
                orderIndices[i] = elementTypeUi.OrderIndex;
            }

            Array.Sort(orderIndices, orderedElementTypes);

            return new DomainElementTypeCollection(orderedElementTypes);
        }


        public static HmIDCollection GetOrderedDomainElementTypeIDs(IDomainDataSet domainDataSet)
        {
            return GetOrderedDomainElementTypeIDs(domainDataSet, false);
        }


        /// <summary>
        /// Projects the sorted types onto their Id values, keeping the order.
        /// </summary>
        public static HmIDCollection GetOrderedDomainElementTypeIDs(IDomainDataSet domainDataSet, bool includeBaseTypes)
        {
            DomainElementTypeCollection orderedElementTypes = GetOrderedDomainElementTypes(domainDataSet, includeBaseTypes);

            HmIDCollection orderedElementTypeIds = new HmIDCollection(orderedElementTypes.Count);
            foreach (IDomainElementType elementType in orderedElementTypes)
            {
                orderedElementTypeIds.Add(elementType.Id);
            }

            return orderedElementTypeIds;
        }


        /// <summary>
        /// Maps one fixed element type ID to another and returns every other ID unchanged;
        /// UpdateSupportElementTypeID does the same for a different pair.
        /// </summary>
        public static int UpdateElementTypeID(int originalElementTypeID)
        {
            if (originalElementTypeID == 11)
            {
                return 68;
            }
            else
            {
                return originalElementTypeID;
            }
        }
        public static int UpdateSupportElementTypeID(int originalElementTypeID)
        {
            if (originalElementTypeID == 7)
            {
                return 51;
            }
            else
            {
                return originalElementTypeID;
            }
        }
    }
}
