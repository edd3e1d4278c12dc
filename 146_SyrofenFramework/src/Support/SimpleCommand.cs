namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A command that runs the callback it was made with: a parameterless one ignores the argument
    /// of Execute(object), one that takes an object gets null from Execute().
    /// </summary>
    public class SimpleCommand : ICommand
    {
        public SimpleCommand(CommandDelegate acommanddelegate)
        {
            m_commandDelegate = acommanddelegate;
        }

        public SimpleCommand(ObjectCommandDelegate aobjectcommanddelegate)
        {
            m_objectCommandDelegate = aobjectcommanddelegate;
        }

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public virtual void Execute()
        {
            if (m_commandDelegate != null)
            {
                m_commandDelegate();
            }
            else
            {
                m_objectCommandDelegate(null);
            }
        }

        public virtual void Execute(object aobject)
        {
            if (m_objectCommandDelegate != null)
            {
                m_objectCommandDelegate(aobject);
            }
            else
            {
                m_commandDelegate();
            }
        }

        private CommandDelegate m_commandDelegate;
        private ObjectCommandDelegate m_objectCommandDelegate;
        private string m_label;
    }
}
