/*
 * Wizard form that adds nothing to SyrofenWizardForm: its only constructor passes the form model
 * and initial page count straight to the base class.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support.Wizard;

namespace Syrofen.TerrainExtractor.Forms
{
	/// <summary>
	/// Summary description for TerrainExtractorWizardForm.
	/// </summary>
	public class TerrainExtractorWizardForm : SyrofenWizardForm
	{
		#region Constructors

		public TerrainExtractorWizardForm( SyrofenWizardFormModel aformmodel, int aintInitialPageCount ) : base( aformmodel, aintInitialPageCount )
		{
		}

		#endregion
	}
}
