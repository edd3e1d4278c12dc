using System;
using System.Collections.Generic;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>This class contains static utility methods for use with eci criteria.</summary>
    public sealed class ECCriteriaHelper
    {
        /// <summary>
        /// Delegate to be called by <see cref="ECCriteriaHelper.ContainsInstanceReferenceCriteriaOnly(IECCriteria, IsInstanceReferenceCriteria, out int)"/>.
        /// </summary>
        /// <param name="criteria">The eci criteria to be queried.</param>
        /// <returns>
        /// Return true if the ECInstanceReferenceCriteria includes the given <see cref="IECInstanceReferenceCriteria"/>.
        /// </returns>
        public delegate bool IsInstanceReferenceCriteria (IECCriteria criteria);

        /// <summary>
        /// Test whether a ECInstanceReferenceCriteria includes only references to ECInstances (<see cref="IECInstanceReferenceCriteria"/> and <see cref="IECClassCriteria"/>).
        /// </summary>
        /// <param name="criteria">The ECInstanceReferenceCriteria to be queried.</param>
        /// <param name="count">The count of <see cref="IECInstanceReferenceCriteria"/> found in the given ECInstanceReferenceCriteria.</param>
        /// <returns>
        /// True if the ECInstanceReferenceCriteria includes only references to ECInstances, otherwise false.
        /// </returns>
        public static bool ContainsInstanceReferenceCriteriaOnly (IECCriteria criteria, out int count)
        {
            return ECCriteriaHelper.ContainsInstanceReferenceCriteriaOnly (criteria, null, out count);
        }

        /// <summary>
        /// Test whether a ECInstanceReferenceCriteria includes only references to ECInstances (<see cref="IECInstanceReferenceCriteria"/> and <see cref="IECClassCriteria"/>).
        /// </summary>
        /// <param name="criteria">The ECInstanceReferenceCriteria to be queried.</param>
        /// <param name="isInstRefCrit">A delegate that test whether the ECInstanceReferenceCriteria includes the given <see cref="IECInstanceReferenceCriteria"/>.</param>
        /// <param name="count">The count of <see cref="IECInstanceReferenceCriteria"/> found in the given ECInstanceReferenceCriteria.</param>
        /// <returns>
        /// True if the ECInstanceReferenceCriteria includes only references to ECInstances, otherwise false.
        /// </returns>
        public static bool ContainsInstanceReferenceCriteriaOnly (IECCriteria criteria, IsInstanceReferenceCriteria isInstRefCrit, out int count)
        {
            // The out count is reset first so every early return reports zero unless references
            // were actually counted below.
            count = 0;
            // A supplied delegate fully replaces the type test; when it is given, a plain
            // IECInstanceReferenceCriteria is not recognised unless the delegate says so.
            if ((null != isInstRefCrit && isInstRefCrit (criteria))
            ||  (null == isInstRefCrit && criteria is IECInstanceReferenceCriteria))
            {
                // A single reference criteria at the top level counts as valid but leaves count at
                // zero, so callers cannot rely on count being at least one here.
                return true;
            }

            IECCompoundCriteria comp = criteria as IECCompoundCriteria;
            if (null != comp)
            {
                foreach (IECCriteria it in comp.CriteriaList)
                {
                    // Nested compounds are checked first so their references are added to this
                    // total and any foreign criteria inside them fails the whole test.
                    if (it is IECCompoundCriteria)
                    {
                        int myCount = 0;
                        bool rc = ContainsInstanceReferenceCriteriaOnly (it, isInstRefCrit, out myCount);

                        if (!rc)
                            return false;

                        count += myCount;
                    }
                    else if ((null != isInstRefCrit && isInstRefCrit (it))
                         ||  (null == isInstRefCrit && it is IECInstanceReferenceCriteria))
                    {
                        ++count;
                    }
                    else if (!(it is IECClassCriteria))
                    {
                        return false;
                    }
                }

                // A compound holding only class criteria, or nothing at all, yields false because
                // no reference was found.
                return 0 < count;
            }

            // Any criteria that is neither a reference nor a compound is rejected.
            return false;
        }

        /// <summary>
        /// Enumerate the <see cref="IECInstanceReference"/>'s from any <see cref="IECInstanceReferenceCriteria"/>'s
        /// included in the given <see cref="IECCriteria"/>.
        /// </summary>
        /// <param name="criteria">The criteria to be queried.</param>
        /// <returns>
        /// An ordered sequence of <see cref="IECInstanceReference"/>.
        /// </returns>
        public static IEnumerable<IECInstanceReference> GetInstanceReferences (IECCriteria criteria)
        {
            // References are yielded in list order, depth first through nested compounds; any
            // other criteria kind is silently skipped, so an unmatched input yields an empty
            // sequence.
            if (criteria is IECInstanceReferenceCriteria)
            {
                IECInstanceReferenceCriteria instRefCrit = (IECInstanceReferenceCriteria) criteria;
                yield return instRefCrit.InstanceReference;
            }
            else if (criteria is IECCompoundCriteria)
            {
                IECCompoundCriteria comp = (IECCompoundCriteria) criteria;

                foreach (IECCriteria it in comp.CriteriaList)
                {
                    if (it is IECInstanceReferenceCriteria)
                    {
                        IECInstanceReferenceCriteria instRefCrit = (IECInstanceReferenceCriteria) it;
                        yield return instRefCrit.InstanceReference;
                    }
                    else if (it is IECCompoundCriteria)
                    {
                        foreach (IECInstanceReference instRef in GetInstanceReferences (it))
                        {
                            yield return instRef;
                        }
                    }
                }
            }
        }
    }
}
