/*
 * Exception type carrying an optional message, with only the two base constructors.
 */
using System;

namespace Zalrevel.PCL.Common.Helpers
{
    public class CustomCrashException : Exception
    {
        public CustomCrashException()
        {
        }

        public CustomCrashException(string message) : base(message)
        {
        }
    }
}
