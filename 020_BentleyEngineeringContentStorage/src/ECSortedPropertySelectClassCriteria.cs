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
    /// Class definition for an ECClass object instance criteria.
	/// </summary>
    /// <remarks>
    ///   <para>
    ///   ECSortedPropertySelectClassCriteria is a helper class to combine IECSortedClassCriteria and
    ///   IECPropertySelectClassCriteria.  This is necessary to build exactly the right selector.
    ///   </para>
    /// </remarks>
#pragma warning disable 436, 1570, 1591

	internal class ECSortedPropertySelectClassCriteria : IECPropertySelectClassCriteria, IECSortedClassCriteria
	{
		/// <summary>
		/// Is constructed with an ECSortedClassCriteria and ECClassPropertySelectCriteria.
		/// </summary>
		/// <param name="sorted">An ECSortedClassCriteria instance.</param>
		/// <param name="propertySelect">An ECClassPropertySelectCriteria instance.</param>
		public ECSortedPropertySelectClassCriteria
		(
			IECSortedClassCriteria			sorted,
			IECPropertySelectClassCriteria	propertySelect
		)
		{
			// Both criteria are held by reference and never checked for null; a null one throws on
			// first use of a member that delegates to it.
			m_propertySelect = propertySelect;
			m_sorted = sorted;
		}

		#region IECPropertySelectCriteria Members

		/// <summary>
		/// List of ECProperty names for property selection.
		/// </summary>
		public IList PropertiesToInclude
		{
			// Property selection, distinct flag and dump read through to the wrapped criteria, so
			// changes to those objects show here too.
			get { return m_propertySelect.PropertiesToInclude; }
		}

		/// <summary>
		/// Should data be retrieved with distinct selection.
		/// </summary>
		public bool Distinct
		{
			get { return m_propertySelect.Distinct; }
			// Setting Distinct writes through to the wrapped property-select criteria, changing it
			// for every other holder of that object.
			set { m_propertySelect.Distinct = value; }
		}

		#endregion

		#region IECClassCriteria Members

		/// <summary>
		/// This determines the type of ECClass criteria comparison being requested.
		/// </summary>
		public IECClass ClassDefinition
		{
			// The class definition comes only from the sorted criteria, which must also implement
			// IECClassCriteria or the cast throws InvalidCastException.
			get { return ((IECClassCriteria) m_sorted).ClassDefinition; }
            // Assigning a class definition always throws, so the class can only be changed on the
            // wrapped sorted criteria.
            set { throw new System.Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// Every clone path on this type throws, so code that copies criteria cannot be used with
		/// it.
		/// </summary>
		IECClassCriteria IECClassCriteria.Clone()
		{
            throw new System.Exception("The method or operation is not implemented.");
		} //ECSortedPropertySelectClassCriteria.IECClassCriteria.Clone()

        IECCriteria IECCriteria.Clone()
        {
            throw new System.Exception("The method or operation is not implemented.");
        } //ECSortedPropertySelectClassCriteria.IECCriteria.Clone()

        #endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
            throw new System.Exception("The method or operation is not implemented.");
		} //ECSortedPropertySelectClassCriteria.ICloneable.Clone()

		#endregion

		#region IECDump Members

		/// <summary>
		/// Dumps the sorted and property select criteria to stream output.
		/// Each line in the output will be prefixed with linePrefix.
		/// </summary>
		/// <param name="output">A stream to write to.</param>
		/// <param name="linePrefix">Line prefix to stream.</param>
		public void  Dump(TextWriter output, string linePrefix)
		{
			((IECDump) m_sorted).Dump(output, linePrefix);
			((IECDump) m_propertySelect).Dump(output, linePrefix);
		} //ECSortedPropertySelectClassCriteria.Dump()

		#endregion

		#region IECSortedClassCriteria Implementation

		/// <summary>
		/// This provides a list of ECPropertySortCriteria to support requested sorting.
		/// </summary>
		public IList SortInfo
		{
			// Sort order comes only from the wrapped sorted criteria.
			get { return m_sorted.SortInfo; }
		}
		
		#endregion // IECSortedClassCriteria Implementation
		
		IECSortedClassCriteria	m_sorted;
		IECPropertySelectClassCriteria	m_propertySelect;

	} //class ECSortedPropertySelectClassCriteria
}
