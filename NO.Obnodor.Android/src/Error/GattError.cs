/*
 * Wraps a Java class whose static methods turn integer status codes into readable strings. Each
 * static method puts its one int into a stack-allocated JNI argument and calls the Java static
 * method through the shared _members table, looked up by name and JNI signature. It then copies
 * the returned Java string into a .NET string. Instances hold no state of their own, and the
 * constructors only create or adopt the Java peer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Error {
	[global::Android.Runtime.Register ("no/obnodor/android/error/GattError", DoNotGenerateAcw=true)]
	public class GattError : global::Java.Lang.Object {

		/// <summary>
		/// Gives the JNI class handle from the same _members table that every call below uses.
		/// </summary>
		internal static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both report this class itself, taken from _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java reference, and transfer decides whether this wrapper owns that
		/// handle.
		/// </summary>
		protected GattError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe GattError ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is bound between start and finish so that FinishCreateInstance runs the
			// Java constructor on this wrapper's object. TransferLocalRef hands the local
			// reference to the wrapper.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register ("parse", "(I)Ljava/lang/String;", "")]
		public static unsafe string Parse (int p0)
		{
			// The id joins the Java name with the JNI signature, one int in and a String out, and
			// must match the Java declaration exactly for the lookup to succeed.
			const string __id = "parse.(I)Ljava/lang/String;";
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// TransferLocalRef frees the Java local reference once its text is copied.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("parseConnectionError", "(I)Ljava/lang/String;", "")]
		public static unsafe string ParseConnectionError (int p0)
		{
			const string __id = "parseConnectionError.(I)Ljava/lang/String;";
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("parseDfuRemoteError", "(I)Ljava/lang/String;", "")]
		public static unsafe string ParseDfuRemoteError (int p0)
		{
			const string __id = "parseDfuRemoteError.(I)Ljava/lang/String;";
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Binds this type to the Java class name, and every member above resolves through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/error/GattError", typeof (GattError));
	}
}
