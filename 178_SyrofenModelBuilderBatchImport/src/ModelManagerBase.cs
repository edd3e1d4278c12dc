namespace Syrofen.ModelBuilder.BatchImport
{
	using Syrofen.Domain;
	using Syrofen.Framework.Support;

	/// <summary>
	/// Base class for the different model managers.
	/// </summary>
	public abstract class ModelManagerBase : IModelManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ModelManagerBase"/> class.
		/// </summary>
		public ModelManagerBase()
		{
			// Each subclass gets a default mover. ExistingModelManager ignores it and uses its own
			// configured instance.
			this.TempFileMover = new TempFileMover();
		}

		#region Properties

		/// <summary>
		/// Gets the temp file mover.
		/// </summary>
		protected TempFileMover TempFileMover { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Saves the model.
		/// </summary>
		public virtual void Save()
		{
		}

		/// <summary>
		/// Opens the model.
		/// </summary>
		/// <returns>Returns the actual path of the model.</returns>
		public abstract string Open();

		/// <summary>
		/// Cleans up the resources for the mode builder import.
		/// </summary>
		public virtual void CleanUp()
		{
		}

		/// <summary>
		/// Gets the type of the model.
		/// </summary>
		public abstract ModelType ModelType
		{
			get;
		}

		#endregion
	}
}
