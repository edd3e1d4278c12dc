/*
 * Attribute definition for critical summary values that carries its own integer ID, because the
 * base constructor takes none. Each shorter constructor chains to the next one, passing null for
 * the formatter name, storage unit, validator, label key, category, notes key and default value it
 * omits.
 */
using System;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalSummaryAttributeDefinition : DisconnectedAttributeDefinition
	{
		#region Constructors

		public CriticalSummaryAttributeDefinition(int id, string name, Type type)
			:
			this(id, name, type, null)
		{
		}

		public CriticalSummaryAttributeDefinition(int id, string name, Type type, string formatterName)
			:
			this(id, name, type, formatterName, null, null)
		{
		}

		public CriticalSummaryAttributeDefinition(int id, string name, Type atype, string formatterName, Unit storageUnit, IChoiceValidater validater)
			:
			this(id, name, atype, formatterName, storageUnit, validater, null, null, null, null)
		{
		}

		public CriticalSummaryAttributeDefinition(int id, string name, Type type, string formatterName, Unit storageUnit,
			IChoiceValidater validater, string labelKey, string category, string notesKey, object defaultValue)
			:
			base(name, type, formatterName, storageUnit, validater, labelKey, category, notesKey, defaultValue)
		{
			// Stored here and returned by the overridden Id.
			m_id = id;
		}

		#endregion

		#region Public Properties

		public override int Id
		{
            get { return m_id; }
		}

		private int m_id;
		#endregion
	}
}
