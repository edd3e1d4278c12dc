using System;
using System.Collections;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
	/// <summary>
	/// Concrete implementation of IOgcDescribedObject: an identifier with a name, a description and
	/// aliases, which tells its listeners when its content changes. Derived classes override
	/// IsComplete and Clone.
	/// </summary>
	public class CDescribedObject : CIdentifier, IOgcDescribedObject
	{
		public CDescribedObject()
		{
			m_name = string.Empty;
			m_description = string.Empty;
			m_aliases = new ArrayList();
		}

		/// <summary>
		/// Copies the name, the description and the key; the alias identifiers are shared.
		/// </summary>
		public CDescribedObject(CDescribedObject describedObject)
			: base(describedObject)
		{
			m_name = describedObject.m_name;
			m_description = describedObject.m_description;
			m_dataSource = describedObject.m_dataSource;
			m_deprecated = describedObject.m_deprecated;
			m_aliases = new ArrayList(describedObject.m_aliases);
		}

		/// <summary>
		/// Raised by AdviseContentModified after a change of content.
		/// </summary>
		public event EventHandler ContentModified;

		public virtual string Name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		public virtual string GetName()
		{
			return m_name;
		}

		public virtual bool SetName(string name)
		{
			m_name = name;
			AdviseContentModified();
			return true;
		}

		public virtual string Description
		{
			get { return GetDescription(); }
			set { SetDescription(value); }
		}

		public virtual string GetDescription()
		{
			return m_description;
		}

		public virtual bool SetDescription(string description)
		{
			m_description = description;
			AdviseContentModified();
			return true;
		}

		public virtual bool SetDataSource(string dataSource)
		{
			m_dataSource = dataSource;
			AdviseContentModified();
			return true;
		}

		public virtual bool SetDeprecated(bool deprecated)
		{
			m_deprecated = deprecated;
			AdviseContentModified();
			return true;
		}

		/// <summary>
		/// Adds an alias unless one with the same key is there already.
		/// </summary>
		public virtual bool AddAlias(IOgcIdentifier alias)
		{
			foreach (IOgcIdentifier existing in m_aliases)
			{
				if (string.Equals(existing.GetKey(), alias.GetKey(), StringComparison.Ordinal))
					return false;
			}
			m_aliases.Add(alias);
			AdviseContentModified();
			return true;
		}

		public virtual uint CountAlias()
		{
			return (uint)m_aliases.Count;
		}

		public virtual IOgcIdentifier GetAlias(uint index)
		{
			return (IOgcIdentifier)m_aliases[(int)index];
		}

		/// <summary>
		/// A described object is complete when it has a name; the missing name is reported in
		/// pio_pErrors when a list is given.
		/// </summary>
		public virtual bool IsComplete(ArrayList pio_pErrors)
		{
			bool complete = !string.IsNullOrEmpty(m_name);
			if (!complete && pio_pErrors != null)
			{
				pio_pErrors.Add(new OgcError(OgcError.ErrorType.MissingComponent, OgcError.Severity.SEVERITYA_ERROR,
					(int)OgcErrorBaseTypeNameProvider.ComponentType.DescribedObject, GetKey(),
					(int)OgcErrorBaseTypeNameProvider.ComponentType.DescribedObject, GetKey(), "Name"));
			}
			return complete;
		}

		public virtual bool IsComplete()
		{
			return IsComplete(null);
		}

		public override object Clone()
		{
			return new CDescribedObject(this);
		}

		/// <summary>
		/// Tells the listeners of ContentModified that this object changed.
		/// </summary>
		protected void AdviseContentModified()
		{
			ContentModified?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Fills what this object lacks (key, name, description) from describedObject; with
		/// pi_CopyOptionals its aliases are added as well.
		/// </summary>
		protected bool CompleteWithData(IOgcDescribedObject describedObject, bool pi_CopyOptionals, ArrayList pio_pErrors)
		{
			if (string.IsNullOrEmpty(GetKey()) && !string.IsNullOrEmpty(describedObject.GetKey()))
				SetKey(describedObject.GetKey());
			if (string.IsNullOrEmpty(m_name))
				m_name = describedObject.GetName();
			if (string.IsNullOrEmpty(m_description))
				m_description = describedObject.GetDescription();
			if (pi_CopyOptionals)
			{
				for (uint i = 0; i < describedObject.CountAlias(); i++)
					AddAlias(describedObject.GetAlias(i));
			}
			AdviseContentModified();
			return true;
		}

		/// <summary>
		/// Two described objects are equivalent when their keys are equal, or, when either has no
		/// key, their names; the difference is reported in pio_pErrors when a list is given.
		/// </summary>
		protected bool IsEquivalentToData(IOgcDescribedObject describedObject, ArrayList pio_pErrors)
		{
			bool byKey = !string.IsNullOrEmpty(GetKey()) && !string.IsNullOrEmpty(describedObject.GetKey());
			bool equivalent = byKey
				? string.Equals(GetKey(), describedObject.GetKey(), StringComparison.Ordinal)
				: string.Equals(m_name, describedObject.GetName(), StringComparison.Ordinal);
			if (!equivalent && pio_pErrors != null)
			{
				pio_pErrors.Add(new OgcError(OgcError.ErrorType.DifferentPropertyValue, OgcError.Severity.SEVERITYA_ERROR,
					(int)OgcErrorBaseTypeNameProvider.ComponentType.DescribedObject, GetKey(),
					(int)OgcErrorBaseTypeNameProvider.ComponentType.DescribedObject, describedObject.GetKey(), byKey ? "Key" : "Name"));
			}
			return equivalent;
		}

		public void ReleaseResources()
		{
			GC.SuppressFinalize(this);
		}

		private string m_name;
		private string m_description;
		private string m_dataSource;
		private bool m_deprecated;
		private ArrayList m_aliases;
	}
}
