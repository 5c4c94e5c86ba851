// Stand-in for the Android host: the Java/JNI binding plumbing of Mono.Android and Java.Interop.
// There is no Java VM here. Peers get a fresh fake handle so that binding constructors return early;
// JNI calls that nothing makes at run time throw NotSupportedException.
using System;
using System.Threading;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        /// <summary>
        /// The register attributes keep none of their arguments, unlike Mono.Android, where they
        /// are kept as Name, Signature and Connector.
        /// </summary>
        public RegisterAttribute(string name) { }
        public RegisterAttribute(string name, string signature, string connector) { }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
    }

    // Unhandled exceptions of the UI thread would be raised here first; the host lets them surface as they are.
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
    }

    public static class ResourceIdManager
    {
        // The generated Resource classes call this from their static constructors; ids are fixed here.
        public static void UpdateIdValues() { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate comes back unchanged, unlike Mono.Android, which wraps it with exception
        /// handling for calls that come from Java.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(System.IO.Stream value) => throw new NotSupportedException("No Java VM in the host stand-in");
    }

    public struct JValue
    {
        public readonly IntPtr Value;
        public JValue(IntPtr value) { Value = value; }
    }

    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNIEnv
    {
        static Exception NoVm() => new NotSupportedException("No Java VM in the host stand-in");

        // Binding constructors of listener implementors go through these: the peer gets a fake handle instead.
        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] parms) => IntPtr.Zero;
        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] parms) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static IntPtr NewString(string text) => throw NoVm();
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => throw NoVm();
        public static IntPtr ToLocalJniHandle(IJavaObject value) => throw NoVm();
        public static IntPtr NewArray(byte[] array) => throw NoVm();
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => throw NoVm();
        public static void CopyArray(IntPtr src, byte[] dest) => throw NoVm();
        public static void CopyArray(byte[] src, IntPtr dest) => throw NoVm();
        public static IntPtr NewGlobalRef(IntPtr jobject) => throw NoVm();
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => throw NoVm();
        public static IntPtr GetObjectClass(IntPtr jobject) => throw NoVm();
        public static string GetClassNameFromInstance(IntPtr jobject) => throw NoVm();
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => throw NoVm();
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoVm();
    }
}

namespace Java.Interop
{
    public interface IJavaPeerable { }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    public struct JniArgumentValue
    {
        readonly long value;
        public JniArgumentValue(IntPtr value) { this.value = (long)value; }
        public JniArgumentValue(bool value) { this.value = value ? 1 : 0; }
        public JniArgumentValue(int value) { this.value = value; }
        public JniArgumentValue(long value) { this.value = value; }
    }

    public sealed class JniType
    {
        internal JniType(string name) { }
        /// <summary>
        /// The class reference is always a zero handle here, where Java.Interop gives a reference
        /// to the Java class.
        /// </summary>
        public JniObjectReference PeerReference => new JniObjectReference(IntPtr.Zero);
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods();
            StaticMethods = new JniStaticMethods();
            InstanceFields = new JniInstanceFields();
        }
        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }

        internal static Exception NoVm(string id) => new NotSupportedException("No Java VM in the host stand-in: " + id);

        public sealed unsafe class JniInstanceMethods
        {
            // The peer already holds a fake handle, so constructors never get here; kept benign all the same.
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => new JniObjectReference(IntPtr.Zero);
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }
            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm(encodedMember);
            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm(encodedMember);
            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm(encodedMember);
            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm(encodedMember);
            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoVm(encodedMember);
        }

        public sealed unsafe class JniStaticMethods
        {
            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => throw NoVm(encodedMember);
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => throw NoVm(encodedMember);
        }

        public sealed class JniInstanceFields
        {
            public int GetInt32Value(string encodedMember, IJavaPeerable self) => throw NoVm(encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => throw NoVm(encodedMember);
        }
    }
}

namespace Java.Lang
{
    using Android.Runtime;
    using Java.Interop;

    internal static class Peers
    {
        static long next;
        internal static IntPtr NewHandle() => (IntPtr)Interlocked.Increment(ref next);
    }

    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        IntPtr handle;

        public Object() { handle = Peers.NewHandle(); }
        public Object(IntPtr handle, JniHandleOwnership transfer) { this.handle = handle == IntPtr.Zero ? Peers.NewHandle() : handle; }

        public IntPtr Handle => handle;
        public virtual JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { if (value != IntPtr.Zero) handle = value; }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => throw JniPeerMembers.NoVm(typeof(T).Name);
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => throw JniPeerMembers.NoVm(typeof(T).Name);

        /// <summary>
        /// Each read builds a new Class whose Name is the .NET full type name, unlike Java, where
        /// getClass names the Java class.
        /// </summary>
        public Class Class => Class.FromType(GetType());

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Disposing releases nothing here; in Mono.Android it drops the peer's reference to its
        /// Java object.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(int value) => new Integer(value);
        public static explicit operator int(Object value) => ((Integer)value).Value;
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        IntPtr handle;
        public Throwable() { handle = Peers.NewHandle(); }
        public Throwable(IntPtr handle, JniHandleOwnership transfer) { this.handle = handle == IntPtr.Zero ? Peers.NewHandle() : handle; }
        public IntPtr Handle => handle;
        public virtual JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { if (value != IntPtr.Zero) handle = value; }
        public void Dispose() { }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception() { }
        protected Exception(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Error : Throwable { }

    public class OutOfMemoryError : Error { }

    internal sealed class Integer : Object
    {
        public Integer(int value) { Value = value; }
        public int Value { get; }
        public override string ToString() => Value.ToString();
    }

    internal sealed class Boolean : Object
    {
        public Boolean(bool value) { Value = value; }
        public bool Value { get; }
        public override string ToString() => Value ? "true" : "false";
    }

    public sealed class Class : Object
    {
        Class(Type type) { Type = type; }
        internal Type Type { get; }
        public string Name => Type.FullName;
        public static Class FromType(Type type) => new Class(type);
        // Java reflection on the peer's own class: finds a method of that name without parameters, as getMethod does.
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            // parameterTypes is ignored and only an instance method without parameters is found,
            // public or not, and failure throws MissingMethodException; Java's getMethod matches
            // the given parameter types, finds only public methods and throws
            // NoSuchMethodException.
            var method = Type.GetMethod(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null);
            if (method == null)
                throw new System.MissingMethodException("java.lang.NoSuchMethodException: " + Name + "." + name);
            return new Reflect.Method(method);
        }
    }

    // The VM's memory figures are the .NET heap's.
    public sealed class Runtime : Object
    {
        Runtime() { }
        public static Runtime GetRuntime() => new Runtime();
        public long TotalMemory() => GC.GetGCMemoryInfo().TotalCommittedBytes;
        public long FreeMemory() => System.Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));
        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
    }

    public static class JavaSystem
    {
        public static void Gc() => GC.Collect();
    }

    public static class Math
    {
        public static float Abs(float a) => System.Math.Abs(a);
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo method;
        internal Method(System.Reflection.MethodInfo method) { this.method = method; }
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            // The args are never passed, and a result is kept only if it is a bool, wrapped as
            // Boolean, or already a Java.Lang.Object, else null comes back; Java's invoke passes
            // the arguments and boxes every primitive result.
            var result = method.Invoke(receiver, null);
            return result is bool b ? new Java.Lang.Boolean(b) : result as Java.Lang.Object;
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        protected IOException(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class InputStream : Java.Lang.Object
    {
        protected InputStream(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class FilterInputStream : InputStream
    {
        protected FilterInputStream(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo culture;
        Locale(System.Globalization.CultureInfo culture) { this.culture = culture; }
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);
        public string Language => culture.TwoLetterISOLanguageName;
        /// <summary>
        /// The country is all of the culture name after its first hyphen, so zh-Hans-CN gives
        /// Hans-CN, unlike Java's getCountry, which gives only the region, CN.
        /// </summary>
        public string Country => culture.Name.Contains("-") ? culture.Name.Substring(culture.Name.IndexOf('-') + 1) : "";
    }

    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid guid;
        UUID(Guid guid) { this.guid = guid; }
        /// <summary>
        /// Guid.Parse also takes forms such as braces or 32 bare digits and throws FormatException
        /// on bad input, where Java's fromString expects the hyphenated form and throws
        /// IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));
        public override string ToString() => guid.ToString();
        public override bool Equals(object obj) => obj is UUID u && u.guid == guid;
        public override int GetHashCode() => guid.GetHashCode();
    }
}

// Marshal delegates that the Android build generates beside binding code.
public delegate IntPtr _JniMarshal_PP_L(IntPtr jnienv, IntPtr klass);
public delegate int _JniMarshal_PP_I(IntPtr jnienv, IntPtr klass);
public delegate bool _JniMarshal_PP_Z(IntPtr jnienv, IntPtr klass);
