/*
 * Binds a sealed Java class that holds the legacy update error codes as int constants and a static
 * Parse that maps a code to text. The constants are C# consts, so reading them never calls into
 * Java. Parse packs its int into a JNI argument, invokes the Java static method through _members
 * and copies back the string.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Error {
	[global::Android.Runtime.Register ("no/obnodor/android/error/LegacyDfuError", DoNotGenerateAcw=true)]
	public sealed class LegacyDfuError : global::Java.Lang.Object {
		/// <summary>
		/// Consts are copied into callers at build time, so these values must match the Java
		/// fields, and none is read from Java at run time.
		/// </summary>
		[global::Android.Runtime.Register ("CRC_ERROR")]
		public const int CrcError = (int) 5;

		[global::Android.Runtime.Register ("DATA_SIZE_EXCEEDS_LIMIT")]
		public const int DataSizeExceedsLimit = (int) 4;

		[global::Android.Runtime.Register ("INVALID_STATE")]
		public const int InvalidState = (int) 2;

		[global::Android.Runtime.Register ("NOT_SUPPORTED")]
		public const int NotSupported = (int) 3;

		[global::Android.Runtime.Register ("OPERATION_FAILED")]
		public const int OperationFailed = (int) 6;

		internal static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, and because the class is sealed no subclass can reach it.
		/// </summary>
		internal LegacyDfuError (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LegacyDfuError ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle already exists, no new Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is set between the two creation steps so FinishCreateInstance acts on
			// this object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register ("parse", "(I)Ljava/lang/String;", "")]
		public static unsafe string Parse (int p0)
		{
			// The name plus its JNI signature (int in, String out) must match the Java method
			// exactly.
			const string __id = "parse.(I)Ljava/lang/String;";
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The local reference is released after the text is copied.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Every handle and method lookup in this class goes through this Java class name.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/error/LegacyDfuError", typeof (LegacyDfuError));
	}
}
