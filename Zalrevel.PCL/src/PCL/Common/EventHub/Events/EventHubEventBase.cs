/*
 * Root of the event object tree. It provides JSON serialization, a no-op dictionary loader for
 * subclasses to override, and a reflection helper that copies a dictionary value into a named
 * property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalrevel.PCL.Common.EventHub.Events
{
    public class EventHubEventBase
    {
        /// <summary>
        /// Serializes the runtime type, so subclass properties are included even when this is
        /// called through a base reference.
        /// </summary>
        public virtual string Serialize()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        public virtual void LoadDictionaryData(IDictionary<string, string> input)
        {
            
        }
        
        internal void TrySetValue(IDictionary<string, string> input, string key, string propertyName)
        {
            // Nothing happens if the key is absent or no public property has that name. The target
            // property must accept a string.
            if (input.TryGetValue(key, out var value))
            {
                GetType().GetProperty(propertyName)?.SetValue(this, value);    
            }
        }

        internal bool IsNullOrEmptyString(string input)
        {
            return string.IsNullOrEmpty(input);
        }
    }
}
