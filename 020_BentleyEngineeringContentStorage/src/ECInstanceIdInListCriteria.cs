using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.SelectionCriteria;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

using Bentley.Exceptions;

using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
	/// <summary>
	/// Class definition for an ECClass object instance criteria.  Specifies
	/// ECClass, list of instance ids, and to specific this must be a list
	/// of primary key instance Ids
	/// </summary>
	internal class ECInstanceIdInListCriteria : IECCriteria
	{
		/// <summary>
		/// Returns the list given to the constructor, not a copy, so callers may change the ids
		/// after construction.
		/// </summary>
		public IList<string> InstanceIds			{ get { return m_instanceIds; } }
		public IECClass ClassDefinition		{ get { return m_class; } }

		/// <summary>
		/// Is constructed with an ECClass and a list of instancesIds..
		/// </summary>
		/// <param name="ecClass">An ECClass instance.</param>
		/// <param name="instanceIds">a list of instance ids</param>
        public ECInstanceIdInListCriteria(IECClass ecClass, IList<string> instanceIds)
		{
			// The list is stored as given, so later changes by the caller show up in InstanceIds
			// and Dump.
			m_instanceIds = instanceIds;
			m_class = ecClass;
		}

        public ECInstanceIdInListCriteria(IECClass ecClass, string[] instanceIds)
        {
            // The array constructor copies into a new list, so later changes to the array have no
            // effect; a null array throws ArgumentNullException.
            m_instanceIds = new List<string>(instanceIds);
            m_class = ecClass;
        }

		#region ICloneable Members

		public IECCriteria Clone()
		{
            // Both clone paths always throw.
            throw new System.Exception("The method or operation is not implemented.");
		} //ECInstanceIdInListCriteria.Clone()

		object ICloneable.Clone()
		{
            throw new System.Exception("The method or operation is not implemented.");
		} //ECInstanceIdInListCriteria.ICloneable.Clone()

		#endregion

		#region IECDump Members

		/// <summary>
		/// Dumps the ECInstanceIdInListCriteria instance properties to stream output.
		/// Each line in the output will be prefixed with prefix.
		/// </summary>
		/// <param name="output">A stream to write to</param>
		/// <param name="prefix">Line prefix to stream</param>
		public void Dump(TextWriter output, String prefix)
		{
			output.WriteLine(prefix + GetType().Name);
			// The class definition must implement IECNamed, or the cast throws
			// InvalidCastException.
			output.WriteLine(prefix + "  ECClass:   " + ((IECNamed) ClassDefinition).Name);
			output.WriteLine(prefix + "  Instances: ");
			foreach (string instanceId in m_instanceIds)
			{
				output.Write(prefix);
				// Each id is right-aligned in a 50-character field after the prefix; longer ids
				// are written whole, not cut off.
				output.WriteLine("{0,50}", instanceId);
			} //foreach
		} //ECInstanceIdInListCriteria.Dump()

		#endregion

        private IList<string> m_instanceIds;
        private IECClass      m_class;

#pragma warning disable 436, 1570, 1591


	} //class ECInstanceIdInListCriteria
}
