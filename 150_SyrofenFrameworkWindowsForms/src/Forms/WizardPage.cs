/*
 * Adapts a wizard page model to the IWizardPage interface. Title, Description, ShouldBeVisited,
 * IsFinishEnabled and IsDynamic are all read from the model passed to the constructor. The page
 * control comes from the subclass factory NewWizardPageControl: it is created during construction
 * for non-dynamic pages, or later through InitializePageControl for dynamic ones.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Domain;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public abstract class WizardPage : IWizardPage
	{
		#region Fields.

			private IWizardPageControl m_control;
			private IWizardPageModel m_modelWizardPage;
			
		#endregion // Fields.

		#region Constructors.

			public WizardPage(WizardPageModel apagemodel)
			{
				m_modelWizardPage = apagemodel;
				// Non-dynamic pages build their control here, so the abstract factory runs before
				// the subclass constructor body. Dynamic pages leave m_control null until
				// InitializePageControl is called.
				if(!WizardPageModel.IsDynamic)
				{
					m_control = NewWizardPageControl();
				}
			}

		#endregion //Constructors.

		#region IDisposable Members
		
		public virtual void Dispose()
		{
			// Only the model reference is released; m_control is left untouched.
			m_modelWizardPage = null;
		}
		#endregion

		#region Properties.

			public bool IsDynamic
			{
				get { return WizardPageModel.IsDynamic;}
			}
			
			public virtual IWizardPageControl WizardPageControl
			{
				get{return m_control;}
			}
		#endregion // Properties.

		#region IWizardPage Members


		public IWizardPageControl Control
		{
			// Reads through the virtual WizardPageControl, so a subclass override also changes
			// what Control returns.
			get { return WizardPageControl;}

		}

		public string Title
		{
			get{return WizardPageModel.Title;}
		}

		public string Description
		{
			get{return WizardPageModel.Description;}
		}


		public bool ShouldBeVisited
		{
			get{return WizardPageModel.ShouldBeVisited;}
		}

		public bool IsFinishEnabled
		{
			get{return WizardPageModel.IsFinishEnabled;}
		}

		#endregion

		#region Methods.

			protected abstract IWizardPageControl NewWizardPageControl();
			
			/// <summary>
			/// Lets a subclass create or replace the control later. Dynamic pages need this because
			/// the constructor skips creation for them.
			/// </summary>
			protected void InitializePageControl()
			{
				m_control = NewWizardPageControl();
			}

		#endregion // Methods.

		#region Accessors

			protected IWizardPageModel WizardPageModel
			{
				get
				{
					return m_modelWizardPage;
				}
			}
		
		#endregion
	}
}
