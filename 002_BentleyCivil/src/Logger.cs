/*
 * Wraps a named logger and prefixes each message with an indent showing nesting. Indent and
 * Unindent move a level counter and mark the next message as the first at that level. IndentStr
 * turns the level into four spaces per level followed by "+ " for that first message or "| " for
 * later ones. Log and LogObject clear the first-message flag, while the severity-named methods
 * only add the prefix and pass the call through.
 */
using System;

using Bentley.Logging;
using Bentley.ECSystem.Logging;

/// <summary>
/// Type that encapsulates logger calls. Indentation is done here to clarify
/// the flow of the analysis.
/// </summary>
namespace Bentley.Civil
{
    public class Logger
    {
        /// <summary>
        /// Nesting depth, raised by Indent and lowered by Unindent; a negative value just produces
        /// no spaces.
        /// </summary>
        private int m_level;
        private ILogger m_logger = LoggerManager.CreateLogger("Objects.RuleManagement.RuleManager.Transient");
        /// <summary>
        /// True until a Log or LogObject call at the current level, and set again by each Indent or
        /// Unindent.
        /// </summary>
        private bool m_firstLogForIndent = true;

        public Logger(string name)
        {
            m_logger = LoggerManager.CreateLogger(name);
        }

        private string IndentStr
        {
            get
            {
                // For example, level 2 with the flag set gives eight spaces then "+ "; the next
                // Log call at that level gets eight spaces then "| ".
                string indent = "";
                for (int i = 0; i < m_level; i++)
                {
                    indent += "    ";
                }

                if (m_firstLogForIndent)
                {
                    indent += "+ ";

                }
                else
                {
                    indent += "| ";
                }


                return indent;
            }
        }

        public void Indent()
        {
            m_firstLogForIndent = true;

            m_level++;
        }

        public void Unindent()
        {
            m_firstLogForIndent = true;

            m_level--;
        }

        public int Log(SEVERITY sev, string str, params object[] args)
        {
            str = IndentStr + str;
            // Cleared after building the prefix, so this call itself still gets "+ " when it is
            // first at its level.
            m_firstLogForIndent = false;

            return m_logger.message(sev, str, args);
        }

        public int LogObject(SEVERITY sev, string str, object obj)
        {
            // Cleared before building the prefix, so LogObject always gets "| ", even as the first
            // message after Indent.
            m_firstLogForIndent = false;

            str = IndentStr + str;

            // For example, LogObject("count", 5) logs "count: [5] System.Int32 " after the indent,
            // while a null object logs "count: UNDEFINED".
            if( obj != null )
                return m_logger.message(sev, str + ": [{0}] {1} ", obj, obj.GetType());
            else
                return m_logger.message(sev, str + ": UNDEFINED");
        }

        public int Log(string str, params object[] args)
        {
            str = IndentStr + str;
            m_firstLogForIndent = false;

            return m_logger.message(SEVERITY.DEBUG, str, args);
        }

        public int LogObject(string str, object obj)
        {
            m_firstLogForIndent = false;

            str = IndentStr + str;

            if( obj != null )
                return m_logger.message(SEVERITY.DEBUG, str + ": [{0}] {1} ", obj, obj.GetType());
            else
                return m_logger.message(SEVERITY.DEBUG, str + ": UNDEFINED");
        }

        /// <summary>
        /// This and the severity-named methods below leave the flag as it is, so they keep printing
        /// "+ " until a Log or LogObject call clears it.
        /// </summary>
        public int debug(string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.debug(msg, args);
        }

        public int debug(string msg)
        {
          msg = IndentStr + msg;
          return m_logger.debug(msg);
        }

        public int error(string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.error(msg, args);
        }

        public int error(string msg)
        {
          msg = IndentStr + msg;
          return m_logger.error(msg);
        }

        public int fatal(string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.fatal(msg, args);
        }

        public int fatal(string msg)
        {
          msg = IndentStr + msg;
          return m_logger.fatal(msg);
        }

        public int info(string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.info(msg, args);
        }

        public int info(string msg)
        {
          msg = IndentStr + msg;
          return m_logger.info(msg);
        }

        /// <summary>
        /// Needs no prefix; the question goes straight to the wrapped logger.
        /// </summary>
        public bool isSeverityEnabled(SEVERITY sev)
        {
          return m_logger.isSeverityEnabled(sev);
        }

        public int message(string nameSpace, SEVERITY sev, string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.message(nameSpace, sev, msg, args);
        }

        public int message(string nameSpace, SEVERITY sev, string msg)
        {
          msg = IndentStr + msg;
          return m_logger.message(nameSpace, sev, msg);
        }

        public int message(SEVERITY sev, string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.message(sev, msg, args);
        }

        public int message(SEVERITY sev, string msg)
        {
          msg = IndentStr + msg;
          return m_logger.message(sev, msg);
        }

        public int trace(string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.trace(msg, args);
        }

        public int trace(string msg)
        {
          msg = IndentStr + msg;
          return m_logger.trace(msg);
        }

        public int warning(string msg, params object[] args)
        {
          msg = IndentStr + msg;
          return m_logger.warning(msg, args);
        }

        public int warning(string msg)
        {
          msg = IndentStr + msg;
          return m_logger.warning(msg);
        }
    }
}
