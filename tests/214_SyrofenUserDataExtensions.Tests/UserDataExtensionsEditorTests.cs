using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.UserDataExtensions.Application;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.EditorModel;
using Syrofen.UserDataExtensions.Forms;
using Xunit;

namespace Syrofen.UserDataExtensions.Tests
{
    public class UserDataExtensionsEditorTests
    {
        /// <summary>
        /// A storm model database with one element type, the conduit with its standard diameter field,
        /// its Physical alternative, the standard alternative of user data extensions and the General
        /// number format, brought to its schema as the program brings a model to its product schema,
        /// so the element type carries the id of DomainElementType.
        /// </summary>
        private static GenericDataSource NewModel(string fileName)
        {
            GenericDataSource source = new GenericDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Storm");
            // The product's own types are made as standard types.
            StandardElementTypePermission.Assert();
            type.AddStandardAlternativeType("HMIUserDefinedExtensions");
            type.AddNumericFormatter("General");
            SchemaVersion schema = new SchemaVersion(1, 0, 0, 0);
            MetaDataCache cache = schema.MetaDataCache;
            MetaDataCache.AlternativeTypeRow physical = cache.AlternativeType.NewAlternativeTypeRow();
            physical.AlternativeTypeID = (int)AlternativeType.PhysicalAlternative;
            physical.Name = "Physical";
            physical.Label = "Physical";
            cache.AlternativeType.AddAlternativeTypeRow(physical);
            MetaDataCache.DomainElementTypeRow conduit = cache.DomainElementType.NewDomainElementTypeRow();
            conduit.DomainElementTypeID = (int)DomainElementType.ConduitElementManager;
            conduit.Name = "Conduit";
            conduit.Label = "Conduit";
            conduit.DomainElementShapeType = "Polyline";
            cache.DomainElementType.AddDomainElementTypeRow(conduit);
            MetaDataCache.FieldTypeRow diameterType = cache.FieldType.NewFieldTypeRow();
            diameterType.FieldDataType = (int)FieldDataType.Real;
            diameterType.StorageUnit = (int)UnitConversionManager.UnitIndex.Meters;
            cache.FieldType.AddFieldTypeRow(diameterType);
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(conduit, cache.DomainElementFieldType.AddDomainElementFieldTypeRow(diameterType, physical, "Diameter"));
            DataSetTypeSchemaMigrationLibrary.Migrate(type, schema, new Syrofen.Support.User.NullProgressIndicator());
            StandardElementTypePermission.RevertAssert();
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;
            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            dataSet.ScenarioManager.ActiveScenarioID = dataSet.ScenarioManager.Add();
            return source;
        }

        /// <summary>
        /// The host program starts the editor on its open model (as its Tools command does) and the
        /// user works the editor's toolbar: a field is added to the conduit, the definitions are
        /// exported to XML, the field is deleted and imported back from that file, and OK saves it
        /// into the model.
        /// </summary>
        [Fact]
        public void FieldAddedToAnElementTypeIsExportedImportedBackAndSaved()
        {
            // A folder of the test's own, which the file dialog lists: the shared temporary folder holds what other
            // runs write there (188's category bitmaps, which Mono's dialog fails to draw, stopping on an error box).
            string folder = Path.Combine(Path.GetTempPath(), "udx214-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string fileName = Path.Combine(folder, "model.sqlite");
            string xmlFile = Path.ChangeExtension(fileName, ".udx.xml");
            // The editor's user options and window settings are this test's own, not those other
            // runs on the machine wrote under the local application data folder.
            string userData = Path.ChangeExtension(fileName, ".userdata");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            // Mono's file dialog keeps its last folder, size and names in the user's shared dialog settings,
            // which other runs leave behind; with them the dialog here does not take the name typed into it,
            // so it starts without them.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")
                ?.GetMethod("RemoveAllClassValues", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                ?.Invoke(null, new object[] { "FileDialog" });
            GenericDataSource source = NewModel(fileName);
            try
            {
                IDomainDataSet dataSet = source.DomainDataSetManager.DomainDataSets(source.ActiveDataSetTypeID)[0];
                UDXApplicationModel applicationModel = new UDXApplicationModel(new object[] { fileName, Path.GetFileName(fileName) }, dataSet, new NumericPresentationManager());
                UDXParentFormModel formModel = new UDXParentFormModel(applicationModel);
                UDXParentForm editor = new UDXParentForm(formModel);

                string added = null;
                string exported = null;
                int fields = -1;
                int afterDelete = -1;
                Exception failure = null;
                Func<UDXTreeEditorModel> tree = delegate { return (UDXTreeEditorModel)formModel.UDXTreeEditorModel; };
                Func<DomainElementTypeTreeNodeModel> conduitNode = delegate { return (DomainElementTypeTreeNodeModel)tree().GetRootTreeNodeModels()[0]; };
                Queue<Action> steps = new Queue<Action>(new Action[]
                {
                    delegate
                    {
                        Assert.Equal("Conduit", tree().GetLabel(conduitNode()));
                        fields = conduitNode().UDXElementManager.Count;
                        tree().SelectedNodeModel = conduitNode();
                        Click(editor, "toolStripButtonUDXAddField");
                        added = conduitNode().UDXElementManager.ElementAt(fields).Name;
                    },
                    delegate
                    {
                        Click(editor, "toolStripButtonFileExportXML");
                        exported = File.ReadAllText(xmlFile);
                    },
                    delegate
                    {
                        tree().SelectedNodeModel = tree().GetChildTreeNodeModels(conduitNode())[fields];
                        Click(editor, "toolStripButtonUDXDeleteField");
                        afterDelete = conduitNode().UDXElementManager.Count;
                    },
                    delegate { Click(editor, "toolStripButtonFileImport"); },
                    delegate { ((Button)Field(editor, typeof(UDXParentForm), "buttonOk")).PerformClick(); },
                });

                bool busy = false;
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // The dialogs that the steps open are answered from the ticks that come while
                    // they are shown: the file prompts with the XML file, the delete question with
                    // Yes and the import list with OK. A tick is not raised again before its
                    // handler returns, so each step runs from the message loop, not from the tick.
                    if (AnswerDialogs(xmlFile) || busy || !editor.Visible || tree() == null || failure != null || steps.Count == 0)
                    {
                        return;
                    }
                    busy = true;
                    Action step = steps.Dequeue();
                    editor.BeginInvoke((MethodInvoker)delegate
                    {
                        try
                        {
                            step();
                        }
                        catch (Exception exception)
                        {
                            failure = exception;
                            editor.Close();
                        }
                        busy = false;
                    });
                };
                timer.Start();
                editor.StartApplication(new ApplicationContextBase(ApplicationMode.ShowDialog, false));
                timer.Dispose();

                Assert.Null(failure);
                Assert.Contains("name=\"" + added + "\"", exported, StringComparison.OrdinalIgnoreCase);
                Assert.Equal(fields, afterDelete);
                Assert.Equal(0, applicationModel.ExitCode);
                List<string> names = new List<string>();
                foreach (IFieldType fieldType in dataSet.DomainDataSetType().DomainElementType((int)DomainElementType.ConduitElementManager).FieldTypes())
                {
                    names.Add(fieldType.Name);
                }
                Assert.Contains(added, names);
            }
            finally
            {
                source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The checks that the editor runs before it exports or saves the definitions: a field
        /// needs a name, and an integer field a dimension, storage unit and number format, unless
        /// it is dimensionless with a number format.
        /// </summary>
        [Fact]
        public void FieldWithoutNameOrUnitsIsRefused()
        {
            UDXElement field = new UDXElement((int)DomainElementType.ConduitElementManager, null, new NumericPresentationManager());
            field.Validate();
            Assert.False(field.IsValid);
            Assert.Single(field.UserNotifications);

            field.Name = "PipeCount";
            field.DataType = (int)UDXFieldDataType.Integer;
            field.Validate();
            Assert.Equal(3, field.UserNotifications.Count);

            field.Formatter = "General";
            field.Validate();
            Assert.True(field.IsValid);

            field.Dimension = (int)DimensionType.Length;
            field.Validate();
            Assert.False(field.IsValid);
            field.StorageUnitIndex = UnitConversionManager.UnitIndex.Meters;
            field.Validate();
            Assert.True(field.IsValid);
        }

        /// <summary>
        /// A field is added to the conduit while another new field already has the name the next
        /// field would get, in other letters' case: the new field gets a name of its own.
        /// </summary>
        [Fact]
        public void FieldAddedBesideANameDifferingOnlyInCaseGetsItsOwnName()
        {
            string folder = Path.Combine(Path.GetTempPath(), "udx214-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            GenericDataSource source = NewModel(Path.Combine(folder, "model.sqlite"));
            try
            {
                IDomainDataSet dataSet = source.DomainDataSetManager.DomainDataSets(source.ActiveDataSetTypeID)[0];
                UDXElementManager probe = new UDXElementManager((int)DomainElementType.ConduitElementManager, dataSet, new NumericPresentationManager(), null);
                probe.Add();
                string second = probe.ElementAt(probe.Add()).Name;

                UDXElementManager fields = new UDXElementManager((int)DomainElementType.ConduitElementManager, dataSet, new NumericPresentationManager(), null);
                fields.ElementAt(fields.Add()).Name = second.ToLowerInvariant();
                int added = -1;
                Assert.True(System.Threading.Tasks.Task.Run(() => added = fields.Add()).Wait(TimeSpan.FromSeconds(30)));
                Assert.NotEqual(second.ToLowerInvariant(), fields.ElementAt(added).Name.ToLowerInvariant());
            }
            finally
            {
                source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The formula of a field is edited in the formula editor and the editor is cancelled: the
        /// field keeps its formula.
        /// </summary>
        [Fact]
        public void CancelledFormulaEditLeavesTheFieldsFormula()
        {
            string folder = Path.Combine(Path.GetTempPath(), "udx214-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string fileName = Path.Combine(folder, "model.sqlite");
            GenericDataSource source = NewModel(fileName);
            try
            {
                IDomainDataSet dataSet = source.DomainDataSetManager.DomainDataSets(source.ActiveDataSetTypeID)[0];
                UDXApplicationModel applicationModel = new UDXApplicationModel(new object[] { fileName, Path.GetFileName(fileName) }, dataSet, new NumericPresentationManager());
                UDXElementManager fields = new UDXElementManager((int)DomainElementType.ConduitElementManager, dataSet, new NumericPresentationManager(), null);
                UDXElement field = fields.ElementAt(fields.Add());
                field.DataType = (int)UDXFieldDataType.FormulaReal;
                field.Expression = "1";

                FormulaFieldEditorFormModel editor = new FormulaFieldEditorFormModel(applicationModel, field, fields);
                editor.Begin();
                editor.Formula = "2";
                editor.Cancel();

                Assert.Equal("1", field.Expression);
            }
            finally
            {
                source.Close();
                Directory.Delete(folder, true);
            }
        }

        private static object Field(object owner, Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(UDXParentForm editor, string toolStripButton)
        {
            ((ToolStripButton)Field(editor, typeof(UDXParentForm), toolStripButton)).PerformClick();
        }

        /// <summary>
        /// Answers the open modal dialog, if any: Mono's file dialog gets the file name and its
        /// Open/Save button, a message box the answer Yes, the import list its OK button.
        /// </summary>
        private static bool AnswerDialogs(string fileName)
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form.GetType().Name == "DialogForm" && form.Visible)
                {
                    FileDialog dialog = (FileDialog)Field(form, form.GetType(), "owner");
                    // The dialog lists the folder on a thread of its own that posts to the dialog
                    // when done: the dialog is answered only after that, not to close it first.
                    object folderLister = Field(dialog, typeof(FileDialog), "vfs");
                    System.Threading.Thread listing = (System.Threading.Thread)Field(folderLister, folderLister.GetType(), "worker");
                    if (listing != null && listing.IsAlive)
                    {
                        return true;
                    }
                    ((ComboBox)Field(dialog, typeof(FileDialog), "fileNameComboBox")).Text = fileName;
                    ((Button)Field(dialog, typeof(FileDialog), "openSaveButton")).PerformClick();
                    return true;
                }
                if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                {
                    form.DialogResult = DialogResult.Yes;
                    return true;
                }
                if (form is ImportEditorForm && form.Visible)
                {
                    ((Button)Field(form, typeof(ImportEditorForm), "buttonOk")).PerformClick();
                    return true;
                }
            }
            return false;
        }
    }
}
