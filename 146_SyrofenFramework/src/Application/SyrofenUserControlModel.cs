namespace Syrofen.Framework.Application
{
	#region Using Directives

	using System.Windows.Forms;


	#endregion

	/// <summary>
	/// Container control model that manages a user interface container control.  
	/// The model should be registered with StorageService.
	/// </summary>
	/// <remarks>Our models are almost always associated with a user interface control or form. The model will be registered 
	/// with the StorageService which will read and write the xml of settings associated with the model.
	///<para>
	///When subclassing a Model to support a user interface control, there are a few things to keep in mind.
	///
	///<list type="bullet">
	///<item>
	/// Add a constructor with an SyrofenApplicationModel.
	///</item>
	///<item>
	/// Override the Begin to do additional work when starting if needed.
	///</item>
	///
	///<item>
	/// The container::control instance variable is open to the user interface for the model for whichever use it intends.
	///</item>
	///
	///<item>
	/// Override Begin to use the SyrofenContainerControl model by doing additional work.
	/// <code>public override void Begin( Control control )
    /// {
	///		// Do your thing
    ///     base.Begin(control);
    /// }
	///</code>
	/// </item>
	/// </list>
	///
	/// </para>
	/// </remarks>
	public class SyrofenUserControlModel : SyrofenContainerControlModel
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="SyrofenUserControlModel"/> class.
		/// </summary>
		/// <param name="astringName">Key attribute name to access model in the registry.</param>
		/// <param name="amodel">SyrofenApplicationModel</param>
		public SyrofenUserControlModel(string astringName, IApplicationModel amodel) : base(astringName, amodel){}

		#endregion
	}
}
