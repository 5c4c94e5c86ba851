/*
 * Mirrors the Java library's build constants as C# consts, alongside only the usual peer plumbing
 * for the Java class. Because they are consts, their values are fixed into callers when this
 * binding is built, not read from the loaded Java library. No method here calls into Java except
 * the constructor, which creates a plain Java instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Dfu {
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		/// <summary>
		/// Each Register name ties the const to its Java field, though the value itself is kept
		/// here.
		/// </summary>
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "no.obnodor.android.dfu";

		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = (string) "";

		/// <summary>
		/// VersionCode is an int while VersionName is a string, and the two are kept separately.
		/// </summary>
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) 22;

		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = (string) "1.8.1";

		/// <summary>
		/// Returns the JNI class handle held by _members.
		/// </summary>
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
		/// Internal, so only this assembly can wrap an existing Java reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a handle is already present.
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Binding the handle before FinishCreateInstance lets the Java constructor run on this
			// wrapper's object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Links this type to its Java class name for all lookups above.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/BuildConfig", typeof (BuildConfig));
	}
}
