/*
 * Sends every log message to one static Prism ILoggerFacade set through Logger. While no logger is
 * set, calls do nothing. The integer entry points cast their arguments to Category and Priority,
 * and every overload returns 0. The exception overloads log the message first, then one line per
 * exception in the InnerException chain, outermost first.
 */
using Microsoft.Practices.Prism.Logging;
using System;

namespace talnenia.Common
{
    public class Logging
    {
        /// <summary>
        /// Public setter with a private getter, so only this class reads the logger.
        /// </summary>
        public static ILoggerFacade Logger { private get; set; }

        public static int ExternalLog(string message, int category, int priority)
        {
            return Log(message, (Category)category, (Priority)priority);
        }

        public static int ExternalExceptionLog(string message, Exception ex, int category, int priority, bool isSilent = true)
        {
            return Log(message, ex, (Category)category, (Priority)priority, isSilent);
        }

        public static int Log(string message, Category category, Priority priority)
        {

            Logger?.Log(message, category, priority);
            return 0;
        }

        public static int Log(Exception ex)
        {
            // Uses the exception's own message at High priority. The overload below takes the
            // caller's message at Low priority.
            return Log(ex?.Message, ex, Category.Exception, Priority.High);
        }

        public static int Log(string message, Exception ex)
        {
            return Log(message, ex, Category.Exception, Priority.Low);
        }

        public static int Log(string message, Exception ex, Category category, Priority priority, bool isSilent = true)
        {
            Log(message, category, priority);

            Exception temp = ex;
            while (temp != null)
            {
                // For an exception wrapping one inner exception, this writes two lines after the
                // message, each with message, HResult and stack trace.
                Log(String.Format("Error: {0} Code: {1} StackTrace: {2}", temp.Message, temp.HResult, temp.StackTrace), category, priority);
                temp = temp.InnerException;
            }
            return 0;
        }
    }
}
