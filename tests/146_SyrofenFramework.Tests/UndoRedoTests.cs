/*
 * Checks the undo manager in four cases: an edit made through a numeric-formatter editor, a new
 * edit made after an undo, the limit on history length, and composite actions. The last three
 * cases use LoggedAction. At each hook it appends "do", "undo" or "redo" and its label to a list
 * shared with the test. Each test can then assert the exact order in which the manager called the
 * hooks.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class UndoRedoTests
    {
        [Fact]
        public void NumericFormatEditIsUndoneAndRedone()
        {
            // As NumericFormatterFormModel joins them: the editor records into the undo manager.
            var formatter = new NumericFormatter(1, "length", Unit.Feet, "f", 2);
            // One formatter at 2 decimal digits for the "length" key; the editor below edits it
            // through this manager.
            NumericPresentationManager npm = NumericPresentationManager.Initialized(new ArrayList { formatter });
            var editor = new NumericFormatterEditorModel("length", npm);
            var undoManager = new UndoManager(10);
            // The undo manager is attached before BeginEdit, so the edit made between BeginEdit
            // and EndEdit is recorded as one undoable step.
            editor.UndoManager = undoManager;
            int formatChanges = 0;
            // Counts FormatChanged notifications over the edit, the undo and the redo; the count
            // is checked at the end.
            npm.FormatChanged += (sender, e) => formatChanges++;

            editor.BeginEdit();
            ((FieldDefinitionBase)editor.FieldDefinitionNamed("NumericFormatter.DecimalDigits")).SetValueAt(editor.Position, 4);
            editor.EndEdit();

            Assert.Equal(4, formatter.DecimalDigits);
            Assert.True(undoManager.CanUndo());

            // Undo reports success and puts the digits back to 2; the undone edit then becomes
            // available to redo.
            Assert.True(undoManager.Undo());
            Assert.Equal(2, formatter.DecimalDigits);
            Assert.True(undoManager.CanRedo());

            Assert.True(undoManager.Redo());
            Assert.Equal(4, formatter.DecimalDigits);
            // After the one redo, nothing is left on the redo side.
            Assert.False(undoManager.CanRedo());
            Assert.Equal(2, formatChanges);
        }

        [Fact]
        public void NewEditAfterUndoDropsTheRedoBranch()
        {
            var log = new List<string>();
            var undoManager = new UndoManager(10);
            // DoAction runs the action (logging "do a") and records it in the manager.
            new LoggedAction("a", log).DoAction(undoManager);
            new LoggedAction("b", log).DoAction(undoManager);

            undoManager.Undo();
            // Recording c while b waits on the redo side discards b.
            new LoggedAction("c", log).DoAction(undoManager);

            Assert.False(undoManager.CanRedo());
            Assert.Equal("c", undoManager.LastActionLabel);
            // Undoing c goes straight back to a, which becomes the reported label.
            undoManager.Undo();
            Assert.Equal("a", undoManager.LastActionLabel);
        }

        [Fact]
        public void HistoryBeyondMaxLevelsForgetsTheOldestEdit()
        {
            var log = new List<string>();
            // Room for two levels: recording c pushes a out of the history.
            var undoManager = new UndoManager(2);
            foreach (string label in new[] { "a", "b", "c" })
                new LoggedAction(label, log).DoAction(undoManager);

            // Undo(2) steps back twice, c and then b; a was already dropped, so nothing is left to
            // undo.
            Assert.True(undoManager.Undo(2));
            Assert.False(undoManager.CanUndo());
            Assert.Equal(new[] { "do a", "do b", "do c", "undo c", "undo b" }, log);
        }

        [Fact]
        public void CompositeUndoesItsPartsInReverseAndRedoesThemInOrder()
        {
            var log = new List<string>();
            var undoManager = new UndoManager(10);
            // The null argument leaves the composite without a label of its own.
            CompositeUndoableAction composite = undoManager.NewCompositeUndoableAction(null);
            // The parts run at once ("do a", "do b" are logged) and are recorded in the composite,
            // not in the manager.
            new LoggedAction("a", log).DoAction(composite);
            new LoggedAction("b", log).DoAction(composite);
            // Adding the finished composite does not run its parts again; the log holds one "do"
            // entry for each part.
            undoManager.AddAction(composite);

            // With no label of its own, the composite reports its first part's label.
            Assert.Equal("a", undoManager.LastActionLabel);
            undoManager.Undo();
            undoManager.Redo();
            Assert.Equal(new[] { "do a", "do b", "undo b", "undo a", "redo a", "redo b" }, log);
        }

        /// <summary>
        /// Undoable action that only writes "verb label" into the shared log at each hook, so tests
        /// see the order of the calls.
        /// </summary>
        private class LoggedAction : UndoableActionBase
        {
            private readonly string m_label;
            private readonly List<string> m_log;

            public LoggedAction(string label, List<string> log)
            {
                m_label = label;
                m_log = log;
            }

            public override string Label
            {
                get { return m_label; }
            }

            protected override void DoActionBasic()
            {
                m_log.Add("do " + m_label);
            }

            protected override void RedoActionBasic()
            {
                m_log.Add("redo " + m_label);
            }

            protected override void UndoActionBasic()
            {
                m_log.Add("undo " + m_label);
            }
        }
    }
}
