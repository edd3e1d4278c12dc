/*
 * Domain field for alternative records. It reports whether it is an element field and whether an
 * id's value is local, and it sets values with a makeLocal flag.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IDomainAlternativeRecordFieldDefinition : IDomainFieldDefinition
	{
		bool IsDomainElementField { get;}	 
		bool GetIsLocal ( System.Int32 aiId );
		void SetValue ( System.Int32 aiId, bool makeLocal, System.Object aobject );
	}
}
