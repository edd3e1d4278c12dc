/*
 * Holds an SQL error's message text and numeric error code, and hands each back unchanged through
 * its own getter method.
 */
using System;

namespace Bentley.EngineeringContent.Storage.Oracle
    {    
    public partial class SQLException
       {
       private String m_text;
       private int m_errorCode;

       public String getMessage()
          {
          return m_text;
          }
          
       public int getErrorCode() 
          {
          return m_errorCode;
          }       
       }
    }
