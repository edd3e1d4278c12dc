/*
 * Describes a report for one element editor model by choosing which of its field definitions
 * appear in the report. The channel collection field always comes first, and the RoughnessType
 * field's value then decides whether bank and channel roughness fields follow. Dispose drops both
 * references, after which ElementLabel and ReportFieldDefinitions throw NullReferenceException.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	public class IrregularSectionReportEditorModel : IReportEditorModel
	{
		private IDomainElementEditorModel m_DomainElementEditorModel;
		private string m_name;

		//-------------------------------------------------------------------
		// **** IReportEditorModel Methods ****
		//-------------------------------------------------------------------
		#region IReportEditorModel Methods

		public IrregularSectionReportEditorModel(string astringName, IDomainElementEditorModel aDomainElementEditorModel)
		{
			m_DomainElementEditorModel = aDomainElementEditorModel;
			m_name = astringName;
		}

		public string ElementLabel
		{
			get { return m_DomainElementEditorModel.Label; }
		}

		public IDomainElementEditorModel DomainEditorModel
		{
			get { return m_DomainElementEditorModel; }
		}


		public string ReportTypeKey
		{
			get
			{
				return "IrregularSectionReport";
			}
		}

		public IList ReportFieldDefinitions()
		{
			IList fieldlist = new ArrayList();
			fieldlist.Add(m_DomainElementEditorModel.FieldDefinitionNamed("IrregularChannelCollection"));
			IBindingFieldDefinition dfd = (IBindingFieldDefinition)m_DomainElementEditorModel.FieldDefinitionNamed("RoughnessType");
			// The value is unboxed as int, so it must hold a boxed int; values other than 3 and 4
			// add nothing beyond the collection field.
			switch ((int)dfd.Value)
			{
				case 3:  // use Manning's n

					//there really isn't any field parameters associated with the manningsn, so
					//no change..

					break;
				case 4:  // use banksmanning's n

					// With RoughnessType 4 the list holds six entries: the collection, then left
					// n, left station, right n, right station and channel n, in that order.
					fieldlist.Add(m_DomainElementEditorModel.FieldDefinitionNamed("BankChannelType_LeftManningsN"));
					fieldlist.Add(m_DomainElementEditorModel.FieldDefinitionNamed("IrregularChannelType_LeftBankStation"));
					fieldlist.Add(m_DomainElementEditorModel.FieldDefinitionNamed("BankChannelType_RightManningsN"));
					fieldlist.Add(m_DomainElementEditorModel.FieldDefinitionNamed("IrregularChannelType_RightBankStation"));
					fieldlist.Add(m_DomainElementEditorModel.FieldDefinitionNamed("BankChannelType_ChannelManningsN"));

					break;
			}


			return fieldlist;
		}


		#endregion


		//-------------------------------------------------------------------
		// **** INamable Methods ****
		//-------------------------------------------------------------------
		#region INamable Methods

		public string Name
		{
			get { return m_name; }
		}

		#endregion


		#region IDisposable Members

		public void Dispose()
		{
			m_DomainElementEditorModel = null;
			m_name = null;
		}

		#endregion
	}
}
