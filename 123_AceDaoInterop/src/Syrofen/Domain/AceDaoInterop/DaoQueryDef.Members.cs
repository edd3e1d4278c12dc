using System;
using System.Collections;

namespace Syrofen.Domain.DaoInterop
{
	/// <summary>
	/// The members of DaoQueryDef that its callers use: parameters,
	/// opening a recordset and running an action query.
	/// </summary>
	public partial class DaoQueryDef
	{
		private unsafe void DisposeInternal()
		{
			if (parametersCacheByName != null)
			{
				InteropLibrary.ReleaseCache(parametersCacheByName);
				parametersCacheByName = null;
			}
			if (pQueryDef != null)
			{
				Module1.QueryDef(pQueryDef)->Close();
				Module1.DeleteDaoQueryDef(pQueryDef, 1u);
				pQueryDef = null;
			}
		}

		public unsafe string QueryText
		{
			get { return Module1.QueryDef(pQueryDef)->SQL; }
		}

		/// <summary>
		/// Sets the parameter of that name (as the SQL writes it, e.g. "[@ID]"); each parameter is
		/// wrapped once.
		/// </summary>
		public unsafe void SetParameterValue(string name, object value)
		{
			if (parametersCacheByName == null)
				parametersCacheByName = new Hashtable(StringComparer.OrdinalIgnoreCase);
			DaoParameter parameter = (DaoParameter)parametersCacheByName[name];
			if (parameter == null)
			{
				parameter = new DaoParameter(Module1.GetDaoQueryDefParameter(pQueryDef, name));
				parametersCacheByName[name] = parameter;
			}
			parameter.Value = value;
		}

		public DaoRecordset OpenRecordset()
		{
			return OpenRecordset(RecordsetType.OpenDynaset);
		}

		public unsafe DaoRecordset OpenRecordset(RecordsetType type)
		{
			lastQueryText = QueryText;
			return new DaoRecordset(Module1.OpenDaoQueryRecordset(pQueryDef, (int)type), lastQueryText, database);
		}

		public unsafe void Execute()
		{
			lastQueryText = QueryText;
			Module1.ExecuteDaoQueryDef(pQueryDef);
		}
	}
}
