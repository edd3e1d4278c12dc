/*
 * Event data for a calculation step's progress, holding a label and a progress number. As a
 * CancelEventArgs it also has a Cancel flag that a handler can set. UpdateState rewrites the label
 * and progress in place, so the raiser can report several updates through the same instance.
 */
using System;
using System.ComponentModel;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	
	public class CalculationStepProgressEventArgs : CancelEventArgs, ILabeled
	{
		private string label;
		private int progress;

		public CalculationStepProgressEventArgs(int progress, string label, bool cancel) : base(cancel)
		{
			this.progress = progress;
			this.label = label;
		}

		public int Progress
        {
			get
            {
                return progress;
            }
		}

		public void UpdateState(string label, int progress)
		{
			this.label = label;
			this.progress = progress;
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
