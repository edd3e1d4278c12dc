/*
 * Wraps one native DAO property for reading: Name and Value go through Module1.Property, and Type
 * is cast to DaoType. Dispose deletes the native object once and leaves later calls as no-ops.
 */
using System;

namespace Syrofen.Domain.DaoInterop
{
	public class DaoProperty:IDisposable
	{
		unsafe internal DaoProperty(CDaoProperty* pProperty)
		{
			m_pProperty = pProperty;
		}
	
		unsafe private CDaoProperty* m_pProperty;

		public virtual void Dispose()
		{
			unsafe
			{
				if(m_pProperty != null)
				{
					CDaoProperty* temp = m_pProperty;
					if (temp != null)
					{
						Module1.DeleteDaoProperty(temp, 1u);
					}
					m_pProperty = null;
				}
			}
		}

		public string Name
		{
			get { unsafe { return Module1.Property(m_pProperty)->Name; } }
		}

		public DaoType Type
		{
			get { unsafe { return (DaoType)Module1.GetDaoPropertyType(m_pProperty); } }
		}

		public object Value
		{
			get { unsafe { return Module1.Property(m_pProperty)->Value; } }
		}
	}
}
