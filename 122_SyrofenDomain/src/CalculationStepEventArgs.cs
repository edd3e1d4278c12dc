/*
 * Carries a calculation step's label as event data, exposed read-only through the ILabeled Label
 * property.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	
	public class CalculationStepEventArgs : EventArgs, ILabeled
	{
		private string label;

		public CalculationStepEventArgs(string label)
		{
			this.label = label;
		}

		public string Label
        {
			get
            {
                return label;
            }
		}
	}
}
