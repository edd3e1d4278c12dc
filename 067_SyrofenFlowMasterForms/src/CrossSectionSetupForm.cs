/*
 * Extends the report setup dialog with an aspect-ratio spinner placed in code, below the existing
 * fields. When SetReportTitle runs, the title and ratio are written into the cross section
 * drawing. Which constructor was used decides what follows: an existing CrossSectionForm is
 * repainted, while a bare drawing gets a new CrossSectionForm. The drawing is always treated as a
 * CrossSectionBase.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Forms.Drawing;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Setup of a cross section drawing: its title and its horizontal stretch (aspect ratio).
	/// Opened from a worksheet, OK opens the cross section window beside the worksheet; opened
	/// from a cross section window, OK redraws that window.
	/// </summary>
	public class CrossSectionSetupForm : ReportSetupFormBase
	{
		/// <summary>
		/// Cast to CrossSectionBase on every access through CrossSection, so a drawing of another
		/// type fails at first use.
		/// </summary>
		private readonly IDrawing m_drawing;
		private readonly CrossSectionForm m_crossSectionForm;
		private readonly ITreeNodeModel m_nodeModel;
		private readonly SyrofenFormModel m_formModel;
		private Label labelAspectRatio;
		private NumericUpDown numericUpDownAspectRatio;

		public CrossSectionSetupForm(IDrawing drawing, ITreeNodeModel nodeModel, SyrofenFormModel formModel)
			: base(formModel)
		{
			m_drawing = drawing;
			m_nodeModel = nodeModel;
			m_formModel = formModel;
			InitializeAspectRatio();
		}

		/// <summary>
		/// Chains to the drawing constructor with the form's CrossSection, so InitializeAspectRatio
		/// runs before m_crossSectionForm is set. A non-null m_crossSectionForm selects the repaint
		/// path in SetReportTitle.
		/// </summary>
		public CrossSectionSetupForm(CrossSectionForm crossSectionForm, ITreeNodeModel nodeModel, SyrofenFormModel formModel)
			: this(crossSectionForm.CrossSection, nodeModel, formModel)
		{
			m_crossSectionForm = crossSectionForm;
		}

		private CrossSectionBase CrossSection
		{
			get { return (CrossSectionBase)m_drawing; }
		}

		protected override string DefaultReportTitle
		{
			get
			{
				// When Name is null or empty, the title falls back to the localized
				// "fmCrossSection" text followed by the current element's label.
				if (CrossSection.Name != null && CrossSection.Name.Length > 0)
					return CrossSection.Name;
				return TextManager.Current["fmCrossSection"] + ((FlowMasterElementEditorModel)CrossSection.ElementEditorModel).CurrentElement.Label;
			}
		}

		protected override void SetReportTitle()
		{
			CrossSection.Name = ReportTitleText;
			CrossSection.AspectRatio = (float)numericUpDownAspectRatio.Value;
			// Invalidate(true) repaints the existing window and its child controls with the new
			// title and ratio; no new window is opened.
			if (m_crossSectionForm != null)
			{
				m_crossSectionForm.Invalidate(true);
				return;
			}
			// The new window shares the drawing object itself, so the title and ratio just set are
			// the ones it draws.
			CrossSectionForm form = new CrossSectionForm(m_drawing, m_nodeModel, m_formModel);
			// The dialog's owner is the worksheet, or (as some platforms hand it) its MDI parent.
			form.MdiParent = Owner == null ? null : Owner.IsMdiContainer ? Owner : Owner.MdiParent;
			form.Show();
		}

		private void InitializeAspectRatio()
		{
			labelAspectRatio = new Label();
			labelAspectRatio.Location = new System.Drawing.Point(8, 50);
			labelAspectRatio.Size = new System.Drawing.Size(72, 16);
			labelAspectRatio.Text = TextManager.Current["fmAspectRatio"];
			numericUpDownAspectRatio = new NumericUpDown();
			numericUpDownAspectRatio.Location = new System.Drawing.Point(80, 48);
			numericUpDownAspectRatio.Size = new System.Drawing.Size(72, 20);
			numericUpDownAspectRatio.DecimalPlaces = 1;
			numericUpDownAspectRatio.Increment = 0.5m;
			numericUpDownAspectRatio.Minimum = 0.1m;
			numericUpDownAspectRatio.Maximum = 100m;
			// Clamps the stored ratio into the spinner's 0.1–100 range before assigning, because
			// NumericUpDown throws ArgumentOutOfRangeException outside Minimum..Maximum. For
			// example, a stored 0 shows as 0.1 and 250 shows as 100.
			numericUpDownAspectRatio.Value = (decimal)Math.Max(0.1f, Math.Min(100f, CrossSection.AspectRatio));
			Controls.Add(labelAspectRatio);
			Controls.Add(numericUpDownAspectRatio);
			// Grows the client area by 32 pixels and moves each Button down by 32 to make room for
			// the new row at y 48–68. The label and spinner are not buttons, so they stay where
			// they were placed.
			ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + 32);
			foreach (Control control in Controls)
			{
				if (control is Button)
					control.Top += 32;
			}
		}
	}
}
