/*
 * Turns a set of design standard definitions into rules, checks them against a domain data set and
 * passes the resulting messages to a message manager. A constructor fixes the definitions, the
 * data set and the message manager. RunDefinitions then validates the definitions, and only when
 * none fails does GenerateRules build one rule per recognised type and RunRules collect the
 * messages of the enabled ones. The messages are sorted most severe first and handed to the
 * manager, which is cleared beforehand, so each completed run replaces the earlier results.
 * Progress goes through the indicator passed to the run, kept in a field that the helper methods
 * share.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;

using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;


using System;
using System.Collections.Generic;

namespace Syrofen.DesignStandards.Forms
{
    #region Standards Runner Implementation
    public class DesignStandardProjectRunner
    {
        protected IDesignStandardManager m_definitionsManager;
        protected IDesignStandardMessageManager m_messagesManager;

        /// <summary>
        /// Taken from the manager at construction. Validation and rule generation cast every entry
        /// to DesignStandardQueryBasedDefinition, so any other definition type throws
        /// InvalidCastException there.
        /// </summary>
        private List<IDesignStandardDefinition> m_definitions;
        /// <summary>
        /// Data set that queries and rules run against; the project constructor replaces the
        /// manager's data set with the project's.
        /// </summary>
        protected IDomainDataSet m_domainDataSet;

        /// <summary>
        /// Written by ValidateStandards(): true only when no definition failed validation.
        /// RunDefinitions builds and runs rules only when it is true.
        /// </summary>
        protected bool m_computable;
        /// <summary>
        /// Indicator for the current run, stored at the start of RunDefinitions and read by the
        /// helpers through the private ProgressIndicator property.
        /// </summary>
        protected IProgressIndicator m_progressIndicator;

        #region Constructors

        private Syrofen.Framework.Application.IDomainProject m_project;

        public DesignStandardProjectRunner(IDesignStandardManager manager)
        {
            m_definitionsManager = manager;
            // Default message manager; the project constructor may swap in the one kept by the
            // project's lead file.
            m_messagesManager = new DesignStandardQueryBasedMessagesManager();
            m_definitions = manager.DesignStandardDefinitions;
            m_domainDataSet = manager.DomainDataSet;
        }

        /// <summary>
        /// Runs on the project's model and reports into the project's own messages (those its lead
        /// file keeps, which the message views show).
        /// </summary>
        public DesignStandardProjectRunner(IDesignStandardManager manager, Syrofen.Framework.Application.IDomainProject project)
            : this(manager)
        {
            m_project = project;
            m_domainDataSet = project.DomainDataSet;
            // The project must be a ProjectBase, otherwise this cast throws. When the lead file
            // does not implement IDesignStandardSettingsFile, the default manager from the chained
            // constructor stays.
            IDesignStandardSettingsFile settingsFile = ((Syrofen.Framework.Application.ProjectBase)project).LeadProjectFile as IDesignStandardSettingsFile;
            if (settingsFile != null)
            {
                m_messagesManager = settingsFile.DesignStandardMessagesManager;
            }
            // Done after the possible swap, so whichever manager is used works on the same data
            // set the rules run against.
            m_messagesManager.DomainDataSet = project.DomainDataSet;
            // Validation and rule generation read NumericPresentationManager from the query-based
            // manager, so it is set to the project's here.
            if (m_messagesManager is DesignStandardQueryBasedMessagesManager)
            {
                ((DesignStandardQueryBasedMessagesManager)m_messagesManager).NumericPresentationManager = project.NumericPresentationManager;
            }
        }

        #endregion

        #region Runner routines

        public List<IDesignStandardMessage> RunDefinitions(IProgressIndicator progressIndicator)
        {
            List<IDesignStandardMessage> messages = new List<IDesignStandardMessage>();

            // Must be stored before the first ProgressIndicator call, because that property only
            // reads this field.
            m_progressIndicator = progressIndicator;

            ProgressIndicator.AddTask("Check for Standards");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);
            {
                // With nothing to check, an empty list is returned at once, and the message
                // manager keeps whatever messages it already held.
                if (m_definitions == null || m_definitions.Count == 0)
                {
                    return messages;
                }
            }
            ProgressIndicator.EndTask();

            // Sets m_computable; a single invalid definition blocks the run of all of them.
            ValidateStandards();

            {
                if (m_messagesManager != null && m_messagesManager is DesignStandardQueryBasedMessagesManager)
                {
                    DesignStandardQueryBasedMessagesManager dsMessagesManager = (DesignStandardQueryBasedMessagesManager) m_messagesManager;
                    dsMessagesManager.Clear();
                }
            }

            // When validation failed, messages stays empty and the clears around this block leave
            // the manager with no messages. For example, with 3 definitions of which 1 is invalid,
            // none of the 3 is run.
            if (m_computable)
            {

                ProgressIndicator.AddTask("Running Standards");
                ProgressIndicator.IncrementTask();
                // Steps are counted per definition, but RunRules only steps for enabled rules, so
                // fewer steps than this total can be reported.
                ProgressIndicator.BeginTask(m_definitions.Count);

                // Rule order follows definition order, minus definitions whose type has no case in
                // GenerateRules.
                List<IDesignStandardRule> rules = GenerateRules(m_definitions);

                RunRules(rules, messages);
            }


            ProgressIndicator.EndTask();

            ProgressIndicator.AddTask("Adding Messages to the Manager");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(messages.Count);

            // just to be sure
            if (m_messagesManager != null && m_messagesManager is DesignStandardQueryBasedMessagesManager)
            {
                DesignStandardQueryBasedMessagesManager dsMessagesManager = (DesignStandardQueryBasedMessagesManager) m_messagesManager;
                dsMessagesManager.Clear();
            }

            // Sorted before being added, so the manager receives the messages most severe first.
            messages.Sort(CompareBySeverity);
            m_messagesManager.Add(messages);

            ProgressIndicator.EndTask();

            ProgressIndicator.AddTask("Updating Tab View");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);

            if (m_messagesManager != null && m_messagesManager is DesignStandardQueryBasedMessagesManager)
            {
                DesignStandardQueryBasedMessagesManager dsMessagesManager = (DesignStandardQueryBasedMessagesManager) m_messagesManager;
                // Tells the query-based manager that a check has finished; other manager types get
                // no such call.
                dsMessagesManager.DesignStandardsChecked();
            }

            ProgressIndicator.EndTask();

            ProgressIndicator.Done();

            return messages;
        }

        /// <summary>
        /// Validates every definition and records the overall result in m_computable. Validation
        /// only happens when the message manager is query-based, since its
        /// NumericPresentationManager is needed; with another manager every definition counts as
        /// valid.
        /// </summary>
        public void ValidateStandards()
        {
            ProgressIndicator.AddTask("Validating Standards");
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(m_definitions.Count);

            m_computable = true;
            foreach(DesignStandardQueryBasedDefinition dsd in m_definitions)
            {
                if (m_messagesManager != null && m_messagesManager is DesignStandardQueryBasedMessagesManager)
                {
                    DesignStandardQueryBasedMessagesManager dsMessagesManager = (DesignStandardQueryBasedMessagesManager) m_messagesManager;
                    if (!dsd.IsValid(m_domainDataSet, dsMessagesManager.NumericPresentationManager))
                    { 
                        m_computable = false; 
                    }
                }
                
                // One step per definition, whether it is valid or not, matching the total given to
                // BeginTask.
                ProgressIndicator.IncrementStep();
            }

            ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Runs the same checks without progress reporting and without touching m_computable. It
        /// returns the definitions that failed and sets computable to whether there were none. For
        /// example, with 4 definitions of which 2 are invalid, it returns those 2 and computable is
        /// false.
        /// </summary>
        public List<DesignStandardQueryBasedDefinition> ValidateStandards(ref bool computable)
        {
            computable = true;
            
            List<DesignStandardQueryBasedDefinition> standards = new List<DesignStandardQueryBasedDefinition>();
            
            foreach (DesignStandardQueryBasedDefinition dsd in m_definitions)
            {
                if (m_messagesManager != null && m_messagesManager is DesignStandardQueryBasedMessagesManager)
                {
                    DesignStandardQueryBasedMessagesManager dsMessagesManager = (DesignStandardQueryBasedMessagesManager) m_messagesManager;
                    if (!dsd.IsValid(m_domainDataSet, dsMessagesManager.NumericPresentationManager))
                    {
                        computable = false;
                        standards.Add(dsd);
                    }
                }
            }

            return standards;

        }

        public List<IDesignStandardMessage> Run()
        {
            // A NullProgressIndicator lets callers without a progress display use the same run
            // path.
            return RunDefinitions(new NullProgressIndicator());
        }

        public List<IDesignStandardMessage> Run(IProgressIndicator progressIndicator)
        {
            return RunDefinitions(progressIndicator);
        }

        #endregion

        #region Support Methods
        /// <summary>
        /// Builds one rule per definition of a known type, in list order. Disabled definitions
        /// still get a rule carrying IsEnabled = false, which RunRules then skips. Every case reads
        /// NumericPresentationManager through a cast of MessagesManager to the query-based manager,
        /// so another manager type throws here.
        /// </summary>
        protected List<IDesignStandardRule> GenerateRules(List<IDesignStandardDefinition> definitions)
        {
            List<IDesignStandardRule> rules = new List<IDesignStandardRule>(); 
            
            foreach (IDesignStandardDefinition definition in definitions)
            {
                bool isDefinitionEnabled = definition.IsEnabled;
                string standardLabel = definition.StandardLabel;
                NotificationLevel messageLevel = definition.MessageLevel;
                int elementTypeId = definition.ElementTypeID;
                // The query exists only on the query-based definition, hence the cast.
                DomainQueryElement query = ((DesignStandardQueryBasedDefinition) definition).Query;
                IField field = definition.CriterionField;
                int comparisonOperator = definition.CriterionComparisonOperator;
                Unit unit = definition.CriterionUnit;
                string criterionValue = definition.CriterionValue;
                DesignStandardType type = definition.Type; 

                switch (definition.Type)
                {
                    case DesignStandardType.Range:

                        double minimumValue;
                        // The TryParse results are ignored, so an unparseable bound becomes 0.
                        double.TryParse(definition.MinimumValue, out minimumValue);

                        double maximumValue;
                        double.TryParse(definition.MaximumValue, out maximumValue);

                        NumericalRangeDesignStandardQueryRule numericalRangeRule = 
                            new NumericalRangeDesignStandardQueryRule(isDefinitionEnabled, standardLabel, messageLevel,
                            elementTypeId, query, ((DesignStandardQueryBasedMessagesManager)MessagesManager).NumericPresentationManager,
                            field, comparisonOperator,
                            unit, minimumValue, maximumValue);

                        rules.Add(numericalRangeRule);

                        break;

                    case DesignStandardType.Nonnumerical:
                        
                        NonNumericalDesignStandardQueryRule nonNumericalRule = new NonNumericalDesignStandardQueryRule(isDefinitionEnabled, 
                            standardLabel, messageLevel,
                            elementTypeId, query, 
                            ((DesignStandardQueryBasedMessagesManager)MessagesManager).NumericPresentationManager,
                            field, comparisonOperator,
                            unit, criterionValue);
                        
                        rules.Add(nonNumericalRule);
                        break;

                    case DesignStandardType.Numerical: 

                        NumericalDesignStandardQueryRule numericalRule = new NumericalDesignStandardQueryRule(isDefinitionEnabled,
                            standardLabel, messageLevel,
                            elementTypeId, query,
                            ((DesignStandardQueryBasedMessagesManager)MessagesManager).NumericPresentationManager,
                            field, comparisonOperator,
                            unit, criterionValue);

                        rules.Add(numericalRule);
                        break;

                    case DesignStandardType.Enumerated:

                        // This constructor takes its arguments in a different order from the
                        // others and also receives the criterion enum value.
                        EnumeratedDesignStandardQueryRule enumeratedRule = new EnumeratedDesignStandardQueryRule(isDefinitionEnabled,
                            standardLabel, messageLevel,
                            elementTypeId, field, comparisonOperator, unit, criterionValue, definition.CriterionEnumValue,
                            query, ((DesignStandardQueryBasedMessagesManager)MessagesManager).NumericPresentationManager);
                        
                        rules.Add(enumeratedRule);
                        break;

                    // Definitions of unlisted types get no rule, which shifts the index of every
                    // later rule relative to its definition.
                    default: break;
                }
            }

            return rules;
        }

        /// <summary>
        /// Collects the messages of each enabled rule in list order. The index i passed to
        /// CheckForMessages is the rule's position in rules, not necessarily its definition's
        /// position.
        /// </summary>
        private void RunRules(List<IDesignStandardRule> rules, List<IDesignStandardMessage> messages)
        {
            for(int i=0; i<rules.Count; ++i)
            {
                IDesignStandardRule rule = rules[i];
                if (rule.IsEnabled)
                {
                    messages.AddRange(rule.CheckForMessages(m_domainDataSet, i));
              
                    // Steps only for enabled rules, so disabled ones leave the task short of its
                    // total.
                    ProgressIndicator.IncrementStep();
                }
            }
        }

        #endregion

        #region Public Properties

        public IDesignStandardMessageManager MessagesManager
        {
            get
            {
                return m_messagesManager;
            }
        }

        private IProgressIndicator ProgressIndicator
        {
            get
            {
                return m_progressIndicator;
            }

            set
            {
                m_progressIndicator = value;
            }
        }

        private Syrofen.Framework.Application.IDomainProject Project
        {
            get
            {
                return m_project;
            }
        }

        #endregion

        /// <summary>
        /// Reversing the operands sorts by Level in descending order. For x.Level 1 and y.Level 2
        /// the result is positive, so x goes after y. List.Sort is not stable, so messages of equal
        /// level may not keep the order the rules produced.
        /// </summary>
        private static int CompareBySeverity(IDesignStandardMessage x, IDesignStandardMessage y)
        {
            return y.Level.CompareTo(x.Level);
        }
    }        

    #endregion
}
