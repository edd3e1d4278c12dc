/*
 * Internal hooks that a disconnected element editor model offers its fields: marking the model
 * dirty, being told a value was set, and supplying numeric presentation.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
	internal interface IDisconnectedElementEditorModelInternal
	{
		void MakeDirty();
		void NotifyValueSet(FieldDefinitionBase fieldDefinitionBase);
		NumericPresentationManager NumericPresentationManager { get;}
	}
}
