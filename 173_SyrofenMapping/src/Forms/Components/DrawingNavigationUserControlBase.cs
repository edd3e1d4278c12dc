/*
 * Base docking control for drawing navigation that ties a zoom combo box, supplied by a subclass,
 * to a model reached by casting UserControlModel to DrawingNavigationUserControlModelBase.
 * InitializeBindings fills the combo from the model's zoom choices, and InitializeEvents attaches
 * handlers that DisposeEvents later detaches. Selection and element-change events from the model's
 * channels update the model's MRU list and then call RefreshMRUList so a subclass can redisplay
 * it. Zoom requests go to the model with the combo box's current text as the zoom level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Application;

namespace Syrofen.Mapping.Forms.Components
{
	public class DrawingNavigationUserControlBase : SyrofenDockingUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// While true, combo selection changes are ignored, so subclasses can repopulate the zoom
		/// list without triggering a zoom.
		/// </summary>
		private bool m_changingZoomDataSource = false;
		/// <summary>
		/// Set only for the duration of the model zoom calls in ZoomToElement and ZoomTo.
		/// </summary>
		private bool m_zooming = false;

		public DrawingNavigationUserControlBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void ZoomComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( ChangingZoomDataSource )
			{
				return;
			}

			// Passes true for zoomOnly.
			ZoomToSelectedElement( true );
		}

		private void DomainSelectionEventChannel_SelectionChanged(object sender , DomainSelectionChangedEventArgs e )
		{
			// Zero stands for no selection. Only the first id of the first selection item counts,
			// so items [{Ids: [17, 23]}] records only 17.
			int selectedType = 0;

			if(( e.SelectionSetItems.Count >= 1 ) && 
				( e.SelectionSetItems[ 0 ]. Ids.Count >= 1 ))
			{
				selectedType = e.SelectionSetItems[ 0 ].Ids[ 0 ];
			}

			if ( selectedType != 0 )
			{
				UpdateElementMRUList( selectedType );
			}

			// Refreshes only when this control's project is the project manager's current project.
			if ( DrawingNavigationUserControlModelBase.CurrentProject == 
				DrawingNavigationUserControlModelBase.CurrentProject.ProjectManager.CurrentProject )
			{
				RefreshMRUList();
			}
		}

		private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			// Changes to other projects' data sets are ignored.
			if( CurrentDomainDataSet == e.Project.DomainDataSet )
			{
				if ( e.ElementChangeType ==  ElementChangeType.ElementsRemoved )
				{
					// Each removed id is passed to the model's MRU update; the list is then
					// refreshed for every change type.
					for( int i = 0; i < e.ElementIds.Count; i++)
					{
						UpdateElementMRUList( e.ElementIds[i] );
					}
				}

				RefreshMRUList();
			}
		}


		protected virtual void RefreshMRUList()
		{
			// Overriden in subclass.
		}

		/// <summary>
		/// The base version does nothing, so subclasses must override it for the zoom combo box to
		/// have any effect.
		/// </summary>
		protected virtual void ZoomToSelectedElement( bool zoomOnly )
		{
			ImplementedBySubclass();
		}


		protected override void InitializeBindings()
		{
			ZoomComboBox.DisplayMember = "Value";
			ZoomComboBox.ValueMember = "Key";

			ZoomComboBox.Items.Clear();
			// The cast requires ZoomChoices to be an ArrayList, otherwise InvalidCastException is
			// thrown.
			ZoomComboBox.Items.AddRange( ((ArrayList)ZoomChoices).ToArray() );
			// Selects the fifth choice by default, so ZoomChoices needs at least five entries or
			// Items[4] throws.
			ZoomComboBox.SelectedItem = ZoomComboBox.Items[ 4 ];
		}

		protected override void InitializeEvents()
		{
			ZoomComboBox.SelectedIndexChanged += new EventHandler( ZoomComboBox_SelectedIndexChanged );

			DomainSelectionEventChannel.SelectionChanged +=
				new DomainSelectionChangedHandler( DomainSelectionEventChannel_SelectionChanged );

			DomainElementEventChannel.ElementsChanged+=
				new DomainElementsChangeHandler( DomainElementEventChannel_ElementsChanged );


			base.InitializeEvents ();
		}

		protected override void DisposeEvents()
		{
			// A new delegate built from the same target and method compares equal, so this
			// detaches the handler added in InitializeEvents.
			ZoomComboBox.SelectedIndexChanged -= new EventHandler( ZoomComboBox_SelectedIndexChanged );

			DomainSelectionEventChannel.SelectionChanged -=
				new DomainSelectionChangedHandler( DomainSelectionEventChannel_SelectionChanged );

			DomainElementEventChannel.ElementsChanged -=
				new DomainElementsChangeHandler( DomainElementEventChannel_ElementsChanged );

			base.DisposeEvents ();
		}

		/// <summary>
		/// The base getter returns null, so a subclass must override it before InitializeBindings
		/// or InitializeEvents run, or they throw NullReferenceException.
		/// </summary>
		protected virtual ComboBox ZoomComboBox
		{
			get { ImplementedBySubclass(); return null; }
		}

		protected bool ZoomToElement( int aid )
		{
			Zooming = true;
			// Returns the model's success result, with the combo box text as the zoom level.
			bool success = DrawingNavigationUserControlModelBase.ZoomToElement( aid , ZoomComboBox.Text );
			Zooming = false;

			return success;
		}

		protected void ZoomTo()
		{
			Zooming = true;
			DrawingNavigationUserControlModelBase.ZoomTo( ZoomComboBox.Text );
			Zooming = false;
		}

		protected void UpdateElementMRUList( int aid )
		{
			DrawingNavigationUserControlModelBase.UpdateElementMRUList( aid );
		}

		private void ImplementedBySubclass()
		{
		}

		public IDomainDataSet CurrentDomainDataSet
		{
			get { return DrawingNavigationUserControlModelBase.CurrentDomainDataSet; }
		}

		protected bool ChangingZoomDataSource
		{
			get { return m_changingZoomDataSource; }
			set { m_changingZoomDataSource = value; }
		}

		protected DrawingNavigationUserControlModelBase DrawingNavigationUserControlModelBase
		{
			// Throws InvalidCastException if the control's model is of another type.
			get { return( DrawingNavigationUserControlModelBase ) UserControlModel; }
		}

		protected IList ZoomChoices
		{
			get { return DrawingNavigationUserControlModelBase.ZoomChoices; }
		}

		private DomainSelectionEventChannel DomainSelectionEventChannel
		{
			get { return DrawingNavigationUserControlModelBase.DomainSelectionEventChannel; }
		}

		private DomainElementEventChannel DomainElementEventChannel
		{
			get { return DrawingNavigationUserControlModelBase.DomainElementEventChannel; }
		}

		private bool Zooming
		{
			get { return m_zooming; }
			set { m_zooming = value; }
		}
	}
}
