/*
 * Declares the manager for alternatives, extending ITreeElementManager. It exposes the alternative
 * type and its system record and fields, and adds Add and Merge by integer ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IAlternativeManager:ITreeElementManager {
		IAlternativeType AlternativeType();
		ISystemAlternativeRecord SystemAlternativeRecord();

		int Add(int alternativeParentId);

		ISystemRecordField SystemRecordField(string name);

		IField AlternativeField(string name, int domainElementTypeID, int initialAlternativeID);

		void Merge(int sourceAlternativeID);
	}
}
