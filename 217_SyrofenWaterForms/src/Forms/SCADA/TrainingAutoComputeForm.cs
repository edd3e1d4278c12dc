using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	/// <summary>
	/// The training auto compute window (OpenTrainingAutoComputeAction opens it). Its model runs a
	/// simulated
	/// clock that starts at the active scenario's analysis start; the window shows that clock and
	/// the time until the next compute. When one is due it moves the scenario's analysis start on
	/// by one interval, computes with the user interface locked and schedules the next. Cancel asks
	/// the model to stop; the window closes at the next tick that finds no compute running.
	/// </summary>
	public class TrainingAutoComputeForm : SyrofenForm
	{
		public TrainingAutoComputeForm(TrainingAutoComputeFormModel formModel) : base(formModel)
		{
			m_formModel = formModel;

			Text = SyrofenStrings.TrainingAutoComputeForm;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 110);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;

			m_labelClock = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter };
			m_labelStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
			m_buttonCancel = new Button { Text = TextManager.Current["buttonCancel"], Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			m_buttonCancel.SetBounds(ClientSize.Width - 85, 6, 75, 24);
			buttons.Controls.Add(m_buttonCancel);
			Controls.Add(m_labelStatus);
			Controls.Add(m_labelClock);
			Controls.Add(buttons);
			CancelButton = m_buttonCancel;

			m_buttonCancel.Click += HandleCancelClick;
			m_timer = new Timer { Interval = 1000 };
			m_timer.Tick += HandleTimerTick;
		}

		/// <summary>The simulated clock (the model's VirtualNow).</summary>
		public Label ClockLabel
		{
			get { return m_labelClock; }
		}

		/// <summary>The line that shows the time until the next compute (or that a cancel is pending).</summary>
		public Label StatusLabel
		{
			get { return m_labelStatus; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			m_formModel.Reset();
			ShowStatus();
			m_timer.Start();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			m_timer.Stop();
			m_timer.Dispose();
			base.OnFormClosed(e);
		}

		private void HandleCancelClick(object sender, EventArgs e)
		{
			m_formModel.CancelCompute();
			m_buttonCancel.Enabled = false;
			ShowStatus();
		}

		private void HandleTimerTick(object sender, EventArgs e)
		{
			if (m_formModel.IsCancellationPending)
			{
				if (!m_formModel.IsComputeInProgress)
					Close();
				return;
			}

			if (!m_formModel.IsComputeInProgress && m_formModel.ShouldTriggerNextCompute())
			{
				m_timer.Stop();
				m_formModel.SetAnalysisStartDateTime();
				m_formModel.LockDownUserInterface();
				try
				{
					m_formModel.StartNextCompute();
				}
				finally
				{
					m_formModel.UnlockUserInterface();
				}
				m_formModel.AdjustNextComputeTime();
				m_timer.Start();
			}
			ShowStatus();
		}

		private void ShowStatus()
		{
			m_labelClock.Text = m_formModel.VirtualNow.ToString("G");
			if (m_formModel.IsCancellationPending)
			{
				m_labelStatus.Text = SyrofenStrings.AutoComputeForm_CancellationPending;
				return;
			}
			TimeSpan untilNext = m_formModel.GetTimeSpanUntilNextStart();
			if (untilNext < TimeSpan.Zero)
				untilNext = TimeSpan.Zero;
			m_labelStatus.Text = string.Format(SyrofenStrings.AutoComputeForm_NextComputeIn, new TimeSpan(untilNext.Days, untilNext.Hours, untilNext.Minutes, untilNext.Seconds));
		}

		private readonly TrainingAutoComputeFormModel m_formModel;
		private readonly Label m_labelClock;
		private readonly Label m_labelStatus;
		private readonly Button m_buttonCancel;
		private readonly Timer m_timer;
	}
}
