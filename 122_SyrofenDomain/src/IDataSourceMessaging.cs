/*
 * Hands a question handler and a progress indicator to the data source in one Initialize call.
 */
using Syrofen.Support.User;

namespace Syrofen.Domain {
	public interface IDataSourceMessaging {
		void Initialize(IMessageQuestionHandler questionHandler, IProgressIndicator progressIndicator);
	}
}
