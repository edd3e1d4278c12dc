using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Syrofen.StormSewerProduct.Tests
{
    /// <summary>
    /// Answers the product's open and save prompts as a user would: Mono's file dialog gets the file name and its
    /// Open/Save button (once its folder is listed), and a message box shown meanwhile is noted and closed.
    /// </summary>
    internal static class FileDialogAnswers
    {
        /// <summary>
        /// Mono's file dialog keeps its last folder and names in the user's shared dialog settings, which other runs
        /// leave behind; the dialog starts without them.
        /// </summary>
        internal static void ForgetLastDialog()
        {
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")
                ?.GetMethod("RemoveAllClassValues", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(null, new object[] { "FileDialog" });
        }

        /// <summary>An idle handler that answers the file dialog with the file name and notes the message boxes' texts.</summary>
        internal static EventHandler Answering(string fileName, List<string> messages)
        {
            return (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.GetType().Name == "DialogForm" && form.Visible)
                    {
                        FileDialog dialog = (FileDialog)Field(form, form.GetType(), "owner");
                        object folderLister = Field(dialog, typeof(FileDialog), "vfs");
                        System.Threading.Thread listing = (System.Threading.Thread)Field(folderLister, folderLister.GetType(), "worker");
                        if (listing != null && listing.IsAlive)
                            return;
                        ((ComboBox)Field(dialog, typeof(FileDialog), "fileNameComboBox")).Text = fileName;
                        ((Button)Field(dialog, typeof(FileDialog), "openSaveButton")).PerformClick();
                        return;
                    }
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        messages.Add(MessageText(form));
                        form.DialogResult = DialogResult.OK;
                        return;
                    }
                }
            };
        }

        /// <summary>A message box's caption and text (Mono's message box draws its text, which no control holds).</summary>
        internal static string MessageText(Form messageBox)
        {
            return messageBox.Text + ": " + Field(messageBox, messageBox.GetType(), "msgbox_text");
        }

        private static object Field(object owner, Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
