using System;
using System.Reflection;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// This is a ECDouble that is setup to the getter field of double with
	/// a PropertyInfo structure for reading and writing.
	/// </summary>
	[Serializable]
	public class ECDoubleValueUsingPropertyInfo : ECDoubleValue
	{
		/// <summary>
		/// The value is not stored here; every read and write goes through m_propertyInfo to this
		/// object, so the value always reflects the target's current state.
		/// </summary>
		private object m_originalObject = null;
		private PropertyInfo m_propertyInfo = null;
		
		/// <summary>
		/// This is always false for this object
		/// </summary>
		public override bool IsNull
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the double value.
		/// </summary>
		public override double DoubleValue
		{
			get
			{
				// The unboxing cast is sound because the constructor accepts only properties of
				// type double.
				return (double) m_propertyInfo.GetValue(m_originalObject, null);
			}
			set
			{
				m_propertyInfo.SetValue(m_originalObject, value, null);
			}
		}

		/// <summary>
		/// Constructor for an ECDoubleValueUsingPropertyInfo.
		/// </summary>
		/// <param name="property">Property in the ECClass that defines this ECPropertyValue.</param>
		/// <param name="container">The value cotainer with this property.</param>
		/// <param name="original">Original field</param>
		/// <param name="propertyInfo">PropertyInfo corresponding to the field</param>
		public ECDoubleValueUsingPropertyInfo(IECProperty property, IECValueContainer container, object original, 
			PropertyInfo propertyInfo) :
			base(property, container, -1)
		{
			if (null == original)
				throw new ArgumentNullException("original");

			if (null == propertyInfo)
				throw new ArgumentNullException("propertyInfo");

			// The exact type must match; a float or int property is rejected here rather than
			// failing later during the unboxing cast.
			if(typeof(double) != propertyInfo.PropertyType)
				throw new ArgumentException(StringResourceManager.GetString("FieldTypeNotDouble"), "propertyInfo");

			m_originalObject = original;
			m_propertyInfo = propertyInfo;
		}
	}
}
