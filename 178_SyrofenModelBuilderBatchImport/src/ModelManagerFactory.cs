namespace Syrofen.ModelBuilder.BatchImport
{
	using System;

	/// <summary>
	/// Factory for creating model managers.
	/// </summary>
	public class ModelManagerFactory
	{
		/// <summary>
		/// News the model manager.
		/// </summary>
		/// <param name="modelType">Type of the model.</param>
		/// <param name="modelPath">The model path.</param>
		/// <returns>A new model manager for the given parameters.</returns>
		public static IModelManager NewModelManager(ModelType modelType, string modelPath)
		{
			// Rejects both null and empty paths before any type-specific work. The exception's
			// first argument is the parameter name.
			if (string.IsNullOrEmpty(modelPath))
			{
				throw new ArgumentNullException("Need to have a path for the model when creating a model manager.");
			}

			switch (modelType)
			{
				case ModelType.New:
					return new NewModelManager(modelPath);
				case ModelType.Existing:
					return new ExistingModelManager(modelPath);
				default:
					// Guards enum values outside the named members, such as ones cast from an
					// integer.
					throw new InvalidOperationException(
						string.Format("{0} is not a supported model type.", modelType));
			}
		}
	}
}
