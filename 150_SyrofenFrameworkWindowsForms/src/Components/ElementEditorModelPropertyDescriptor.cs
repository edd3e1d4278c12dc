using System;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using Application = System.Windows.Forms.Application;
	#region ElementEditorModelPropertyDescriptor

	/// <summary>
	/// This class handles binding a specific <c>IFieldDefinition</c> to a <c>PropertyDescriptor</c>.
	/// </summary>
	/// <seealso cref="System.ComponentModel.PropertyDescriptor"/>
	public class ElementEditorModelPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Creates a new property descriptor.
		/// </summary>
		public ElementEditorModelPropertyDescriptor(IElementEditorModel editorModel, IFieldDefinition afd, 
			Attribute[] attrs, ElementEditorModelCustomDescriptor aowner)
			: base(afd.Label, attrs)
		{
			m_editorModel = editorModel;
			m_fieldDefinition = afd;
			m_owner = aowner;
		}

		public override string DisplayName
		{
			get
			{
				string DisplayName = string.Empty;

				try
				{
					// A unit label is only appended when the field is unitized and the label is
					// not empty.
					if(FieldDefinition is IUnitizedFieldDefinition)
					{
						string DisplayUnitLabel = ((IUnitizedFieldDefinition)FieldDefinition).DisplayUnitLabel;
						if(DisplayUnitLabel != string.Empty)
						{
							DisplayName = TextManager.Current["hfwfc.FieldDefinitionLabelDisplayUnitFormat", FieldDefinition.Label,
								DisplayUnitLabel];
						}
						else
						{
							DisplayName = FieldDefinition.Label;
						}
					}
					else
					{
						DisplayName = FieldDefinition.Label;
					}
				}
				catch(NullReferenceException newNullReferenceException)
				{
					TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "DisplayName", "Unable to retrieve label.");
					TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "DisplayName", newNullReferenceException);
					DisplayName = "<Missing Label>";
				}
				return DisplayName;
			}
		}

		#region Type Converter
		public override TypeConverter Converter
		{
			get
			{
				// Booleans share the choice converter so they get the same localized yes/no list.
				if(FieldDefinition is IChoiceFieldDefinition || FieldDefinition.FieldDataType == FieldDataType.Boolean)
				{
					return new ChoiceFieldDefinitionTypeConverter();
				}

				if(FieldDefinition is IDateTimeFieldDefinition ||
					FieldDefinition is IColorFieldDefinition ||
					FieldDefinition.FieldDataType == FieldDataType.Collection)
					return new ElementEditorModelTypeConverter();
					
				else
				{
					return base.Converter;
				}
			}
		}
		#endregion

		#region UI Editor
		public override object GetEditor(Type aeditorBaseType)
		{
			// Only UITypeEditor requests are answered; any other editor base type gets null.
			if(aeditorBaseType == typeof(System.Drawing.Design.UITypeEditor))
			{
				// Order matters: a field matching several branches gets the first editor listed
				// here.
				if(FieldDefinition.FieldDataType == FieldDataType.DateTime)
				{
					return new ElementEditorModelDateTimeUIEditor();
				}
				else if(FieldDefinition is ICommandFieldDefinition && !IsReadOnly)
				{
					return new ElementEditorModelCommandUIEditor();
				}
				else if(ElementEditorModelHelper.SupportsEnumerationConversion(FieldDefinition))
				{
					return new ElementEditorModelChoiceFieldUIEditor();
				}
				else if(FieldDefinition.ExtraEditCommands != null && FieldDefinition.ExtraEditCommands.Count > 0
					&& m_editorModel.AllowEdit)
				{
					// Only the first extra edit command decides; when it is disabled the default
					// editor is used, not the colour editor below.
					if(FieldDefinition.ExtraEditCommands[ 0 ].Enabled)
					{
						return new ElementEditorModelExtraEditCommandUIEditor();
					}

					return base.GetEditor(aeditorBaseType);
				}
				else if(FieldDefinition is IColorFieldDefinition)
				{
					return new ElementEditorModelColorUIEditor(m_owner.PropertyGridControl);
				}
				else
				{
					return base.GetEditor(aeditorBaseType);
				}
			}

			return null;
		}
		#endregion

		public override object GetValue(object aobj)
		{
			try
			{
				// Colours are stored as ARGB integers and turned into Color here; SetValue stores
				// them back with ToArgb.
				if(FieldDefinition is IColorFieldDefinition)
				{
					ColorDisplayFormat Format = ((IColorFieldDefinition)FieldDefinition).ColorDisplayFormat;
					switch(Format)
					{
						case ColorDisplayFormat.Argb:
							return Color.FromArgb((int)((IBindingFieldDefinition)FieldDefinition).Value);
						case ColorDisplayFormat.KnownColor:
							Color newColor = Color.FromArgb((int)((IBindingFieldDefinition)FieldDefinition).Value);
							// Known colours are returned by name so the grid shows a named colour
							// rather than raw ARGB.
							if(Library.ColorLibrary.IsKnownColor(newColor))
							{
								KnownColor known = Library.ColorLibrary.ToKnownColor(newColor);
								return Color.FromKnownColor(known);
							}
							else
							{
								return newColor;
							}
						default:
							return Color.White; //this should never happen
					}
				}
				else if(FieldDefinition.FieldDataType == FieldDataType.Collection)
				{
					// Collections have no value of their own; the converter builds their text from
					// the count.
					return null;
				}
				else if(FieldDefinition.FieldDataType == FieldDataType.DateTime)
				{
					DateTimeFormat Format = ((IDateTimeFieldDefinition)FieldDefinition).Format;
					switch(Format)
					{
						case DateTimeFormat.Date:
							return ((DateTime)((IBindingFieldDefinition)FieldDefinition).Value).ToString(
								CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
						case DateTimeFormat.Time:
							return ((DateTime)((IBindingFieldDefinition)FieldDefinition).Value).ToString(
								CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
						default:
							return ((IBindingFieldDefinition)FieldDefinition).Value;
					}
				}
				else if(FieldDefinition.FieldDataType == FieldDataType.Boolean)
				{
					object Result = ((IBindingFieldDefinition)FieldDefinition).Value;
					// A non-bool value, such as null, is passed through unchanged.
					if(Result is bool)
					{
						if((bool)((IBindingFieldDefinition)FieldDefinition).Value)
							return TextManager.Current["True"];
						else
							return TextManager.Current["False"];
					}
					else
						return Result;
				}
				else
				{
					return ((IBindingFieldDefinition)FieldDefinition).Value;
				}
			}
			catch(Exception Ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Value", Ex, "FieldDefinition = " + FieldDefinition.Name);
				return TextManager.Current["NoDataAvailable_ShortText"];
			}
		}
		public override void SetValue(object aobj, object avalue)
		{
			try
			{
				// Command fields hold no value; edits to them are ignored and nothing is
				// committed.
				if(!(FieldDefinition is CommandFieldDefinition))
				{
					if(FieldDefinition is IColorFieldDefinition)
					{
						((IBindingFieldDefinition)FieldDefinition).Value = ((Color)avalue).ToArgb();
					}
					else if(FieldDefinition.FieldDataType != FieldDataType.Boolean)
					{
						((IBindingFieldDefinition)FieldDefinition).Value = avalue;
					}
					else
					{
							//Verify that this is a boolean and not  a string value
						if(!(avalue is bool))
						{
							if((string)avalue == TextManager.Current["True"])
								((IBindingFieldDefinition)FieldDefinition).Value = true;
							else if((string)avalue == TextManager.Current["False"])
								((IBindingFieldDefinition)FieldDefinition).Value = false;
						}
						else
						{
							((IBindingFieldDefinition)FieldDefinition).Value = (bool)avalue;
						}
					}
					// Every accepted edit is committed at once; a failure in commit or conversion
					// is shown to the user rather than thrown back to the grid.
					m_editorModel.Commit();
				}
			}
			catch(Exception Ex)
			{

				// The inner exception is preferred because it usually carries the real cause when
				// the call is wrapped.
				string Err = Ex.InnerException == null ? Ex.ToString() : Ex.InnerException.ToString();
				System.Windows.Forms.MessageBox.Show(Err, TextManager.Current["hmiMessageBoxCaption"],
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		public override void ResetValue(object aobj)
		{
		}

		public override bool CanResetValue(object aobj)
		{
			// Reset is never offered, so ResetValue is left empty.
			return false;
		}

		public override bool ShouldSerializeValue(object aobj)
		{
			return false;
		}

		#region private data members
		private ElementEditorModelCustomDescriptor m_owner;
		private IFieldDefinition m_fieldDefinition;
		private IElementEditorModel m_editorModel;
		#endregion

		public IFieldDefinition FieldDefinition
		{
			get
			{
				return m_fieldDefinition;
			}
		}

		public override Type PropertyType
		{
			get
			{
				// Values reach the grid as text; converters and editors map to and from the real
				// types.
				return typeof(string);
			}
		}

		public override Type ComponentType
		{
			get
			{
				return typeof(IElementEditorModel);
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				try
				{
					// Collection domain fields depend only on whether the model allows editing,
					// not on a per-field read-only flag.
					if(FieldDefinition is CollectionDomainFieldDefinitionBase)
					{
						return !m_editorModel.AllowEdit;
					}
					else if(FieldDefinition is IBindingFieldDefinition)
					{
						return !m_editorModel.AllowEdit || ((IBindingFieldDefinition)FieldDefinition).ReadOnly;
					}
					else
					{
						// Fields that are not bindable are always read-only, as is any field whose
						// check throws.
						return true;
					}
				}
				catch
				{
					return true;
				}
			}
		}

		public ElementEditorModelCustomDescriptor CustomDescriptor
		{
			get
			{
				return m_owner;
			}
		}
	}
	#endregion

	#region ElementEditorModelTypeConverter

	/// <summary>
	/// This class implements a custom type converter. It controls how field values appear in the property grid.
	/// </summary>
	/// <seealso cref="System.ComponentModel.TypeConverter"/>
	public class ElementEditorModelTypeConverter : TypeConverter
	{
		/// <summary>
		/// Initializes the <see cref="ElementEditorModelTypeConverter"/> type converter.
		/// </summary>
		public ElementEditorModelTypeConverter() 
		{
		}

		/// <summary>
		/// Support for enumerations, collections, dates and colors.
		/// </summary>
		/// <param name="context">
		/// An <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="destinationType">
		/// A <see cref="Type"/> that represents the type you wish to convert to.
		/// </param>
		/// <returns>
		/// <c>true</c> if the field is supported, otherwise the base result.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			ElementEditorModelPropertyDescriptor elementEditorModelPropertyDescriptor =
				context.PropertyDescriptor as ElementEditorModelPropertyDescriptor;

			if(elementEditorModelPropertyDescriptor != null)
			{
				IFieldDefinition FieldDefinition = elementEditorModelPropertyDescriptor.FieldDefinition;

				// Returns true for these kinds whatever the destination type is.
				if(ElementEditorModelHelper.SupportsEnumerationConversion(FieldDefinition)
					|| FieldDefinition.FieldDataType == FieldDataType.Collection
					|| FieldDefinition is IDateTimeFieldDefinition
					|| FieldDefinition is IColorFieldDefinition)
					return true;
				else
				{
					return base.CanConvertTo(context, destinationType);
				}
			}
			else
			{
				return base.CanConvertTo(context, destinationType);
			}
		}

		/// <summary>
		/// Converts enumeration, collection, date and color values to their display text.
		/// </summary>
		/// <param name="context">
		/// An <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">A <see cref="CultureInfo"/> that provides information about the cultures in your application.
		/// </param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <param name="destinationType">
		/// A <see cref="Type"/> that represents the type you wish to convert to.
		/// </param>
		/// <returns>An <see cref="Object"/> that represents the converted value..</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
			object value, Type destinationType)
		{
			if(context != null && context.PropertyDescriptor is ElementEditorModelPropertyDescriptor)
			{
				IFieldDefinition FieldDefinition =
					((ElementEditorModelPropertyDescriptor)context.PropertyDescriptor).FieldDefinition;

				if(ElementEditorModelHelper.SupportsEnumerationConversion(FieldDefinition))
				{
					// Get choices
					if(FieldDefinition is IChoiceFieldDefinition)
					{
						IChoiceFieldDefinition choiceFieldDefinition = (IChoiceFieldDefinition)FieldDefinition;

						return ElementEditorModelHelper.GetStringForValue(value, choiceFieldDefinition);
					}
					else if(((IFieldDefinitionEx)FieldDefinition).AsChoiceFieldDefinition() != null)
					{
						return ElementEditorModelHelper.GetStringForValue(value, 
							((IFieldDefinitionEx)FieldDefinition).AsChoiceFieldDefinition());
					}
				}
				else if(FieldDefinition.FieldDataType == FieldDataType.Collection)
				{
					if(FieldDefinition is ICollectionFieldDefinition)
					{
						int CollectionCount = ((ICollectionFieldDefinition)FieldDefinition).CollectionCount;
						// A count of -1 means unknown, so only the generic collection text is
						// shown.
						if(CollectionCount == -1)
						{
							return TextManager.Current["propertyGridCollection"];
						}
						else
						{
							// Example: a count of 1 uses the singular item label, 0 or 3 the
							// plural.
							string titemLabel = CollectionCount == 1 ? TextManager.Current["propertyGridItem"] : 
								TextManager.Current["propertyGridItems"];
							string itemCountItemLabel = TextManager.Current["hfwfc.PropertyGridItemCountItemLabel",
								CollectionCount.ToString(CultureInfo.InvariantCulture), titemLabel];
							return TextManager.Current["propertyGridCollectionWithCollectionCount", itemCountItemLabel];
						}
					}
					else if(FieldDefinition is DomainFieldDefinition && 
						FieldDefinition.ExtraEditCommands != null && FieldDefinition.ExtraEditCommands.Count > 0)
					{
						object FieldValue = ((IBindingFieldDefinition)FieldDefinition).Value;

						// Only a string starting with the localized collection marker is shown as
						// is; anything else falls through to the base conversion.
						if(FieldValue is string)
						{
							if(((string)FieldValue).StartsWith(
								TextManager.Current["hfwfc.BindingFieldDefinitionCollectionStartingValue"]))
							{
								return (string)((IBindingFieldDefinition)FieldDefinition).Value;
							}
						}
					}
					else
					{
						return TextManager.Current["propertyGridCollection"];
					}
				}
				else if(FieldDefinition is IDateTimeFieldDefinition)
				{
					DateTime Time = DateTime.Now;
					IDateTimeFieldDefinition DateTimeFieldDefinition = (IDateTimeFieldDefinition)FieldDefinition;
					switch(DateTimeFieldDefinition.Format)
					{
						case DateTimeFormat.Date:
							// Short date and short time values arrive as text in the current
							// culture and are reparsed before reformatting.
							Time = DateTime.Parse((string)value, CultureInfo.CurrentCulture.DateTimeFormat);
							string ShortDateString = Time.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
							return ShortDateString;
						case DateTimeFormat.Time:
							Time = DateTime.Parse((string)value, CultureInfo.CurrentCulture.DateTimeFormat);
							string LongTimeString = Time.ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
							return LongTimeString;
						case DateTimeFormat.Custom:
							// Custom format values must arrive as a DateTime, unlike the two text
							// formats above.
							Time = (DateTime)value;
							string CustomDateTimeString = Time.ToString(DateTimeFieldDefinition.CustomFormat);
							return CustomDateTimeString;
						default:
							break;
					}   
				}
				else if(FieldDefinition is IColorFieldDefinition)
				{
					return TextManager.Current["colorARGBFormat", ((Color)value).A.ToString(), 
							  ((Color)value).R.ToString(), ((Color)value).G.ToString(), ((Color)value).B.ToString()];
				}
				else
				{
					return base.ConvertTo(context, culture, value, destinationType);
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Manages the standard type drop down for any supported type.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns><c>True</c> if type conversion is supported, otherwise <c>false</c>.</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			ElementEditorModelPropertyDescriptor elementEditorModelPropertyDescriptor =
				context.PropertyDescriptor as ElementEditorModelPropertyDescriptor;

			if(elementEditorModelPropertyDescriptor != null)
			{
				IFieldDefinition FieldDefinition = elementEditorModelPropertyDescriptor.FieldDefinition;

				// Both true and false results depend only on the helper, which decides which
				// fields show a list.
				if(ElementEditorModelHelper.SupportsStandardValues(FieldDefinition))
				{
					 return true;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Handles enumerated properties and boolean-valued properties.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns>
		/// A <see cref="StandardValuesCollection"/> that holds a standard set of valid values.
		/// </returns>
		/// <seealso cref="StandardValuesCollection"/>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Assumes the context always carries this descriptor; a non-boolean field must also be
			// a choice field, or the cast throws.
			IFieldDefinition FieldDefinition =
				((ElementEditorModelPropertyDescriptor)context.PropertyDescriptor).FieldDefinition;

			if(FieldDefinition.FieldDataType == FieldDataType.Boolean)
			{
				return new StandardValuesCollection(new string[] { TextManager.Current["True"], 
																		TextManager.Current["False"] });
			}
			else
			{
				return new StandardValuesCollection(((IChoiceFieldDefinition)FieldDefinition).Choices);
			}
		}
	}
	#endregion

	#region helper
	/// <summary>
	/// This class handles providing a ui editor service to the DataGrid.
	/// </summary>
	public class SyrofenEditorService : IServiceProvider, IWindowsFormsEditorService
	{
		#region data members
		private PropertyGridDropDownControl m_pgdd;
		private IWindowsFormsEditorService m_service;
		DropDownForm dropDownForm;
		#endregion

		/// <summary>
		/// Initializes the ui editor service.
		/// </summary>
		/// <param name="pgdd">The <see cref="PropertyGridDropDownControl"/> to be "associated" with this
		/// editor service.</param>
		/// <param name="service">The <see cref="IWindowsFormsEditorService"/> to that supplies the visual
		/// editor.</param>
		public SyrofenEditorService(PropertyGridDropDownControl pgdd, IWindowsFormsEditorService service)
		{
			m_pgdd=pgdd;
			m_service = service;
		}

		/// <summary>
		/// Used to retrieve an UI service.
		/// </summary>
		/// <param name="serviceType">The type of service that is being retrieved.</param>
		/// <returns>
		/// Returns the <see cref="SyrofenEditorService" />, if <c>serviceType</c> is the same type,
		/// otherwise returns null.
		/// </returns>
		public object GetService(Type serviceType)
		{
			// Only the editor service itself is offered; every other service type yields null.
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return null;
		}


		public void DropDownControl(System.Windows.Forms.Control control, bool position)
		{
			control.Visible=true;
			control.Show();
			// Same modal wait as the other overload, but the control is shown where it already is
			// and closing means hiding the control itself.
			while (control.Visible)
			{
				Application.DoEvents();
				SyrofenEditorService.MsgWaitForMultipleObjects(
					0, 0, true, 250, 0xff);
			}
		}

		/// <summary>
		/// Receives a control to be hosted in a DropDown.
		/// This variant of the DropDownControl method positions the new control, then displays it.
		/// </summary>
		/// <param name="control">
		/// Received control to be hosted in the DropDown.
		/// </param>
		public void DropDownControl(System.Windows.Forms.Control control)
		{
			// One drop-down form is created lazily and reused for every later drop-down from this
			// service.
			if(dropDownForm == null)
			{
				dropDownForm = new DropDownForm(this);
			}
			dropDownForm.Visible = false;
			dropDownForm.Component = control;

			// Get Boundaries.
			Rectangle rectangle = Editor.Rectangle;
			Size size = dropDownForm.Size;
			System.Reflection.MethodInfo methodInfo;
			// The hosting service's own PointToScreen and its "edit" text box are found by
			// reflection, so a service lacking either member fails here with a null reference.
			methodInfo = Service.GetType().GetMethod("PointToScreen");
			object result = methodInfo.Invoke(Service, new object[]{new Point(0, 0)});
			Point origin = (Point)result;
			System.Reflection.FieldInfo fieldInfo;
			fieldInfo = Service.GetType().GetField("edit",
				System.Reflection.BindingFlags.Instance
				| System.Reflection.BindingFlags.Public
				| System.Reflection.BindingFlags.NonPublic);
			System.Windows.Forms.TextBox text;
			object value = fieldInfo.GetValue(Service);
			text = (System.Windows.Forms.TextBox)value;
			Rectangle bounds = System.Windows.Forms.Screen.FromControl(text).WorkingArea;
			// The drop-down is never narrower than the cell plus one pixel.
			size.Width = Math.Max(rectangle.Width + 1, size.Width);
			// Right-aligns the drop-down with the edited cell, then clamps it inside the screen's
			// working area. Example: cell X 100, width 80, drop-down width 200, origin 0 gives X =
			// -20, raised to the screen left edge.
			origin.X = Math.Min(bounds.X + bounds.Width - size.Width, Math.Max(bounds.X, origin.X + rectangle.X + rectangle.Width - size.Width));
			origin.Y +=rectangle.Y;
			// Opens above the cell when there is no room below it on the working area; otherwise
			// it opens just under the cell.
			if (bounds.Y + bounds.Height < size.Height + origin.Y + text.Height)
				origin.Y -= size.Height;
			else
				origin.Y += rectangle.Height + 1;

			// Position dropDownForm.
			dropDownForm.SetBounds(origin.X,origin.Y,size.Width, size.Height);
			dropDownForm.Visible = true;
			control.Focus();
			Editor.Select();
			// Blocks the caller with a local message loop until the drop-down is hidden, so an
			// editor's EditValue only returns after the user closes it. The wait keeps the loop
			// from spinning while idle and wakes for input or every 250 ms.
			while (dropDownForm.Visible)
			{
				Application.DoEvents();
				SyrofenEditorService.MsgWaitForMultipleObjects(
					0, 0, true, 250, 0xff);
			}
		}

		/// <summary>
		/// Closes a previously opened dropdown list.
		/// </summary>
		public void CloseDropDown()
		{
			// Assumes a drop-down was opened before; with none ever created dropDownForm is null
			// here.
			dropDownForm.Visible=false;
		}

		/// <summary>
		/// Displays the specified form as a modal dialog box.
		/// </summary>
		/// <param name="dialog">A <see cref="System.Windows.Forms.Form"/> that represents the dialog to run.</param>
		/// <returns>
		/// One of the <see cref="System.Windows.Forms.DialogResult"/> values that represents the dialog result from calling this method.
		/// It returns <see cref="System.Windows.Forms.DialogResult.Cancel"/> if the dialog cannot be shown.
		/// This can occur if, for example, the form specified by the dialog parameter:
		/// is <c>null</c>.
		/// isn't visible.
		/// is already showing as a modal dialog box.
		/// is not a top-level window.
		/// is already disabled.
		/// </returns>
		public DialogResult ShowDialog(System.Windows.Forms.Form dialog)
		{
			// The editor control is the dialog owner, so the dialog stays in front of the grid.
			return dialog.ShowDialog(Editor);
		}

		// External dll Imports
		[System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "MsgWaitForMultipleObjects")]
		public static extern int MsgWaitForMultipleObjects(int nCount, int pHandles, bool bWaitAll, int dwMilliseconds, int dwWakeMask);

		/// <summary>
		/// Returns the <see cref="PropertyGridDropDownControl"/> editor.
		/// </summary>
		private PropertyGridDropDownControl Editor
		{
			get
			{
				return m_pgdd;
			}
		}

		/// <summary>
		/// Returns the <see cref="IWindowsFormsEditorService"/> server.
		/// </summary>
		private IWindowsFormsEditorService Service
		{
			get
			{
				return m_service;
			}
		}
	}
	#endregion
}
