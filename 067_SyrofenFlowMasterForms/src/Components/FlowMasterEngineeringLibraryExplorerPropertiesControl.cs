/*
 * Lays out an engineering library control that fills the panel above a property grid docked to the
 * bottom, 200 pixels high in the 256 by 520 designer size. Both children are exposed through
 * settable properties, and ControlModel reads its value through the current
 * EngineeringLibraryControl. A static Instance slot holds one shared panel, filled only through
 * its setter.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Components
{
public class FlowMasterEngineeringLibraryExplorerPropertiesControl : SyrofenUserControl
{		
	private System.ComponentModel.Container components = null;	
	private static FlowMasterEngineeringLibraryExplorerPropertiesControl m_Instance;
	private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControl;
	private Syrofen.Framework.Windows.Forms.Components.EngineeringLibraryControl engineeringLibraryControl;


	public FlowMasterEngineeringLibraryExplorerPropertiesControl()
	{
		// This call is required by the Windows.Forms Designer.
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

	#region Properties

	public Syrofen.Framework.Windows.Forms.Components.PropertyGridControl PropertyGridControl
	{
		get
		{
			return propertyGridControl;
		}
		set
		{
			// Setting this replaces only the field; the grid already added to Controls stays on
			// screen.
			propertyGridControl = value;
		}
	}

	public Syrofen.Framework.Windows.Forms.Components.EngineeringLibraryControl EngineeringLibraryControl
	{
		get
		{
			return engineeringLibraryControl;
		}
		set
		{
			engineeringLibraryControl = value;
		}
	}

	/// <summary>
	/// Reads through the library control on each call, so replacing EngineeringLibraryControl
	/// changes the model returned, and a null library control makes this throw.
	/// </summary>
	public Syrofen.Framework.Windows.Forms.Application.EngineeringLibraryExplorerControlModel ControlModel
	{
		get
		{
			return this.EngineeringLibraryControl.ControlModel;
		}
	}

	/// <summary>
	/// Static, so it is shared by all panels; setting it replaces the previous reference without
	/// disposing it.
	/// </summary>
	public static FlowMasterEngineeringLibraryExplorerPropertiesControl Instance
	{
		get
		{
			return m_Instance;
		}		
		set
		{
			m_Instance = value;
		}
	}
	#endregion

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.engineeringLibraryControl = new Syrofen.Framework.Windows.Forms.Components.EngineeringLibraryControl();
			this.SuspendLayout();
			// 
			// propertyGridControl
			// 
			this.propertyGridControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.Location = new System.Drawing.Point(0, 320);
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.Size = new System.Drawing.Size(256, 200);
			this.propertyGridControl.TabIndex = 0;
			// 
			// engineeringLibraryControl
			// 
			this.engineeringLibraryControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.engineeringLibraryControl.Location = new System.Drawing.Point(0, 0);
			this.engineeringLibraryControl.Name = "engineeringLibraryControl";
			this.engineeringLibraryControl.Size = new System.Drawing.Size(256, 320);
			this.engineeringLibraryControl.TabIndex = 0;
			// 
			// FlowMasterEngineeringLibraryExplorerPropertiesControl
			// 
			this.Controls.Add(this.engineeringLibraryControl);
			this.Controls.Add(this.propertyGridControl);
			this.Name = "FlowMasterEngineeringLibraryExplorerPropertiesControl";
			this.Size = new System.Drawing.Size(256, 520);
			this.ResumeLayout(false);

	}
	#endregion
}
}
