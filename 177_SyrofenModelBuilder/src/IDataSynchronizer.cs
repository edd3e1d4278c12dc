/*
 * A synchronizer is obtained per direction from GetSynchronizer on the link or the database type.
 * It returns success as a bool and reports through controlsModified; selectionSet is optional and
 * defaults to null.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using TraceLevel=Syrofen.Support.Library.HmTraceLevel;

namespace Syrofen.ModelBuilder
{
	public interface IDataSynchronizer
	{
		bool SynchronizeModel(IDomainProject aproject, StatusManager astatusmgr, IYesNoToAllPrompt yesNoToAllForm, IMessageQuestionHandler messageHamder, ISyrofenArcGisHelper arcGisHelper, out bool controlsModified, SelectionSet selectionSet = null);
	}
}
