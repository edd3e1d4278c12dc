/*
 * Element editor model tied to one domain element type, giving the current element id and the
 * element id at a given position.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IDomainElementEditorModel : IElementEditorModel 
	{
		int ElementTypeID { get;}
		int ElementId { get;}
		int ElementIdAt ( int aiPosition );
	}
}
