// Stand-in for WMI (System.Management), which Mono does not implement: the instances of each class
// come from the "wmi" entry of the machine file (see Machine.cs), by class name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Stubs;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementBaseObject
    {
        private readonly JObject properties;

        internal ManagementBaseObject(JObject properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// An unknown property throws, as WMI does. A JSON array gives an array of its values.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                JToken value;
                if (!properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found: " + propertyName);
                JValue plain = value as JValue;
                if (value is JArray)
                    return value.Select(v => ((JValue)v).Value).ToArray();
                return plain != null ? plain.Value : value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(JObject properties) : base(properties)
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> instances;

        /// <summary>
        /// An unknown class throws, as WMI does.
        /// </summary>
        internal ManagementObjectCollection(string className)
        {
            JToken found = ((JObject)Machine.Read()["wmi"] ?? new JObject())[className];
            if (found == null)
                throw new ManagementException("Invalid class: " + className);
            instances = found.Select(o => new ManagementObject((JObject)o)).ToList();
        }

        public int Count
        {
            get { return instances.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return instances.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementClass : IDisposable
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(className);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string className;

        /// <summary>
        /// Only the class after FROM is taken from the query.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString)
        {
            className = queryString.Substring(queryString.LastIndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) + 6).Trim();
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(className);
        }

        public void Dispose()
        {
        }
    }
}
