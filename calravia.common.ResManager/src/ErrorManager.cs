/*
 * Builds a readable error text from an exception, filling localized templates from one or two
 * resource managers when the exception is a BTException. The second manager overrides the first
 * for any key it contains, and the first is required whenever the second is given. Other
 * exceptions, or calls without managers, get a fixed English template with message and stack
 * trace. BTException errors are described by module, number, enum name and arguments, by a
 * localized per-code string, or by a raw code dump.
 */
using System;
using System.Text;

using calravia.common.Exceptions;

namespace calravia.common.ResManager
{
    public class ErrorManager
    {
        /// <summary>
        /// Consent to get an error message starting from an Exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="RM"></param>
        /// <param name="defaultErrorEnumType"></param>
        /// <returns></returns>
        public static string GetErrorMessage(Exception ex, ResourceManager RM, Type defaultErrorEnumType)
        {
            // Passing null as the second manager means only RM1 is consulted for every key.
            return GetErrorMessage(ex, RM, null, defaultErrorEnumType);
        }

        public static string GetErrorMessage(Exception ex, ResourceManager RM1, ResourceManager RM2, Type defaultErrorEnumType)
        {
            //Initialize the full message with the exception's message
            string msg = "Internal error.\n\nDescription:\n{0}";
            string intErrorKey = "err.internalError";

            string inner = string.Format("Message:\n{0}\n\nStackTrace:\n{1}", ex.Message, ex.StackTrace);

            string format = "Error code: {0}\nMessage:\n{1}\n\nStackTrace:\n{2}";

            //The custom format applies by default
            string s = msg;

            if (RM1 == null && RM2 != null)
                throw new ArgumentException("RM1 must be not null if RM2 has been specified", "RM1");

            // Without a first manager, or for any other exception type, the fixed English template
            // is filled with the exception's message and stack trace and returned at once.
            if (RM1 == null || !(ex is BTException))
            {
                //Adjust the message
                s = string.Format(s, inner);
                return s;
            }

            ResourceManager RM = RM1;
            // The "err.internalError" template from RM2 wins over RM1's; if neither has it, the
            // English template with one {0} slot stays in s.
            if (RM2 != null && RM2.Contains(intErrorKey))
                RM = RM2;

            if (RM.Contains(intErrorKey))
                s = RM.GetString("err.internalError");

            //Get the message from the exception
            BTException editEx = ex as BTException;

            //Apply the custom format to the message
            Type errorEnumType = defaultErrorEnumType;

            if (editEx.ErrorEnumType != null)
            {
                errorEnumType = editEx.ErrorEnumType;
                // ErrorCode is turned into a string and parsed case-insensitively as a member name
                // or number of the exception's own enum type.
                Enum errorEnum = (Enum)Enum.Parse(errorEnumType, editEx.ErrorCode.ToString(), true);
                string sArgs = "-";
                // Arguments are joined one per line with a trailing newline, e.g. {"a","b"}
                // becomes "a\nb\n"; with no arguments the placeholder is "-".
                if (editEx.Args != null)
                {
                    sArgs = string.Empty;
                    for (int i = 0; i < editEx.Args.Length; i++)
                        sArgs += editEx.Args[i] + "\n";
                }
                format = "Module: {0}\nError number: {1}\nError code: {2}\nMessage: {3}\nArguments:\n{4}";
                inner = string.Format(format, errorEnumType.Assembly.GetName().Name, editEx.ErrorCode, errorEnum, editEx.Message, sArgs);
                s = string.Format(s, inner);
            }
            else
            {
                //Check if EditEx is a subset of the custom error enum then set the custom error to error
                if (Enum.IsDefined(defaultErrorEnumType, editEx.ErrorCode))
                {
                    //Readable format
                    Enum errorEnum = (Enum)Enum.Parse(errorEnumType, editEx.ErrorCode.ToString(), true);
                    string key = "err." + errorEnum;
                    // The lookup restarts from RM1 so that RM2 again wins only when it holds this
                    // particular key.
                    RM = RM1;
                    if (RM2 != null && RM2.Contains(key))
                        RM = RM2;
                    if (RM.Contains(key))
                    {
                        s = RM.GetString(key);
                        // The localized string is used as a format template only when arguments
                        // exist; otherwise it is returned as stored.
                        if (editEx.Args != null)
                            s = string.Format(s, editEx.Args);
                    }
                    else
                    {
                        // Without a localized string, the enum's full type name plus member name
                        // fills the internal-error template.
                        string name = errorEnumType.FullName + "." + errorEnum.ToString();
                        s = string.Format(s, name);
                    }
                }
                else
                {
                    //Unkown format
                    s = string.Format(format, editEx.ErrorCode.ToString(), editEx.Message, editEx.StackTrace);
                }
            }

            return s;
        }
    }
}
