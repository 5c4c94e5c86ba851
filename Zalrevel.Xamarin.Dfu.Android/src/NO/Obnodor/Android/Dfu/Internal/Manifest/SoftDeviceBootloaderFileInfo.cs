/*
 * Binds a Java subclass of FileInfo that adds two int getters, BootloaderSize and SoftdeviceSize,
 * each read by a virtual JNI call through the static _members cache.
 * Manifest.SoftdeviceBootloaderInfo returns instances of this type. Each getter has a cached
 * delegate and an n_ callback so Java can call into a managed subclass override. The two
 * constructors either create a new Java object or wrap an existing one.
 */
using System;
using Android.Runtime;

namespace NO.Obnodor.Android.Dfu.Internal.Manifest
{
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='SoftDeviceBootloaderFileInfo']"
	[global::Android.Runtime.Register("no/obnodor/android/dfu/internal/manifest/SoftDeviceBootloaderFileInfo", DoNotGenerateAcw=true)]
	public class SoftDeviceBootloaderFileInfo : global::NO.Obnodor.Android.Dfu.Internal.Manifest.FileInfo
	{
		/// <summary>
		/// Hides the inherited class_ref so that code in this class gets the handle for this JNI
		/// class.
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
		/// Overridden with this class's own values so the threshold check uses this type, not the
		/// base class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected SoftDeviceBootloaderFileInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='SoftDeviceBootloaderFileInfo']/constructor[@name='SoftDeviceBootloaderFileInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe SoftDeviceBootloaderFileInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skipped when Java created the object first and the handle is already bound.
			if (Handle != IntPtr.Zero)
				return;

			// Passes no arguments. The handle is bound before FinishCreateInstance runs the Java
			// constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_getBootloaderSize;
#pragma warning disable 0169
		/// <summary>
		/// Builds the _JniMarshal_PP_I delegate once, on the first request, and reuses it from
		/// cb_getBootloaderSize afterwards.
		/// </summary>
		static Delegate GetGetBootloaderSizeHandler ()
		{
			if (cb_getBootloaderSize == null)
				cb_getBootloaderSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBootloaderSize);
			return cb_getBootloaderSize;
		}

		/// <summary>
		/// Reached from Java when a managed subclass overrides BootloaderSize. The peer is looked
		/// up with DoNotTransfer, so Java keeps its reference.
		/// </summary>
		static int n_GetBootloaderSize (IntPtr jnienv, IntPtr native__this)
		{
			SoftDeviceBootloaderFileInfo __this = global::Java.Lang.Object.GetObject<SoftDeviceBootloaderFileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BootloaderSize;
		}
#pragma warning restore 0169

		public virtual unsafe int BootloaderSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='SoftDeviceBootloaderFileInfo']/method[@name='getBootloaderSize' and count(parameter)=0]"
			[Register ("getBootloaderSize", "()I", "GetGetBootloaderSizeHandler")]
			get {
				const string __id = "getBootloaderSize.()I";
		
				// Returns the Java int as is, with no range check or conversion.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getSoftdeviceSize;
#pragma warning disable 0169
		static Delegate GetGetSoftdeviceSizeHandler ()
		{
			if (cb_getSoftdeviceSize == null)
				cb_getSoftdeviceSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSoftdeviceSize);
			return cb_getSoftdeviceSize;
		}

		static int n_GetSoftdeviceSize (IntPtr jnienv, IntPtr native__this)
		{
			SoftDeviceBootloaderFileInfo __this = global::Java.Lang.Object.GetObject<SoftDeviceBootloaderFileInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SoftdeviceSize;
		}
#pragma warning restore 0169

		public virtual unsafe int SoftdeviceSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='SoftDeviceBootloaderFileInfo']/method[@name='getSoftdeviceSize' and count(parameter)=0]"
			[Register ("getSoftdeviceSize", "()I", "GetGetSoftdeviceSizeHandler")]
			get {
				const string __id = "getSoftdeviceSize.()I";
		
				// Same pattern as BootloaderSize, with its own member key "getSoftdeviceSize.()I".
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Static readonly, so it is created once for the type before any member above uses it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/internal/manifest/SoftDeviceBootloaderFileInfo", typeof (SoftDeviceBootloaderFileInfo));
	}
}
