using Dm = Syrofen.Domain;
using ModelingSupport = Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent field
	/// </summary>
	/// <remarks>
	///  Makes DomainElementFieldBase accessible to plugins.
	/// </remarks>
	public class DomainElementFieldFacade : ModelingSupport.DomainElementFieldBase
	{
		/// <summary>
		/// A key into TextManager; the shown text is looked up on every read.
		/// </summary>
		private string _labelKey;

		/// <summary>
		///  Constructor
		/// </summary>
		public DomainElementFieldFacade(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string labelKey) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			_labelKey = labelKey;
		}

		/// <summary>
		/// The label is looked up from the key each time, so it follows the current text language.
		/// </summary>
		public override string Label
		{
			get
			{
				return Syrofen.Support.Support.TextManager.Current[_labelKey];
			}
			// Assignments are ignored, so the label always comes from the key.
			set
			{

			}
		}
	}
}
