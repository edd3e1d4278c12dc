/*
 * Backs the peak flow estimated storage editor form. It creates one list view control model from
 * the domain application model on first use, commits that model's editor model when the user
 * confirms, and disposes it along with the form.
 */
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Application.Components.Calculators
{
	public class PeakFlowEstimatedStorageEditorFormModel : SyrofenFormModel
	{
		#region Fields (1)

			/// <summary>
			/// Stays null until the property first reads it; Dispose sets it back to null.
			/// </summary>
			PeakFlowEstimatedStorageListViewControlModel m_controlModelEstimatedStorage = null;

		#endregion Fields 

		#region Constructors (1)

			public PeakFlowEstimatedStorageEditorFormModel( IApplicationModel aapplicationModel ) : base("PeakFlowEstimatedStorage", aapplicationModel)
			{
			}

		#endregion Constructors 

		#region Properties (1)

			public PeakFlowEstimatedStorageListViewControlModel PeakFlowEstimatedStorageListViewControlModel
			{
				get
				{
					if( m_controlModelEstimatedStorage == null )
					{
						m_controlModelEstimatedStorage = new PeakFlowEstimatedStorageListViewControlModel(DomainApplicationModel);
					}
					return m_controlModelEstimatedStorage;
				}
			}

		#endregion Properties 

		#region Methods (2)

			// Public Methods (2) 

				public override void Dispose()
				{
					if( m_controlModelEstimatedStorage != null )
					{
						m_controlModelEstimatedStorage.Dispose();
					}
					m_controlModelEstimatedStorage = null;
					base.Dispose ();
				}
		
				/// <summary>
				/// Reading the property here creates the control model if it does not exist yet.
				/// Commit runs before base.Ok, so list edits are written before the base confirm
				/// logic runs.
				/// </summary>
				public override void Ok()
				{
					PeakFlowEstimatedStorageListViewControlModel.PeakFlowEstimatedStorageListViewEditorModel.Commit();
				
					base.Ok ();
				}

		#endregion Methods 

	}
}
