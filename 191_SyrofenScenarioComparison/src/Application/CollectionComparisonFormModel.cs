/*
 * Form model that keeps the domain data set and table editor model supplied by its caller and
 * passes them to a single CollectionComparisonUserControlModel, which it creates lazily.
 */
namespace Syrofen.ScenarioComparison.Application
{
	

	public class CollectionComparisonFormModel : Syrofen.Framework.Application.SyrofenFormModel
	{
		Syrofen.Domain.IDomainDataSet domainDataSet;

		Syrofen.Framework.Adapting.ITableEditorModel collectionComparisonTableModel;

		CollectionComparisonUserControlModel userControlModel;

		#region Constructors

		public CollectionComparisonFormModel(Syrofen.Framework.Application.IApplicationModel applicationModel, Syrofen.Domain.IDomainDataSet domainDataSet, Syrofen.Framework.Adapting.ITableEditorModel collectionComparisonTableModel)
						: base("CollectionComparisonFormModel", applicationModel)
		{
			this.domainDataSet = domainDataSet;

			this.collectionComparisonTableModel = collectionComparisonTableModel;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Created on the first read and reused afterwards, so every caller shares one user control
		/// model that holds the table model given to this form's constructor.
		/// </summary>
		public CollectionComparisonUserControlModel CollectionComparisonUserControlModel
		{
			get
			{
				if(this.userControlModel == null)
				{
					this.userControlModel = new CollectionComparisonUserControlModel(this.ApplicationModel, this.DomainDataSet, this.CollectionComparisonTableModel);
				}

				return this.userControlModel;
			}
		}

		#endregion

		#region Protected Properties

		protected Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return this.domainDataSet;
			}
		}

		protected Syrofen.Framework.Adapting.ITableEditorModel CollectionComparisonTableModel
		{
			get
			{
				return this.collectionComparisonTableModel;
			}
		}

		#endregion
	}
}
