/*
 * Runs a set of design standard definitions against a domain data set and collects the messages
 * they produce. The constructor takes the definitions and the data set from a definitions manager.
 * RunDefinitions validates every definition, and only if all of them are valid does it build one
 * rule per definition by type and run each enabled rule. The messages found are sorted most severe
 * first, appended to the runner's own DesignStandardMessagesManager and returned. Progress goes
 * through an indicator that RunDefinitions stores in a field, which the other steps then use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.DesignStandards;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;


namespace Syrofen.DesignStandards.Calculations
{
    public class DesignStandardRunner
    {
        #region Private member variables

        protected IDesignStandardManager m_definitionsManager;
        protected DesignStandardMessagesManager m_messagesManager;
        private List<IDesignStandardDefinition> m_definitions;
        protected IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Set by ValidateStandards. A single invalid definition turns it false and stops every
        /// rule from running, not only that definition's rule.
        /// </summary>
        protected bool m_computable;
        protected IProgressIndicator m_progressIndicator;

        #endregion Private member variables

        #region Constructors

        public DesignStandardRunner(IDesignStandardManager manager)
        {
            m_definitionsManager = manager;
            m_messagesManager = new DesignStandardMessagesManager();
            m_definitions = manager.DesignStandardDefinitions;

            m_domainDataSet = manager.DomainDataSet;
        }

        #endregion Constructors

        #region Public methods

        public List<IDesignStandardMessage> RunDefinitions(IProgressIndicator progressIndicator)
        {
            List<IDesignStandardMessage> standardMessages = new List<IDesignStandardMessage>();
            m_progressIndicator = progressIndicator;
            ProgressIndicator.AddTask("Check for Standards");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);
            
            // With no definitions, the method returns an empty list at once and adds nothing to
            // the messages manager.
            if (m_definitions == null || m_definitions.Count == 0)
            {
                return standardMessages;
            }
            
            ProgressIndicator.EndTask();
            
            // Recomputes m_computable from this run's definitions before any rule is built.
            ValidateStandards();

            if (m_computable)
            {
                // Begin Task
                ProgressIndicator.AddTask("Running Standards");
                ProgressIndicator.IncrementTask();
                ProgressIndicator.BeginTask(m_definitions.Count);

                List<IDesignStandardRule> rules = GenerateRules(m_definitions);

                RunRules(rules, standardMessages);
            }

            //// Complete Task
            ProgressIndicator.EndTask();

            // Add the messages to the message mananger.
            ProgressIndicator.AddTask("Adding Messages to the Manager");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(standardMessages.Count);
            // Sorted before it is added, so each batch sits in the manager's list in severity
            // order.
            standardMessages.Sort(CompareBySeverity);
            m_messagesManager.Add(standardMessages);
            ProgressIndicator.EndTask();

            ProgressIndicator.AddTask("Updating Tab View");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);
            
            ProgressIndicator.EndTask();
            ProgressIndicator.Done();
            
            return standardMessages;
        }

        public void ValidateStandards()
        {
            ProgressIndicator.AddTask("Validating Standards");
            ProgressIndicator.IncrementTask();
            // Relies on m_progressIndicator having been set, which RunDefinitions does before it
            // calls this method.
            ProgressIndicator.BeginTask(m_definitions.Count);
            m_computable = true;
            foreach (IDesignStandardDefinition definition in m_definitions)
            {
                if (!definition.IsValid(m_domainDataSet))
                    m_computable = false;
                ProgressIndicator.IncrementStep();
            }

            ProgressIndicator.EndTask();
        }

        public List<IDesignStandardMessage> GenerateMessages()
        {
            // Supplies an indicator that takes the progress calls when no visible progress is
            // wanted.
            return RunDefinitions(new NullProgressIndicator());
        }

        #endregion Public methods

        #region Protected Methods

        // This is generally the only method subclasses should override to either
        // choose a different type of rule or do some other customization
        protected virtual List<IDesignStandardRule> GenerateRules(List<IDesignStandardDefinition> definitions)
        {
            // Builds one rule per definition; each rule receives the definition's settings, not
            // the definition object.
            List<IDesignStandardRule> rules = new List<IDesignStandardRule>();
            foreach (IDesignStandardDefinition definition in definitions)
            {
                bool enabled = definition.IsEnabled;
                String name = definition.StandardLabel;
                NotificationLevel level = definition.MessageLevel;
                int elementTypeID = definition.ElementTypeID;
                IField field = definition.CriterionField;
                int op = definition.CriterionComparisonOperator;
                Unit unit = definition.CriterionUnit;
                String criterionValue = definition.CriterionValue;

                DesignStandardType type = definition.Type;

                // A type outside the four cases yields no rule, so the rule list can be shorter
                // than the definitions list.
                switch (type)
                {
                    case DesignStandardType.Enumerated:
                        EnumeratedDesignStandardRule enumRule = new EnumeratedDesignStandardRule(enabled, name, level, elementTypeID, field, op, unit, criterionValue, definition.CriterionEnumValue);
                        rules.Add(enumRule);
                        break;

                    case DesignStandardType.Nonnumerical:
                        NonNumericalDesignStandardRule nonNumRule = new NonNumericalDesignStandardRule(enabled, name, level, elementTypeID, field, op, unit, criterionValue);
                        rules.Add(nonNumRule);
                        break;
                    case DesignStandardType.Numerical:
                        NumericalDesignStandardRule numRule = new NumericalDesignStandardRule(enabled, name, level, elementTypeID, field, op, unit, criterionValue);
                        rules.Add(numRule);
                        break;
                    case DesignStandardType.Range:
                        double minValue;
                        // A minimum or maximum string that fails to parse becomes 0, so "abc"
                        // gives a range bound of 0 rather than an error.
                        double.TryParse(definition.MinimumValue, out minValue);
                        double maxValue;
                        double.TryParse(definition.MaximumValue, out maxValue);
                        NumericalRangeDesignStandardRule rangeRule = new NumericalRangeDesignStandardRule(enabled, name, level, elementTypeID, field, op, unit, minValue, maxValue);
                        rules.Add(rangeRule);
                        break;
                }                
            }

            return rules;
        }

        private void RunRules(List<IDesignStandardRule> rules, List<IDesignStandardMessage> messages)
        {
            // The loop index is passed to CheckForMessages, so each rule is told its position in
            // the rules list.
            for (int i = 0; i < rules.Count; i++)
            {
                IDesignStandardRule rule = rules[i];
                if (rule.IsEnabled)
                {
                    messages.AddRange(rule.CheckForMessages(m_domainDataSet, i));
                    // Steps are counted only for enabled rules, so the task can end short of
                    // definitions.Count steps.
                    ProgressIndicator.IncrementStep();
                }
            }
        }

        #endregion Protected Methods

        #region Public properties

        public DesignStandardMessagesManager MessagesManager
        {
            get { return m_messagesManager; }
        }

        #endregion Public properties

        #region Private properties

        /// <summary>
        /// Alias of m_progressIndicator, used by every progress call in the run.
        /// </summary>
        private IProgressIndicator ProgressIndicator
        {
            get { return m_progressIndicator; }
            set { m_progressIndicator = value;  }
        }

        #endregion Private properties

        #region Private methods
        
        private static int CompareBySeverity(IDesignStandardMessage x, IDesignStandardMessage y)
        {
            // Compares y with x to reverse the usual order, so a higher Level sorts earlier.
            return y.Level.CompareTo(x.Level);
        }

        #endregion Private methods
    }
}
