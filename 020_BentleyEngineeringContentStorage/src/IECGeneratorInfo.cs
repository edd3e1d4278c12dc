namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Generator info metadata
    /// </summary>
    public interface IECGeneratorInfo
    {
        /// <summary>
        /// applies to test
        /// </summary>
        /// <param name="typeToTest">the type to test which requires generation</param>
        /// <returns>True if the type is supported.</returns>
        bool AppliesTo(string typeToTest);

		/// <summary>
		/// Gets or sets the Generator name
		/// </summary>
		string GeneratorName { get; set; }
		
        /// <summary>
        /// Gets or sets the supported Types.
        /// </summary>
        string[] SupportedTypes { get; set; }
        
		/// <summary>
		/// Gets or sets the Generator type
		/// </summary>
		string GeneratorType { get; set; }
    }
}
