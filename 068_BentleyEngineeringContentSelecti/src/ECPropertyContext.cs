using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECPropertyContext class is used to represent search property context information.
    /// </summary>
    [Serializable]
    public class ECPropertyContext : IECPropertyContext, Bentley.ECObjects.IECDump
    {
        private String m_contextName;
        private IECPropertyContext m_parentContext;

        /// <summary>Name of this context to be associated with a query property. Cannot be longer than 64 characters. </summary>
        public virtual String ContextName
        {
            get { return m_contextName; }
            set { m_contextName = value; }
        }

        /// <summary>Pointer to the parent context of this object also an instance of the <see cref="IECPropertyContext"/> interface.</summary>
        public virtual Bentley.EngineeringContent.SelectionCriteria.IECPropertyContext ParentContext
        {
            get { return m_parentContext; }
            set { m_parentContext = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="contextName">Name of the context to associated with this property context.</param>
        public ECPropertyContext (String contextName)
        {
            // Null and empty names are rejected separately so callers get the matching exception
            // type.
            if (null == contextName)
                throw new ArgumentNullException ("contextName");

            if (String.Empty == contextName)
                throw new ArgumentException (SelectionCriteria.StringResourceManager.GetString ("EmptyStringParameter"), "contextName");

            m_contextName = contextName;
            m_parentContext = null;
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public virtual void Dump (TextWriter output, String linePrefix)
        {
            output.WriteLine (linePrefix + "IECPropertyContext.ContextName = <" + ContextName + ">");

            output.WriteLine (linePrefix + "IECPropertyContext.ParentContext:");
            if (ParentContext == null)
            {
                output.WriteLine (linePrefix + "  NULL");
            }
            else
            {
                // Parents are dumped recursively with deeper indentation, so a cycle in
                // ParentContext would never end.
                ParentContext.Dump (output, linePrefix + "  ");
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public virtual IECPropertyContext Clone()
        {
            ECPropertyContext newPropertyContext = new ECPropertyContext (ContextName);
            if (ParentContext != null)
                newPropertyContext.ParentContext = ParentContext.Clone();

            return newPropertyContext;
        }
        #endregion
    }
}
