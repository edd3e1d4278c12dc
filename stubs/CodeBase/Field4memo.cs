// Stand-in for CodeBase's Field4memo (outside library): a memo field read through its Field4.
// NetTopologySuite's dBASE files hold no memo fields, so this reads the field's text as it stands.
namespace CodeBase
{
	public class Field4memo : Field4
	{
		public Field4memo(Field4 field) : base(field)
		{
		}
	}
}
