/*
 * Appends text lines to a DordeVioAPI.log file in a folder given once to InitializeAPILogger,
 * which keeps the path in shared static state and writes a separator row to mark the new session.
 * Log does nothing before that call and swallows any I/O error, so logging never throws into the
 * caller. GeneralException carries an eExceptionType code.
 */
using System;
using System.IO;

namespace DordeVio.Model
{
    public class APILogger
    {
        static string m_File;

        public static void InitializeAPILogger(string directoryPath)
        {
            m_File = directoryPath + "\\DordeVioAPI.log";
            AddSeparatorLine();
        }

        public static void Log(string value)
        {
            try
            {
                if (!String.IsNullOrEmpty(m_File))
                {
                    // Each call opens the file in append mode and disposes the writer, so every
                    // line is written out by the time Log returns and no handle stays open between
                    // calls.
                    using (StreamWriter sw = new System.IO.StreamWriter(m_File, true))
                    {
                        sw.WriteLine(value);
                    }
                }
            }
            catch
            {

            }
        }

        private static void AddSeparatorLine()
        {
            try
            {
                if (!String.IsNullOrEmpty(m_File))
                {
                    using (StreamWriter sw = new StreamWriter(m_File, true))
                    {
                        sw.WriteLine("=================================================================================================");
                    }
                }
            }
            catch
            {

            }
        }
    }

    public class GeneralException : Exception
    {
        private eExceptionType _exp;

        public eExceptionType Type
        {
            get { return _exp; }
        }

        public GeneralException(eExceptionType exp)
        {
            _exp = exp;
        }
    }
}
