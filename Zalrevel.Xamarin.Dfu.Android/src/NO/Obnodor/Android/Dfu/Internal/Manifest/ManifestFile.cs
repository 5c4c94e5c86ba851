/*
 * Binds a Java class that holds a Manifest and exposes it through the Manifest property, which
 * calls the Java getter and wraps the returned object. The no-argument constructor creates a new
 * Java object, while the protected constructor wraps one passed in from Java. A cached delegate
 * and the n_GetManifest callback serve managed subclasses that override the property.
 */
using System;
using Android.Runtime;

namespace NO.Obnodor.Android.Dfu.Internal.Manifest
{
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='ManifestFile']"
	[global::Android.Runtime.Register("no/obnodor/android/dfu/internal/manifest/ManifestFile", DoNotGenerateAcw=true)]
	public class ManifestFile : global::Java.Lang.Object
	{
		internal static new IntPtr class_ref {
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

		protected ManifestFile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='ManifestFile']/constructor[@name='ManifestFile' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ManifestFile () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A bound handle means the Java side already created this object, so creation is
			// skipped.
			if (Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		static Delegate cb_getManifest;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the marshaling delegate named by the Register attribute on Manifest, and
		/// caches it in cb_getManifest.
		/// </summary>
		static Delegate GetGetManifestHandler ()
		{
			if (cb_getManifest == null)
				cb_getManifest = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetManifest);
			return cb_getManifest;
		}

		static IntPtr n_GetManifest (IntPtr jnienv, IntPtr native__this)
		{
			ManifestFile __this = global::Java.Lang.Object.GetObject<ManifestFile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle returns a fresh local reference for Java to own, leaving the
			// managed wrapper's own reference intact.
			return JNIEnv.ToLocalJniHandle (__this.Manifest);
		}
#pragma warning restore 0169

		public virtual unsafe global::NO.Obnodor.Android.Dfu.Internal.Manifest.Manifest Manifest {
			// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu.internal.manifest']/class[@name='ManifestFile']/method[@name='getManifest' and count(parameter)=0]"
			[Register ("getManifest", "()Lno/obnodor/android/dfu/internal/manifest/Manifest;", "GetGetManifestHandler")]
			get {
				const string __id = "getManifest.()Lno/obnodor/android/dfu/internal/manifest/Manifest;";
		
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets the wrapper take over the call's local reference, so it is
				// not left in the local reference table. A null result from Java gives null.
				return global::Java.Lang.Object.GetObject<global::NO.Obnodor.Android.Dfu.Internal.Manifest.Manifest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/internal/manifest/ManifestFile", typeof (ManifestFile));
	}
}
