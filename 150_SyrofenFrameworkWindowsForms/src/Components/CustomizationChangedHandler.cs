using System;
using System.Collections;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public delegate void CustomizationChangedHandler(object sender, CustomizationChangedArgs e);

	/// <summary>
	/// The property grid customizations and the index of the one now chosen.
	/// </summary>
	public class CustomizationChangedArgs : EventArgs
	{
		private readonly IList m_customizations;
		private readonly int m_index;

		public CustomizationChangedArgs(IList acustomizations, int aindex)
		{
			m_customizations = acustomizations;
			m_index = aindex;
		}

		public IList Customizations
		{
			get { return m_customizations; }
		}

		public int Index
		{
			get { return m_index; }
		}
	}
}
