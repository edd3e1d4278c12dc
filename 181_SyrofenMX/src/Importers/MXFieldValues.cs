namespace Syrofen.MX.Importers
{
	// Field values that the MX importers write and that no enumeration of the storm-sewer data set
	// (139) holds: the calculation options' flow profile and average velocity methods, and a channel
	// cross-section node's type and shape. Each value collides with no other of its field's.

	/// <summary>The calculation options' flow profile method (MXOptionsImporter).</summary>
	public enum FlowProfileMethodEnum
	{
		Energy = 0
	}

	/// <summary>The calculation options' average velocity method (MXOptionsImporter).</summary>
	public enum AverageVelocityMethodEnum
	{
		Energy = 0
	}

	/// <summary>A channel cross-section node's type (MXPipeImporter): a custom section.</summary>
	public enum CrossSectionType
	{
		Custom = 0
	}

	/// <summary>A channel cross-section node's shape (MXPipeImporter): a tabulated storm section.</summary>
	public enum PrimaryCrossSectionShape
	{
		StormTable = 0
	}
}
