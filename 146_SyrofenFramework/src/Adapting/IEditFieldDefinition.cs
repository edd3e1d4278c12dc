/*
 * Internal editable field that tracks its edit status along with its old and new values.
 */
using System.ComponentModel;

namespace Syrofen.Framework.Adapting
{
	internal interface IEditFieldDefinition : IEditableObject
	{
		EditStatus EditStatus { get;}
		object OldValue { get;}
		object NewValue { get;}
	}
}
