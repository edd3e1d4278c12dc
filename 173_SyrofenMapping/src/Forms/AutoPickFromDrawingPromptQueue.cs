/*
 * Builds a short queue of fields whose values are picked from the drawing, taken from the start of
 * a property grid editor model's field list, and runs their pick commands one at a time. The
 * constructor fills the queue once. Callers then check IsEmpty and call
 * ExecuteCurrentPickFromDrawing once for each pick, or call Clear to drop the remaining picks.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;

namespace Syrofen.Mapping.Forms
{
    public class AutoPickFromDrawingPromptQueue
    {
        private Queue<IFieldDefinition> m_autoPickFromDrawingFieldDefinitions = new Queue<IFieldDefinition>();

        public AutoPickFromDrawingPromptQueue(IPropertyGridEditorModel pgEditorModel)
        {
            // Initialize queue
            InitializeAutoPickFromDrawingFieldDefinitions(pgEditorModel);
        }

        internal bool IsEmpty
        {
            get { return AutoPickFromDrawingFieldDefinitions.Count == 0; }
        }

        internal void Clear()
        {
            AutoPickFromDrawingFieldDefinitions.Clear();
        }

        /// <summary>
        /// Dequeue throws when the queue is empty, so check IsEmpty first. The filter guarantees
        /// that the queued field has exactly one extra edit command to run.
        /// </summary>
        internal void ExecuteCurrentPickFromDrawing()
        {
            // Dequeue
            IFieldDefinition currFieldDefinition = AutoPickFromDrawingFieldDefinitions.Dequeue();

            // Pick from drawing
            currFieldDefinition.ExtraEditCommands[0].Execute();
        }

        private void InitializeAutoPickFromDrawingFieldDefinitions(IPropertyGridEditorModel pgEditorModel)
        {
            AutoPickFromDrawingFieldDefinitions.Clear();

            // Only the first two fields are examined, and only a leading run of them qualifies. If
            // field 0 fails the test, field 1 is never queued, even if it would pass.
            for (int i = 0; i < Math.Min(pgEditorModel.FieldDefinitions.Count, 2); i++)
            {
                IFieldDefinition currFieldDefinition = pgEditorModel.FieldDefinitions[i] as IFieldDefinition;

                if (IsPickFromDrawingFieldDefinition(currFieldDefinition))
                {
                    AutoPickFromDrawingFieldDefinitions.Enqueue(currFieldDefinition);
                }
                else
                {
                    break;
                }
            }
        }

        private bool IsPickFromDrawingFieldDefinition(IFieldDefinition fdef)
        {
            // A null from the 'as' cast fails the 'is' test, so it also ends the loop.
            return (fdef is IChoiceFieldDefinition) &&
                   (fdef.FieldDataType == Syrofen.Support.Support.FieldDataType.DataField) &&
                   (fdef.ExtraEditCommands.Count == 1);
        }

        private Queue<IFieldDefinition> AutoPickFromDrawingFieldDefinitions
        {
            get { return m_autoPickFromDrawingFieldDefinitions; }
        }
    }
}
