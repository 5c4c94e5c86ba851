/*
 * Print parses JSON text as an object and writes each top-level property to the console as "key:
 * value".
 */
using Newtonsoft.Json.Linq;
using System;

namespace JsonEvents.Utils
{
    public static class PrintJson
    {
        public static void Print(string result)
        {
            JObject o = JObject.Parse(result);

            foreach (var x in o)
            {
                Console.WriteLine($"{x.Key}: {x.Value}");
            }
        }
    }
}
