/*
 * User control model that displays a table editor model it was given: its Label comes from that
 * table model and its difference highlight colour comes from the user options.
 */
namespace Syrofen.ScenarioComparison.Application
{
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;

	public class CollectionComparisonUserControlModel : Syrofen.Framework.Application.SyrofenUserControlModel
	{
		Syrofen.Framework.Adapting.ITableEditorModel collectionComparisonTableModel;

		public CollectionComparisonUserControlModel(Syrofen.Framework.Application.IApplicationModel applicationModel, Syrofen.Domain.IDomainDataSet domainDataSet, Syrofen.Framework.Adapting.ITableEditorModel collectionComparisonTableModel)
						:base("CollectionComparisonUserControlModel", applicationModel)
		{
			this.collectionComparisonTableModel = collectionComparisonTableModel;
		}


		#region Properties
		/// <summary>
		/// The label comes from the table editor model, so it changes whenever that model's label
		/// changes.
		/// </summary>
		public override string Label
		{
			get
			{
				return this.GetCollectionComparisonTableEditorModel().Label;
			}
		}

		/// <summary>
		/// Casting to IProjectApplicationModel throws InvalidCastException if the application model
		/// passed to the constructor is not of that type.
		/// </summary>
		public DrawingColor DifferenceColor
		{
			get
			{
				return ((Syrofen.Framework.Application.IProjectApplicationModel)this.ApplicationModel).UserOptions.DifferenceBack;
			}
		}
		#endregion

		#region Methods

		public Syrofen.Framework.Adapting.ITableEditorModel GetCollectionComparisonTableEditorModel()
		{
			return this.collectionComparisonTableModel;
		}

		#endregion

	}
}
