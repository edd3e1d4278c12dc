/*
 * User-control model for editing flex table groups. It stores its own table editor model provider
 * and gives the base constructor nulls for its last four arguments. It builds at most one
 * FlexTableEditGroupTreeEditorModel on demand and disposes it before the base.
 */
#region Using directives

using Syrofen.Framework;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.Framework.Application
{
	public class FlexTableEditGroupUserControlModel : FlexTableManagerUserControlModel
	{
		FlexTableManagerTreeEditorModel m_treeModelFlexTableManager;
		private object m_tableEditorModelProvider;

		public FlexTableEditGroupUserControlModel(string astringName, IDomainApplicationModel amodel, object tableEditorModelProvider)
			: base(astringName, amodel, null, null, null, null)
		{
			this.m_tableEditorModelProvider = tableEditorModelProvider;
		}

		/// <summary>
		/// The parameter is ignored; the provider from the constructor is used. The first call
		/// builds the tree model and later calls return that same instance.
		/// </summary>
		public override FlexTableManagerTreeEditorModel NewTreeEditorModel(object tableEditorModelProvider)
		{
			if (this.m_treeModelFlexTableManager == null)
			{
                this.m_treeModelFlexTableManager = new FlexTableEditGroupTreeEditorModel(this.DomainApplicationModel, this.ProjectEventChannel, this.FlexTableDefinitionEventChannel, this, this.TableEditorModelProvider, new DomainElementAvailabilityContext((IDomainProjectManager)this.DomainApplicationModel.ProjectManager));
			}
			return this.m_treeModelFlexTableManager;
		}

		public override void Dispose()
		{
			if (this.m_treeModelFlexTableManager != null)
			{
				this.m_treeModelFlexTableManager.Dispose();
			}
			
			base.Dispose();
		}

		private object TableEditorModelProvider
		{
			get { return this.m_tableEditorModelProvider; }
		}
	}
}
