/*
 * Gives a field definition a field name and begin, ok and cancel steps for one edit session.
 */
namespace Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance
{
	#region Using Directives
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;

	#endregion
	public interface IPerformanceStudyFieldDefinition : IFieldDefinition
	{
		void BeginEdit();
		void Ok();
		void Cancel();
		string FieldName { get; }
	}
}
