using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid.Forms
{
	/// <summary>
	/// Base of the forms that edit the records of one alternative in tables, one table per element
	/// type (the form of an AlternativeRecordTableFormModelBase). The record tables the form makes
	/// are handed to InitializeTable and disposed with the form.
	/// </summary>
	public class AlternativeRecordTableFormBase : SyrofenForm
	{
		private readonly IList m_tables = new ArrayList();

		/// <summary>
		/// A form without a model, for the designer.
		/// </summary>
		public AlternativeRecordTableFormBase()
		{
		}

		public AlternativeRecordTableFormBase(AlternativeRecordTableFormModelBase aformmodel) : base(aformmodel)
		{
		}

		/// <summary>
		/// Loads as SyrofenForm does, but builds the toolbars and menus (InitializeVisually,
		/// InitializeText) before the events are wired (InitializeEvents): wiring selects the first
		/// table, whose selection fills those menus.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			if (DesignMode)
			{
				return;
			}

			InitializeBindings();
			InitializeVisually();
			InitializeText();
			InitializeEvents();
			RefreshBoundControls(this, EventArgs.Empty);

			if (CallAsyncOpened)
			{
				BeginInvoke(new System.Windows.Forms.MethodInvoker(SyrofenForm_Opened));
			}
			else
			{
				SyrofenForm_Opened();
			}
		}

		/// <summary>
		/// Takes a record table the form has made before it is shown; the form disposes it with
		/// itself.
		/// </summary>
		protected virtual void InitializeTable(ITableEditorModel atableModel)
		{
			if (atableModel != null && !m_tables.Contains(atableModel))
			{
				m_tables.Add(atableModel);
			}
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			base.SyrofenForm_Closed(sender, e);

			if (!DesignMode && FormModel != null)
			{
				FormModel.ModelessFormClosing(Owner);
			}
		}

		/// <summary>
		/// The record tables go after the grids that show them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				foreach (object table in m_tables)
				{
					IDisposable disposable = table as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				m_tables.Clear();
			}
		}
	}
}
