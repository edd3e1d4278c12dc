/*
 * Report model whose generator factory also accepts extra arguments along with the element id.
 */
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IReportEditorModelEx2 : IReportEditorModelEx
	{
		IReportGenerator NewReportGenerator(int elementId, params object[] args);
	}
}
