using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Support.Library;



namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// Drop-down editor for choice fields. The list shows the field's choices, with the labels of
    /// any enabled extra edit commands placed ahead of them.
    /// </summary>
    public class ElementEditorModelChoiceFieldUIEditor : UITypeEditor
    {
        public ElementEditorModelChoiceFieldUIEditor()
        {
        }

        #region UITypeEditor Members

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
        {
            //creates the control that is used as the dropdown form
            PropertyGridDropDownControl dropControl = new PropertyGridDropDownControl();

            IWindowsFormsEditorService editorService = sp.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            //sets the dropdown forms editor service
            dropControl.EditorService = editorService;

            ElementEditorModelPropertyDescriptor ipdBase =  (ElementEditorModelPropertyDescriptor)context.PropertyDescriptor;
            IChoiceFieldDefinition icfd = null;

            // A field that is not itself a choice field must give one through
            // AsChoiceFieldDefinition, otherwise icfd is null and the member reads below throw.
            if (ipdBase.FieldDefinition is IChoiceFieldDefinition)
                icfd = (IChoiceFieldDefinition)ipdBase.FieldDefinition;
            else
                icfd = ((IFieldDefinitionEx)ipdBase.FieldDefinition).AsChoiceFieldDefinition();

            //tells the listbox where to look in the source data
            //for the display and the value.
            dropControl.ListBox.DisplayMember = icfd.ChoiceDisplayMember;
            dropControl.ListBox.ValueMember = icfd.ChoiceValueMember;

            //Sets the enum used for the listbox
            IList enumChoices = icfd.Choices;
            // Copies the choices so that inserting command entries never changes the field
            // definition's own Choices list.
            IList enumCombinedChoices = new ArrayList();
            for(int i=0;i<enumChoices.Count;i++)
            {
                enumCombinedChoices.Add(enumChoices[i]);
            }
            
            //Add the items from MacroExtraEditCommands
            ArrayList listAllEditCommands = new ArrayList();
            string strName = string.Empty;

            // Only one or two extra commands are handled. With three or more none is shown and
            // none can run.
            switch (icfd.ExtraEditCommands.Count)
            {
                case 0: 
                    break;
                case 1:
                    strName = icfd.ExtraEditCommands[0].Label;
                    listAllEditCommands.Add(strName);
                    if(icfd.ExtraEditCommands[0].Enabled)
                    {
                        enumCombinedChoices.Insert(0,new DictionaryEntryEx(strName,strName,DictionaryEntryExStringType.Key));
                    }
                    break;
                case 2:
                    for(int i=0; i<2; i++)
                    {
                        strName = icfd.ExtraEditCommands[i].Label;
                        // Every label is recorded, enabled or not, so that an index in
                        // listAllEditCommands matches the position in ExtraEditCommands.
                        listAllEditCommands.Add(strName);
                        if(icfd.ExtraEditCommands[i].Enabled)
                        {
                            // Each entry goes in at index 0, so with two enabled commands the
                            // second one appears above the first.
                            enumCombinedChoices.Insert(0, new DictionaryEntryEx(strName,strName,DictionaryEntryExStringType.Key));
                        }
                    }
                    break;
            }
            dropControl.ListBox.DataSource = enumCombinedChoices;

            //sets the list box to have the current value selected.
            object objectCurrentValue = ipdBase.GetValue(null);
            // A null current value leaves the list's default selection in place.
            if (objectCurrentValue != null)
            {
                dropControl.ListBox.SelectedValue = objectCurrentValue;
            }

            //sets the maximum amount of items visible in the control
            //at any given time.
            dropControl.MaxItems = 12;

            //this gets the width of the control to be the width of
            //the property grid.
            SetWidth(editorService, dropControl);

            //this displays the dialog based on the information above.
            editorService.DropDownControl(dropControl);

            //updates the value in the dialog to the value that was
            //selected by the user.
            object objValue = null;
            // Closing the drop-down without a click still leaves a SelectedItem, so
            // UserMadeSelection is checked before anything is written.
            object objectSelectedItem = dropControl.ListBox.SelectedItem;
            if (objectSelectedItem != null)
            {
                // Plain ChoiceFieldDefinition items are read through their display member, and
                // other kinds through their value member. The result is then matched against the
                // command labels.
                if (!(icfd is ChoiceFieldDefinition))
                    objValue = objectSelectedItem.GetType().InvokeMember(icfd.ChoiceValueMember, 
                        BindingFlags.InvokeMethod | BindingFlags.GetProperty, 
                        null, objectSelectedItem, new object[] {}, CultureInfo.InvariantCulture);
                else
                    objValue = objectSelectedItem.GetType().InvokeMember(icfd.ChoiceDisplayMember, 
                        BindingFlags.InvokeMethod | BindingFlags.GetProperty, 
						null, objectSelectedItem, new object[] {}, CultureInfo.InvariantCulture);


                if (dropControl.UserMadeSelection)
                {
                    // A picked item whose text equals a command label runs that command. The
                    // property is not set, and the original value is returned.
                    if (listAllEditCommands.Contains(objValue.ToString()))
                    {
                        if (icfd.ExtraEditCommands.Count > 0)
                            icfd.ExtraEditCommands[listAllEditCommands.IndexOf(objValue.ToString())].Execute();
                    }
                    else
                    {

                        ipdBase.SetValue(null, objValue);

                        return objValue;
                    }
                }
            }

            // Returning the incoming value leaves the grid unchanged when nothing was chosen or a
            // command ran.
            return value;			
        }

        #endregion

        /// <summary>
        /// Sets the width of dropControl to be the width of the
        /// value column in the property grid.
        /// </summary>
        /// <param name="service">the IWindowsFormsEditorService that contains the grid instance</param>
        /// <param name="control">the PropertyGridDropDownControl that will is being set up.</param>
        private void SetWidth(IWindowsFormsEditorService service, PropertyGridDropDownControl control)
        {
            // Use reflection to determine the width of the DropDown.
            System.Reflection.MethodInfo mi = service.GetType().GetMethod("GetValuePaintWidth");
            // GetValuePaintWidth, selectedRow and GetRectangle are looked up by name on the
            // service's runtime type. If that type lacks any of them, mi or fi is null and this
            // throws.
            object objWidth = mi.Invoke(service, new object[] {});

            control.Width = (int)objWidth;

            // Use reflection to determine the position of the DropDown.
            System.Reflection.FieldInfo fi = service.GetType().GetField("selectedRow", System.Reflection.BindingFlags.NonPublic |System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            int selectedRow = (int) fi.GetValue(service);

            mi = service.GetType().GetMethod("GetRectangle");
            // The second argument, 2, is passed as it stands to GetRectangle together with the
            // selected row.
            object objRectangle = mi.Invoke(service, new object[] {selectedRow, 2} );
            Rectangle r = (Rectangle) objRectangle;

            control.Rectangle = r;
        }
    }
}
