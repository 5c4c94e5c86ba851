/*
 * Binds a Java class whose instances report four file-info objects and a secure-DFU flag, each
 * read through a getter call into Java. Reading a property sends a virtual JNI call, keyed by name
 * and signature, through the static _members cache. For object results, the returned local
 * reference is turned into a managed wrapper. Each property also has a cached delegate and an n_
 * callback so that Java can reach a managed subclass override. The no-argument constructor creates
 * a fresh Java object, and the protected one wraps one already created in Java.
 */
using System;
using Android.Runtime;

namespace NO.Obnodor.Android.Dfu.Internal.Manifest
{
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']"
	[global::Android.Runtime.Register("no/obnodor/android/dfu/internal/manifest/Manifest", DoNotGenerateAcw=true)]
	public class Manifest : global::Java.Lang.Object
	{
		/// <summary>
		/// Hides the inherited class_ref with this class's own JNI class handle, taken from
		/// _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base object which Java class and managed type
		/// this wrapper stands for. The library checks them when choosing between virtual and
		/// non-virtual calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected Manifest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']/constructor[@name='Manifest' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Manifest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Nonzero only when Java created the object first; the existing binding is then kept
			// and no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// There are no arguments, so null is passed for the argument array. The "()V"
			// signature must match the one in the Register attribute.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_getApplicationInfo;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI marshaling delegate on first use and keeps it in cb_getApplicationInfo,
		/// so later registrations reuse one delegate.
		/// </summary>
		static Delegate GetGetApplicationInfoHandler ()
		{
			if (cb_getApplicationInfo == null)
				cb_getApplicationInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetApplicationInfo);
			return cb_getApplicationInfo;
		}

		/// <summary>
		/// Called from Java when a managed subclass overrides ApplicationInfo. ToLocalJniHandle
		/// hands Java a new local reference to the returned wrapper's object, which Java then owns.
		/// </summary>
		static IntPtr n_GetApplicationInfo (IntPtr jnienv, IntPtr native__this)
		{
			Manifest __this = global::Java.Lang.Object.GetObject<Manifest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ApplicationInfo);
		}
#pragma warning restore 0169

		public virtual unsafe global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo ApplicationInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']/method[@name='getApplicationInfo' and count(parameter)=0]"
			[Register ("getApplicationInfo", "()Lno/obnodor/android/dfu/internal/manifest/FileInfo;", "GetGetApplicationInfoHandler")]
			get {
				const string __id = "getApplicationInfo.()Lno/obnodor/android/dfu/internal/manifest/FileInfo;";
		
				// The result is a local reference. GetObject with TransferLocalRef takes it over
				// and returns the managed wrapper for that Java object, or null when Java returned
				// null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getBootloaderInfo;
#pragma warning disable 0169
		static Delegate GetGetBootloaderInfoHandler ()
		{
			if (cb_getBootloaderInfo == null)
				cb_getBootloaderInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBootloaderInfo);
			return cb_getBootloaderInfo;
		}

		static IntPtr n_GetBootloaderInfo (IntPtr jnienv, IntPtr native__this)
		{
			Manifest __this = global::Java.Lang.Object.GetObject<Manifest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BootloaderInfo);
		}
#pragma warning restore 0169

		public virtual unsafe global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo BootloaderInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']/method[@name='getBootloaderInfo' and count(parameter)=0]"
			[Register ("getBootloaderInfo", "()Lno/obnodor/android/dfu/internal/manifest/FileInfo;", "GetGetBootloaderInfoHandler")]
			get {
				const string __id = "getBootloaderInfo.()Lno/obnodor/android/dfu/internal/manifest/FileInfo;";
		
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_isSecureDfuRequired;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy caching, but with a _JniMarshal_PP_Z delegate because the Java method returns
		/// a boolean.
		/// </summary>
		static Delegate GetIsSecureDfuRequiredHandler ()
		{
			if (cb_isSecureDfuRequired == null)
				cb_isSecureDfuRequired = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsSecureDfuRequired);
			return cb_isSecureDfuRequired;
		}

		/// <summary>
		/// Returns the managed property value straight to Java; a boolean needs no reference
		/// conversion.
		/// </summary>
		static bool n_IsSecureDfuRequired (IntPtr jnienv, IntPtr native__this)
		{
			Manifest __this = global::Java.Lang.Object.GetObject<Manifest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsSecureDfuRequired;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsSecureDfuRequired {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']/method[@name='isSecureDfuRequired' and count(parameter)=0]"
			[Register ("isSecureDfuRequired", "()Z", "GetIsSecureDfuRequiredHandler")]
			get {
				const string __id = "isSecureDfuRequired.()Z";
		
				// The result is primitive, so nothing needs to be wrapped or released.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getSoftdeviceBootloaderInfo;
#pragma warning disable 0169
		static Delegate GetGetSoftdeviceBootloaderInfoHandler ()
		{
			if (cb_getSoftdeviceBootloaderInfo == null)
				cb_getSoftdeviceBootloaderInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSoftdeviceBootloaderInfo);
			return cb_getSoftdeviceBootloaderInfo;
		}

		static IntPtr n_GetSoftdeviceBootloaderInfo (IntPtr jnienv, IntPtr native__this)
		{
			Manifest __this = global::Java.Lang.Object.GetObject<Manifest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SoftdeviceBootloaderInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Unlike the other info properties, which use FileInfo, this one is declared with the
		/// subclass SoftDeviceBootloaderFileInfo, and its JNI signature names that class.
		/// </summary>
		public virtual unsafe global::NO.Obnodor.Android.Dfu.Internal.Manifest.SoftDeviceBootloaderFileInfo SoftdeviceBootloaderInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']/method[@name='getSoftdeviceBootloaderInfo' and count(parameter)=0]"
			[Register ("getSoftdeviceBootloaderInfo", "()Lno/obnodor/android/dfu/internal/manifest/SoftDeviceBootloaderFileInfo;", "GetGetSoftdeviceBootloaderInfoHandler")]
			get {
				const string __id = "getSoftdeviceBootloaderInfo.()Lno/obnodor/android/dfu/internal/manifest/SoftDeviceBootloaderFileInfo;";
		
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject is asked for SoftDeviceBootloaderFileInfo, so its BootloaderSize and
				// SoftdeviceSize are available without a cast.
				return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Manifest.SoftDeviceBootloaderFileInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSoftdeviceInfo;
#pragma warning disable 0169
		static Delegate GetGetSoftdeviceInfoHandler ()
		{
			if (cb_getSoftdeviceInfo == null)
				cb_getSoftdeviceInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSoftdeviceInfo);
			return cb_getSoftdeviceInfo;
		}

		static IntPtr n_GetSoftdeviceInfo (IntPtr jnienv, IntPtr native__this)
		{
			Manifest __this = global::Java.Lang.Object.GetObject<Manifest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SoftdeviceInfo);
		}
#pragma warning restore 0169

		public virtual unsafe global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo SoftdeviceInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='Manifest']/method[@name='getSoftdeviceInfo' and count(parameter)=0]"
			[Register ("getSoftdeviceInfo", "()Lno/obnodor/android/dfu/internal/manifest/FileInfo;", "GetGetSoftdeviceInfoHandler")]
			get {
				const string __id = "getSoftdeviceInfo.()Lno/obnodor/android/dfu/internal/manifest/FileInfo;";
		
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Keyed by the JNI class name; every member above resolves its class and method IDs
		/// through this one instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/internal/manifest/Manifest", typeof (Manifest));
	}
}
