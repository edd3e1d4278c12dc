using Syrofen.Support.Support;
/// <summary>
/// NoResultsType is 0, so an unset field means no results.
/// </summary>
public enum OutputOptionsTypeEnum
{
	NoResultsType,
	ResultsType,
        // Members that 076's input creators and validation name.
        Outputs = 76000
}
