using System;
using calravia.common.Exceptions;
using calravia.common.ResManager;

namespace ErrorsExample
{
    /// <summary>
    /// The example's error codes; only FileNotFound has a text in Errors.resx.
    /// </summary>
    public enum ExampleErrors
    {
        FileNotFound = 1,
        Timeout = 3
    }

    /// <summary>
    /// Asks ErrorManager for the message of a few exceptions, with the texts of Errors.resx.
    /// </summary>
    class Program
    {
        static void Main()
        {
            ResourceManager rm = new ResXResourceManager("ErrorsExample.Errors", typeof(Program).Assembly);

            Show("BTException without an enum, text found", new BTException(1, new string[] { "conf.xml" }), rm);
            Show("BTException without an enum, no text", new BTException(3), rm);
            Show("BTException without an enum, unknown code", new BTException(42, "Device busy"), rm);
            Show("BTException with its enum", new BTException(3, new string[] { "COM3" }, typeof(ExampleErrors)), rm);
            Show("another exception", new InvalidOperationException("Port closed"), rm);
        }

        static void Show(string title, Exception ex, ResourceManager rm)
        {
            Console.WriteLine("== " + title);
            Console.WriteLine(ErrorManager.GetErrorMessage(ex, rm, typeof(ExampleErrors)));
        }
    }
}
