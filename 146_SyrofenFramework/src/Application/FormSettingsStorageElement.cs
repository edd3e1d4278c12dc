using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// This is a helper class to capture the form's geometry preference and
	/// provide HSDC file persistence.
	/// </summary>
	public class FormSettingsStorageElement : InstanceStorageElementBase
	{
		/// <summary>
		/// The version to increment if change to the serialization format is required.
		/// </summary>
		public override int Version { get { return 2; } }

		/// <summary>
		/// Constructor
		/// </summary>
		public FormSettingsStorageElement() : base(1, "FormSettings")
		{ }
        
		#region Properties
		/// <summary>
		/// The left of the form
		/// </summary>
		public int Left
		{
			get
			{
				return this.m_intLeft;
			}
			set
			{
				this.m_intLeft = value;
			}
		}
       
		/// <summary>
		/// The top of the form
		/// </summary>
		public int Top
		{
			get
			{
				return this.m_intTop;
			}
			set
			{
				this.m_intTop = value;
			}
		}

		/// <summary>
		/// The height of the form
		/// </summary>
		public int Height
		{
			get
			{
				return this.m_intHeight;
			}
			set
			{
				this.m_intHeight = value;
			}
		}

		/// <summary>
		/// The width of the form
		/// </summary>
		public int Width
		{
			get
			{
				return this.m_intWidth;
			}
			set
			{
				this.m_intWidth = value;
			}
		}

		/// <summary>
		/// Whether the form was maximized
		/// </summary>
		public bool Maximized
		{
			get
			{
				return this.m_boolMaximized;
			}
			set
			{
				this.m_boolMaximized = value;
			}
		}

	    /// <summary>
        /// Whether the form uses the application's status bar
		/// Defaults to true
	    /// </summary>
	    public bool ShowStatusPane
	    {
		    get { return this.m_boolShowStatusPane; }
		    set { this.m_boolShowStatusPane = value; }
	    }

		/// <summary>
		/// Flag whether or not to lazy read this element
		/// </summary>
		public override bool LazyRead
		{
			get { return true; }
		}

		/// <summary>
		/// The control settings collection
		/// </summary>
		public virtual IDictionary Controls
		{
			get { return this.m_dictionaryControls; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Read the stream
		/// </summary>
		/// <param name="astream"></param>
		/// <param name="aiVersion"></param>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageBinaryReadStream stream = (IStorageBinaryReadStream)astream;
			Left = stream.ReadInt();
			Top = stream.ReadInt();
			Height = stream.ReadInt();
			Width = stream.ReadInt();
			Maximized = stream.ReadBoolean();
			ShowStatusPane = stream.ReadBoolean();

			// Read the control settings
			if ( aiVersion >= 2 )
			{
				int count = stream.ReadInt();
				this.m_dictionaryControls = new Hashtable(count);
				if ( count > 0 )
				{
					for ( int i = 0; i < count; i++ )
					{
						ControlSettingsElement control = new ControlSettingsElement();
						control.Read(astream, aiVersion);
						// Controls are keyed by name, so a later entry with the same name replaces
						// an earlier one.
						this.m_dictionaryControls[control.Name] = control;
					}
				}
			}
		}
        
		/// <summary>
		/// Write out to the stream
		/// </summary>
		/// <param name="astream"></param>
		public override void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream stream = (IStorageBinaryWriteStream)astream;
			stream.Write(Left);
			stream.Write(Top);
			stream.Write(Height);
			stream.Write(Width);
			stream.Write(Maximized);
			stream.Write(ShowStatusPane);

			// Write out the control settings
			stream.Write(this.m_dictionaryControls.Count);
			if ( this.m_dictionaryControls.Count > 0 )
			{
				IDictionaryEnumerator enumerator = this.m_dictionaryControls.GetEnumerator();
				while ( enumerator.MoveNext() )
				{
					((ControlSettingsElement)enumerator.Value).Write(astream);
				}
			}
		}

		/// <summary>
		/// Add a control settings
		/// </summary>
		/// <param name="name"></param>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public virtual void AddControl(string name, int left, int top, int width, int height)
		{
			AddControl(new ControlSettingsElement(name, left, top, width, height));
		}

		/// <summary>
		/// Add a splitter control
		/// </summary>
		/// <param name="name"></param>
		/// <param name="splitterDistance"></param>
		public virtual void AddSplitContainerControl(string name, int splitterDistance)
		{
			AddControl(name, splitterDistance, 0, 0, 0);
		}

		/// <summary>
		/// Add a control settings
		/// </summary>
		/// <param name="controlSettings"></param>
		public virtual void AddControl(ControlSettingsElement controlSettings)
		{
			this.m_dictionaryControls[controlSettings.Name] = controlSettings;
		}
		
		/// <summary>
		/// Add a collection of controls
		/// </summary>
		/// <param name="controls"></param>
		public virtual void AddControls(IList controls)
		{
			// Replaces the whole collection instead of merging into it.
			this.m_dictionaryControls.Clear();
			foreach ( ControlSettingsElement settings in controls )
			{
				AddControl(settings);
			}
		}

		/// <summary>
		/// Get the control settings for the specified control
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public virtual ControlSettingsElement GetControl(string name)
		{
			if ( this.m_dictionaryControls.Contains(name) )
			{
				return (ControlSettingsElement)this.m_dictionaryControls[name];
			}
			// Returns null when no settings were stored for this name.
			return null;
		}

		/// <summary>
		/// Get the splitter control settings for the specified control
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public virtual SplitContainerControlSettingsElement GetSplitContainerControl(string name)
		{
			ControlSettingsElement control = GetControl(name);
			if ( control == null )
			{
				return null;
			}
			return new SplitContainerControlSettingsElement(name, control.Left);
		}
		#endregion

		#region Fields
		/// <summary>
		/// The left
		/// </summary>
		private int m_intLeft;
        
		/// <summary>
		/// The top
		/// </summary>
		private int m_intTop;

		/// <summary>
		/// The width
		/// </summary>
		private int m_intWidth;

		/// <summary>
		/// The height
		/// </summary>
		private int m_intHeight;

		/// <summary>
		/// The maximized
		/// </summary>
		private bool m_boolMaximized;

		/// <summary>
		/// Whether the form should use the application's status bar or have its own
		/// </summary>
		private bool m_boolShowStatusPane = true;

		/// <summary>
		/// The control settings collection
		/// </summary>
		private IDictionary m_dictionaryControls = new Hashtable(4);
		#endregion
	}
}
