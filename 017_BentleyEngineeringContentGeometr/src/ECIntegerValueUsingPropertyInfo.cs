using System;
using System.Reflection;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// This is a ECInteger that is setup to the getter field of int with
	/// a PropertyInfo structure for reading and writing.
	/// </summary>
	[Serializable]
	public class ECIntegerValueUsingPropertyInfo : ECIntegerValue
	{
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
		/// Gets or sets the int value.
		/// </summary>
		public override int IntValue
		{
			get
			{
				// The unboxing cast is sound because the constructor accepts only properties of
				// type int.
				return (int) m_propertyInfo.GetValue(m_originalObject, null);
			}
			set
			{
				m_propertyInfo.SetValue(m_originalObject, value, null);
			}
		}

		/// <summary>
		/// Constructor for an ECIntegerValueUsingPropertyInfo.
		/// </summary>
		/// <param name="property">Property in the ECClass that defines this ECPropertyValue.</param>
		/// <param name="container">The value cotainer with this property.</param>
		/// <param name="original">Original field</param>
		/// <param name="propertyInfo">PropertyInfo corresponding to the field</param>
		public ECIntegerValueUsingPropertyInfo(IECProperty property, IECValueContainer container, object original, 
			PropertyInfo propertyInfo) :
			base(property, container, -1)
		{
			if (null == original)
				throw new ArgumentNullException("original");

			if (null == propertyInfo)
				throw new ArgumentNullException("propertyInfo");

			// The exact type must be int; long, short or enum properties are rejected.
			if(typeof(int) != propertyInfo.PropertyType)
				throw new ArgumentException(StringResourceManager.GetString("FieldTypeNotInteger"), "propertyInfo");

			m_originalObject = original;
			m_propertyInfo = propertyInfo;
		}
	}
}
