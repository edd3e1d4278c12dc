namespace Syrofen.ModelBuilder.BatchImport
{
	using System.IO;
	using Syrofen.ModelBuilder;
	using Syrofen.Support.Library;

	/// <summary>
	/// Handles preparing the input model to import into. 
	/// </summary>
	public class NewModelManager : ModelManagerBase
	{
		/// <summary>
		/// This is a relative path, so the prototype is looked up from the process's current
		/// directory.
		/// </summary>
		const string PROTOTYPE_PATH = "WaterPrototype.Sqlite.db";

		private string m_modelPath;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="NewModelManager"/> class.
		/// </summary>
		/// <param name="modelPath">The model path.</param>
		public NewModelManager(string modelPath)
		{
			m_modelPath = modelPath;
		}
		
		/// <summary>
		/// Opens the new model from the prototype by copying the prototype SQLite db to the specified location.
		/// </summary>
		/// <returns>The path to the copied model.</returns>
		public override string Open()
		{
			// Refuses to overwrite, so that a new-model run never replaces an existing model.
			if (File.Exists(m_modelPath))
			{
				throw new IOException(string.Format("The file {0} already exists. Use the -o flag to import into an existing model.", m_modelPath));
			}

			// The two flags are passed to the library copy as they stand. Their meaning is set by
			// FileLibrary.
			FileLibrary.Copy(PROTOTYPE_PATH, m_modelPath, true, true);

			return m_modelPath;
		}

		/// <summary>
		/// Gets the type of the model.
		/// </summary>
		public override ModelType ModelType
		{
			get { return ModelType.New; } 
		}
	}
}
