using System;
using System.IO;
using System.Collections;

namespace Bentley.EngineeringContent.SelectionCriteria
    {
    /// <summary>
    /// Describes a query operation that uses multiple criteria combined in
    /// a logical operation such as AND or OR.
    /// </summary>
    [Serializable]
    public class ECCompoundCriteria :
        IECCompoundCriteria
        {
        /// <summary>
        /// Logical operation used to combine the ECCriteria in <see cref="CriteriaList"/>
        /// </summary>
        public virtual ECCombinationOperations CombinationOperator
            {
            get { return m_combinationOperator; }
            set { m_combinationOperator = value; }
            }

        /// <summary>
        /// Criteria that an instance must match, combined using
        /// <see cref="CombinationOperator"/>
        /// </summary>
        /// <remarks>
        /// This is a non-const container of smart type IECCriteria
        /// </remarks>
        public virtual IList CriteriaList
            {
            // The list has no setter but is mutable, so callers add and remove sub-criteria
            // directly; entries are cast to IECCriteria by Dump and Clone, so anything else put
            // here throws InvalidCastException there.
            get { return m_criteriaList; }
            }

        /// <summary>
        /// Creates an ECCompoundCriteria with the given logical operator
        /// </summary>
        /// <param name="combinationOperator">logical operator/operation used in combining CriteriaList</param>
        public ECCompoundCriteria (ECCombinationOperations combinationOperator)
            {
            m_combinationOperator = combinationOperator;
            // Starts empty; an empty compound list dumps as "NONE" and evaluates as matching
            // everything.
            m_criteriaList = new ArrayList ();
            }

        #region IECDump Members

        /// <summary>
        /// Prints the criteria state to the output, for debugging purposes
        /// </summary>
        /// <param name="output">output device</param>
        /// <param name="linePrefix">indent prefix to keep children in line</param>
        public virtual void Dump (TextWriter output, string linePrefix)
            {
            output.WriteLine (linePrefix + "IECCompoundCriteria.CombinationOpertor = <" + CombinationOperator + ">");
            output.WriteLine (linePrefix + "Component Criteria:");
            if (0 < CriteriaList.Count)
                {
                int subcriteriaIndex = 0;
                foreach (IECCriteria subCriteria in CriteriaList)
                    {
                    // The index is printed so each sub-criteria's nested dump can be told apart;
                    // sub-criteria are indented four spaces, two past their index line.
                    output.WriteLine (linePrefix + "  IECCompoundCriteria.CriteriaList [ " + subcriteriaIndex + " ]:");
                    subCriteria.Dump (output, linePrefix + "    ");
                    ++subcriteriaIndex;
                    }
                }
            else
                {
                output.WriteLine (linePrefix + "  NONE");
                }
            }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Produces a sliced version of the object, disguising the object's static
        /// ECType as object instead of ECCompoundCriteria. For object-slicing clarification
        /// see IECCriteria.Clone()
        /// </summary>
        /// <returns>sliced (object typecast) clone of the object
        /// </returns>
        object ICloneable.Clone ()
            {
            return this.Clone ();
            }

        #endregion


        #region IECCriteria Members
        /// <summary>
        /// Some derived ECCriteria classes are cloneable. Because ADO.NET requires clone functions to return
        /// IECCriteria, we have a virtual IECCriteria Clone for use with ADO.NET or other code that deals with ECCriteria.
        /// For code that uses the class statically, we have a statically typed Clone that does the same thing on the static
        /// type of the object.
        /// </summary>
        /// <returns>cloned, statically type-sliced (i.e. IECCriteria) version of the object
        /// </returns>
        IECCriteria IECCriteria.Clone()
            {
            return this.Clone ();
            }
        #endregion

        /// <summary>
        /// Produces a statically sliced version of the object, disguising the object's static
        /// ECType as IECCompoundCriteria instead of ECCompoundCriteria. For object-slicing clarification
        /// see IECCriteria.Clone()
        /// </summary>
        /// <returns>IECCompoundCriteria sliced (object typecast) clone of the object
        /// </returns>
        public virtual IECCompoundCriteria Clone ()
            {
            ECCompoundCriteria clonedCriteria = new ECCompoundCriteria(this.CombinationOperator);
            // Deep copy: each sub-criteria is cloned through its own Clone, so a child whose Clone
            // returns null adds a null entry to the clone's list.
            foreach (IECCriteria subCriteria in this.CriteriaList)
                {
                // Added in the same order, so the clone evaluates children in the original order.
                clonedCriteria.CriteriaList.Add (subCriteria.Clone ());
                }

            return clonedCriteria;
            }

        // members
        private ECCombinationOperations m_combinationOperator;
        private IList m_criteriaList;
        }
    }
