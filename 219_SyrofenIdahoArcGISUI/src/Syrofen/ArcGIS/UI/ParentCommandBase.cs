// The base of the plug-in's ArcMap commands (namespace Syrofen.ArcGIS.UI), with only the members the
// commands use. A command is an ArcMap ICommand whose caption comes from the string table and whose click
// forwards to the core through the parent form's UI model.
using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class ParentCommandBase : ICommand
	{
		private string m_captionKey;
		private System.Reflection.Assembly m_captionAssembly;
		private string m_caption;
		private string m_bitmapName;
		private Guid m_featureTrackingGuid;

		/// <summary>Cleared, the command is disabled whatever else holds.</summary>
		protected bool m_bEnabled = true;

		/// <summary>The host application that created the command (its hook); null outside ArcMap.</summary>
		protected ESRI.ArcGIS.ArcMapUI.IMxApplication m_pMxApplication;

		protected ParentCommandBase()
		{
		}

		/// <summary>When set, the command is enabled only while the core has a project open.</summary>
		public bool RequiresProject { get; set; }

		/// <summary>
		/// When set, the command is enabled only while the core's cloud services are available (the
		/// product's sign-in check, as its cloud commands make it: the licensed feature set's
		/// IsBentleyCloudServicesAvailable).
		/// </summary>
		public bool RequiresBentleyCloudServices { get; set; }

		/// <summary>When set, the command is enabled only while the host edits the project's data.</summary>
		public bool RequiresEdit { get; set; }

		/// <summary>When set, the command is enabled only while the host does not edit the project's data.</summary>
		public bool RequiresNoEdit { get; set; }

		protected void SetCaptionKey(string key)
		{
			m_captionKey = key;
		}

		/// <summary>Sets the key of the caption in the string table of the given assembly.</summary>
		protected void SetCaptionKey(string key, System.Reflection.Assembly assembly)
		{
			m_captionKey = key;
			m_captionAssembly = assembly;
		}

		/// <summary>Sets the caption itself, already read from the string table.</summary>
		protected void SetCaption(string caption)
		{
			m_caption = caption;
		}

		protected void SetBitmap(string name)
		{
			m_bitmapName = name;
		}

		protected void SetFeatureTrackingGuid(Guid guid)
		{
			m_featureTrackingGuid = guid;
		}

		/// <summary>The host's selection tolerance in pixels: a click picks what lies that near.</summary>
		protected const int SearchTolerancePixels = 3;

		/// <summary>The map point under the window point.</summary>
		protected IPoint ToMapPoint(int x, int y)
		{
			return m_pMxApplication.Display.DisplayTransformation.ToMapPoint(x, y);
		}

		/// <summary>The map distance that the selection tolerance spans at the window point.</summary>
		protected double SearchTolerance(int x, int y)
		{
			IPoint point = ToMapPoint(x, y);
			IPoint other = ToMapPoint(x + SearchTolerancePixels, y);
			return Math.Sqrt((other.X - point.X) * (other.X - point.X) + (other.Y - point.Y) * (other.Y - point.Y));
		}

		protected object ExecuteCommand(CommandType commandType)
		{
			return ParentFormUIModel.ExecuteCommand(commandType);
		}

		protected object ExecuteCommand(CommandType commandType, object data)
		{
			return ParentFormUIModel.ExecuteCommand(commandType, data);
		}

		// Some commands name the core's command by its number; the number is the CommandType value.
		protected object ExecuteCommand(int commandId)
		{
			return ExecuteCommand((CommandType)commandId);
		}

		protected object ExecuteCommand(int commandId, object data)
		{
			return ExecuteCommand((CommandType)commandId, data);
		}

		/// <summary>Hands one of the GIS core's own commands to the application manager.</summary>
		protected void ExecuteArcGISCommand(ArcGISCommandType commandType)
		{
			ExecuteArcGISCommand(commandType, IntPtr.Zero);
		}

		protected void ExecuteArcGISCommand(ArcGISCommandType commandType, IntPtr data)
		{
			ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
			if (manager == null)
				throw new InvalidOperationException("The water model is not loaded in the GIS host.");
			manager.ExecuteArcGISCommand((int)commandType, data);
		}

		private static IParentFormUIModel ParentFormUIModel
		{
			get
			{
				ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
				if (manager == null || manager.ParentFormSurrogate == null)
					throw new InvalidOperationException("The water model is not loaded in the GIS host.");
				return manager.ParentFormSurrogate.ParentFormUIModel;
			}
		}

		#region ICommand

		// The host draws the button from this handle; the bitmaps are not shipped, so the button is blank.
		// Implemented for the host only, so that a command's own 'Bitmap' names its image table.
		int ICommand.Bitmap { get { return 0; } }

		public virtual string Caption
		{
			get
			{
				if (m_caption != null)
					return m_caption;
				if (m_captionKey == null)
					return string.Empty;
				return m_captionAssembly == null ? TextManager.Current[m_captionKey] : TextManager.Current[m_captionKey, m_captionAssembly];
			}
		}

		public virtual string Category { get { return "Syrofen"; } }

		public virtual bool Checked { get { return false; } }

		public virtual bool Enabled
		{
			get
			{
				if (!m_bEnabled)
					return false;
				if (RequiresBentleyCloudServices && !IsBentleyCloudServicesAvailable())
					return false;
				if (RequiresEdit || RequiresNoEdit)
				{
					bool editing = new SyrofenArcGisHelper().IsEditting;
					if (editing ? RequiresNoEdit : RequiresEdit)
						return false;
				}
				if (!RequiresProject)
					return true;
				ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
				IProjectApplicationModel model = manager == null ? null : manager.ApplicationModel;
				return model != null && model.ProjectManager != null && model.ProjectManager.CurrentProject != null;
			}
		}

		private static bool IsBentleyCloudServicesAvailable()
		{
			ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
			IDomainApplicationModel model = manager == null ? null : manager.ApplicationModel;
			return model != null && model.LicensedFeatureSet != null && model.LicensedFeatureSet.IsBentleyCloudServicesAvailable();
		}

		public virtual int HelpContextID { get { return 0; } }

		public virtual string HelpFile { get { return null; } }

		public virtual string Message { get { return Caption; } }

		public virtual string Name { get { return GetType().FullName; } }

		public virtual string Tooltip { get { return Caption; } }

		/// <summary>Whether the host lists the command in its Customize dialog.</summary>
		public virtual bool Public { get { return true; } }

		public virtual void OnClick()
		{
		}

		public virtual void OnCreate(object hook)
		{
			m_pMxApplication = hook as ESRI.ArcGIS.ArcMapUI.IMxApplication;
		}

		#endregion ICommand
	}
}
