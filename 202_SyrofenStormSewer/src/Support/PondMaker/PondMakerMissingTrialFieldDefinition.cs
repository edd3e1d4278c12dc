/*
 * Fills a calculated column for trials that have no value. GetValueAt always returns the short
 * not-available text and GetValueAtBasic always returns NaN, so no row ever shows a number.
 * Formatting still works through a conversion handler built from the formatter given at
 * construction.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.EditorModel.Collections.PondMaker;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.Support.PondMaker
{
	/// <summary>
	/// Summary description for PondMakerMissingTrialFieldDefinition.
	/// </summary>
	public class PondMakerMissingTrialFieldDefinition : CalculatedFieldDefinition
	{
		#region constructor
		public PondMakerMissingTrialFieldDefinition(string name, IEditorModel editorModel, NumericPresentationManager numericPresentationManager, NumericFormatter formatter) : base(editorModel, numericPresentationManager)
		{
 			m_Name = name;
			m_NumericFormatter = formatter;
		}
		#endregion

		#region methods
		public override object GetValueAt(int aposition)
		{
			// The text is looked up once, on the first call, and reused afterwards; a later change
			// to TextManager.Current's text is not picked up.
			if (m_CachedNAString == null)
				m_CachedNAString = TextManager.Current["notAvailable_short"]; 
			return m_CachedNAString;
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the name.
		/// </summary>
		public override string Name
		{
			get
			{
				return m_Name;
			}
		}
		#endregion

		#region protected methods
		protected override object GetValueAtBasic(int aposition)
		{	
			// NaN is what the other pond maker columns treat as "no computed value".
			return double.NaN;
		}
		#endregion

		#region protected properties
		protected override NumericConversionHandler NumericConversionHandler
		{
			get
			{
				// A new handler is built on every read, using the formatter's own display unit.
				return new NumericConversionHandler(m_NumericFormatter.DisplayUnit, m_NumericFormatter);
			}
		}
		#endregion

		#region member variables
		private string m_Name = string.Empty;
		private string m_CachedNAString;			// cached string so come back fast.
		NumericFormatter m_NumericFormatter;
		#endregion
	}
}
