using System;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.SelectionCriteria
    {
    /// <summary>
    /// Describes a query operation to find instances of a specific ECClass
    /// </summary>
    /// <remarks>
    /// Note that by default queries are polymorphic, restricting a query to a ECClass restricts it
    /// to instances of the ECClass as well as instances that are derived from the given ECClass.
    /// </remarks>
    [Serializable]
    public class ECClassCriteria :
        IECClassCriteria
        {
        /// <summary>
        /// Retrieves or sets the ECClass that all instances returned from
        /// the query must be derived from or instances of.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If no other criteria are provided, and the
        /// schema to search within is not specified, this value must be set
        /// for the query to be valid.
        /// </para>
        /// </remarks>
        public virtual IECClass ClassDefinition
            {
            get { return m_classDefinition; }
            // Null is accepted here and by the constructor, but Dump dereferences ClassDefinition,
            // and the evaluator reads ClassDefinition.Name, so both throw when it is null.
            set { m_classDefinition = value; }
            }

        /// <summary>
        /// Creates an ECClassCriteria with the given state
        /// </summary>
        /// <param name="classDefinition">class for the criteria</param>
        public ECClassCriteria (IECClass classDefinition)
            {
            m_classDefinition = classDefinition;
            }

        #region IECDump Members

        /// <summary>
        /// Prints the criteria state to the output, for debugging purposes
        /// </summary>
        /// <param name="output">output device</param>
        /// <param name="linePrefix">indent prefix to keep children in line</param>
        public virtual void Dump (TextWriter output, string linePrefix)
            {
            output.WriteLine (linePrefix + "IECClassCriteria.ClassDefinition:");
            // The class dumps with two extra spaces so it nests under the heading line.
            ClassDefinition.Dump (output, linePrefix + "  ");
            }

        #endregion

        #region ICloneable Members
        /// <summary>
        /// Produces a sliced version of the object, disguising the object's static
        /// ECType as object instead of IECClassCriteria. For object-slicing clarification
        /// see IECCriteria.Clone()
        /// </summary>
        /// <returns>sliced (object typecast) clone of the object
        /// </returns>
        object ICloneable.Clone ()
            {
            // Routes the untyped clone through the public virtual Clone so overrides apply.
            return this.Clone ();
            }
        #endregion
        
        #region IECCriteria Members
        /// <summary>
        /// Some derived ECCriteria classes are cloneable. Because ADO.NET requires clone functions to return
        /// IECCriteria, we have a virtual IECCriteria Clone() for use with ADO.NET or other code that deals with ECCriteria.
        /// For code that uses the class statically, we have a statically typed Clone() that does the same thing on the static
        /// type of the object.
        /// </summary>
        /// <returns>cloned, statically type-sliced (i.e. IECCriteria) version of the object
        /// </returns>
        IECCriteria IECCriteria.Clone()
            {
            // Same forwarding as the ICloneable member, typed for callers that deal with
            // IECCriteria.
            return this.Clone ();
            }

        /// <summary>
        /// Produces a statically sliced version of the object, disguising the object's static
        /// ECType as IECClassCriteria instead of ECClassCriteria. For object-slicing clarification
        /// see IECCriteria.Clone()
        /// </summary>
        /// <returns>IECClassCriteria sliced (object typecast) clone of the object
        /// </returns>
        public virtual IECClassCriteria Clone ()
            {
            // The clone shares the same IECClass reference; the class definition itself is not
            // copied.
            ECClassCriteria clonedCriteria = new ECClassCriteria (this.ClassDefinition);
            return clonedCriteria;
            }
        #endregion

        // members
        private IECClass m_classDefinition;
        }
    }
