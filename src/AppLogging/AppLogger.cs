/*
 * Writes the program's messages through one named log4net logger: ConfigureLogging loads the XML
 * configuration, and LogException, LogDebug and LogInformation format their text before writing
 * it. Each method catches its own failure and reports it through LogException. All three writers
 * write at log4net's Error level.
 */
using System;
using log4net;

namespace AppLogging
{
    class AppLogger
    {
        /// <summary>
        /// Static, so it is fetched once when the class is first used and shared by every method.
        /// </summary>
        private static ILog Log = LogManager.GetLogger("LuceneSearchEngine");
        public static void ConfigureLogging()
        {
            try
            {
                // With no arguments, Configure reads the log4net section of the application's
                // configuration file; until it runs the logger has no configured appenders.
                log4net.Config.XmlConfigurator.Configure();
            }
            catch (Exception exp)
            {
                AppLogger.LogException("ExceptionLogger", "ConfigureLogFile", exp);
            }
        }

        public static void LogException(string className, string functionName, Exception exp)
        {
            try
            {
                // The blank entry separates each report from the one before it. For example,
                // LogException("DomainBrowser", "GetHostNames", ex) writes the blank entry, then
                // "DomainBrowser -> GetHostNames() : " plus the message, then the stack trace.
                Log.Error("");
                Log.Error(className + " -> " + functionName + "() : " + exp.Message);
                Log.Error("Stack Strace :: " + exp.StackTrace);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("ExceptionLogger", "LogError", ex);
            }
        }

        public static void LogDebug(string strDebug)
        {
            try
            {
                Log.Error("Debug -> " + strDebug);
            }
            catch (Exception exp)
            {
                AppLogger.LogException("ExceptionLogger", "LogDebug", exp);
            }

        }

        public static void LogInformation(string strInfo)
        {
            try
            {
                Log.Error("Information  :: " + strInfo);
            }
            catch (Exception exp)
            {
                AppLogger.LogException("ExceptionLogger", "LogInformation", exp);
            }
        }
    }
}
