/*
 * Wraps one alternative type as a list row: AlternativeTypeID and Label read through to the
 * wrapped type and ignore assignments, while CreateHierarchy is a plain stored flag that starts
 * false.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using UnitsSupport = Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
	public class AlternativeTypeElement
	{
		public AlternativeTypeElement(IAlternativeType alternativeType)
		{
			AlternativeType = alternativeType;
		}

	    private IAlternativeType AlternativeType { get; set; }
	    public int AlternativeTypeID { get { return AlternativeType.Id; } set { } }
	    public string Label { get { return AlternativeType.Label; } set { } }
	    public bool CreateHierarchy { get; set; }
	}
}
