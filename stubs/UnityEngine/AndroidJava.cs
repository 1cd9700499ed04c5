// Stand-in for UnityEngine's AndroidJavaObject/AndroidJavaClass: there is no device, so each call is printed through EngineHost.Print.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Print(methodName, args);

        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        // No Java handle is held here, so there is nothing to release.
        public void Dispose()
        {
        }

        // An AndroidJavaObject result is a stand-in whose calls print too; other types come back as default.
        public T GetStatic<T>(string fieldName)
        {
            EngineHost.Print("[AndroidJava] get " + className + "." + fieldName);
            return Result<T>(fieldName);
        }

        private void Print(string methodName, object[] args) => EngineHost.Print("[AndroidJava] " + className + "." + methodName + "(" + Args(args) + ")");

        private T Result<T>(string member)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(className + "." + member);
            }
            return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
        }

        private static string Args(object[] args) =>
            args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : a.ToString()));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
