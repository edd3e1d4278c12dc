using Dm = Syrofen.Domain;
using ModelingSupport = Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent unitized field
	/// </summary>
	/// <remarks>
	///  Makes DomainElementUnitizedFieldBase accessible to plugins.
	/// </remarks>
	public class DomainElementUnitizedFieldFacade : ModelingSupport.DomainElementUnitizedFieldBase
	{
		/// <summary>
		/// A key into TextManager; it is resolved on every Label read.
		/// </summary>
		private string _labelKey;

		/// <summary>
		///  Constructor
		/// </summary>
		public DomainElementUnitizedFieldFacade(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string labelKey) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			_labelKey = labelKey;
		}

		/// <summary>
		/// The label is looked up from its key each time it is read.
		/// </summary>
		public override string Label
		{
			get
			{
				return Syrofen.Support.Support.TextManager.Current[_labelKey];
			}
			// Assignments are ignored, so the translated key always wins.
			set
			{

			}
		}

	}
}
