using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Bentley.EngineeringContent.StorageConfiguration.Oracle;
using Xunit;

namespace Bentley.EngineeringContent.StorageConfiguration.Oracle.Tests
{
    public class OracleConfigurationSetTests
    {
        // The Test button of a set made of host, port and service parts: the parts become an
        // Oracle connect descriptor, the logon to it is refused (no server here) and the edit
        // control hands the refusal to its listener.
        [Fact]
        public void RawConnectTestButtonReportsTheRefusal()
        {
            RawConnectConfigurationSet set = new RawConnectConfigurationSet();
            set.Name = "Roads";
            set.UserName = "SCOTT";
            set.Host = "dbsrv-" + Path.GetRandomFileName();
            set.Port = "1521";
            set.RemoteServiceName = "ORCL";
            Assert.Equal("(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + set.Host + ")(PORT = 1521)))(CONNECT_DATA = (SERVICE_NAME = ORCL)))", set.ConnectionString);

            RawConnectEditControl editor = (RawConnectEditControl)set.EditorViewer;
            editor.Password = "TIGER";
            Exception reported = null;
            editor.AttemptedTestConnection += (sender, ex) => reported = ex;
            Button testButton = (Button)typeof(RawConnectEditControl).GetField("TestOrConnectButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(testButton, new object[] { EventArgs.Empty });

            Assert.IsType<ApplicationException>(reported);
            Assert.Equal("The connection to the database failed: " + reported.InnerException.Message, reported.Message);
            Assert.Contains("ORA-12541", reported.Message);
            Assert.Contains(set.Host, reported.Message);
        }

        // A set's editor that was disabled and is then made updateable again offers the user box
        // for editing and shows the password box and the button to log on with.
        [Fact]
        public void EditorDisabledThenUpdateableOffersTheLogon()
        {
            RawConnectEditControl editor = new RawConnectEditControl();
            using (Form form = new Form())
            {
                form.Controls.Add(editor);
                form.Show();
                editor.FieldAccess = EditControlFieldAccessEnum.Disabled;
                editor.FieldAccess = EditControlFieldAccessEnum.AllUpdateable;

                Func<string, Control> field = name => (Control)typeof(RawConnectEditControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                Assert.False(((TextBox)field("UserTextBox")).ReadOnly);
                Assert.True(field("PasswordTextBox").Visible);
                Assert.True(field("TestOrConnectButton").Visible);
            }
        }

        // The editors, made without a set as the designer makes them, take what the user types.
        [Fact]
        public void EditorsWithoutASetTakeTyping()
        {
            ServiceNameEditControl editor = new ServiceNameEditControl();
            editor.UserName = "SCOTT";
            Assert.Equal("SCOTT", editor.UserName);
            RawConnectEditControl rawEditor = new RawConnectEditControl();
            rawEditor.UserName = "SCOTT";
            Assert.Equal("SCOTT", rawEditor.UserName);
        }

        // Testing a set named by a TNS service: the throwaway logon is refused the same way.
        [Fact]
        public void ServiceNameTestConnectRefusedWithoutAServer()
        {
            ServiceNameConfigurationSet set = new ServiceNameConfigurationSet();
            set.UserName = "SCOTT";
            set.ServiceName = "ORCL_" + Path.GetRandomFileName();

            ApplicationException refusal = Assert.Throws<ApplicationException>(() => set.TestConnect("TIGER"));
            Assert.Contains("ORA-12541", refusal.Message);
            Assert.Contains(set.ServiceName, refusal.Message);
        }
    }
}
