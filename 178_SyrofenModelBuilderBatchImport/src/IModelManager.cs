namespace Syrofen.ModelBuilder.BatchImport
{
	/// <summary>
	/// Type of the model.
	/// </summary>
    public enum ModelType
    {
		/// <summary>
		/// A new model.
		/// </summary>
        New,

		/// <summary>
		/// An existing model.
		/// </summary>
        Existing,
    }

	/// <summary>
	/// Anything that handles managing the state of a model.
	/// </summary>
    public interface IModelManager
    {
		/// <summary>
		/// Saves the model.
		/// </summary>
        void Save();

		/// <summary>
		/// Opens the model.
		/// </summary>
		/// <returns>The interm path used to save the model. </returns>
        string Open();

		/// <summary>
		/// Cleans up any interm files created while managing the model.
		/// </summary>
        void CleanUp();

		/// <summary>
		/// Gets the type of the model.
		/// </summary>
        ModelType ModelType { get; }
    }
}
