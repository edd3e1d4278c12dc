using Bentley.Ogc;

namespace Bentley.Geospatial
{
	/// <summary>
	/// Concrete implementation of IOgcIdentifier. The key is the authority name and the authority
	/// code joined by a colon ("EPSG:4326"), or the code alone when there is no authority name;
	/// setting the key splits it again at its first colon.
	/// </summary>
	public class CIdentifier : IOgcIdentifier
	{
		public CIdentifier()
		{
			m_authorityName = string.Empty;
			m_authorityCode = string.Empty;
			m_key = string.Empty;
		}

		public CIdentifier(CIdentifier identifier)
		{
			m_authorityName = identifier.m_authorityName;
			m_authorityCode = identifier.m_authorityCode;
			m_key = identifier.m_key;
		}

		public virtual string Key
		{
			get { return GetKey(); }
			set { SetKey(value); }
		}

		public virtual string GetKey()
		{
			return m_key;
		}

		public virtual bool SetKey(string key)
		{
			int separator = key.IndexOf(KeySeparator);
			m_authorityName = separator < 0 ? string.Empty : key.Substring(0, separator);
			m_authorityCode = separator < 0 ? key : key.Substring(separator + 1);
			m_key = key;
			return true;
		}

		public virtual string AuthorityName
		{
			get { return GetAuthorityName(); }
			set { SetAuthorityName(value); }
		}

		public virtual string GetAuthorityName()
		{
			return m_authorityName;
		}

		public virtual bool SetAuthorityName(string authorityName)
		{
			m_authorityName = authorityName ?? string.Empty;
			BuildKey();
			return true;
		}

		public virtual string AuthorityCode
		{
			get { return GetAuthorityCode(); }
			set { SetAuthorityCode(value); }
		}

		public virtual string GetAuthorityCode()
		{
			return m_authorityCode;
		}

		public virtual bool SetAuthorityCode(string authorityCode)
		{
			m_authorityCode = authorityCode ?? string.Empty;
			BuildKey();
			return true;
		}

		public virtual object Clone()
		{
			return new CIdentifier(this);
		}

		private void BuildKey()
		{
			m_key = m_authorityName.Length == 0 ? m_authorityCode : m_authorityName + KeySeparator + m_authorityCode;
		}

		private const char KeySeparator = ':';

		private string m_authorityName;
		private string m_authorityCode;
		private string m_key;
	}
}
