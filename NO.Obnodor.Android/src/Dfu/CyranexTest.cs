/*
 * Binds a Java test class. A per-class JNI member table backs the peer overrides, the public
 * constructor creates a Java object and attaches its handle, and Hello calls a static Java method
 * through the same table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Dfu {
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/CyranexTest", DoNotGenerateAcw=true)]
	public class CyranexTest : global::Java.Lang.Object {
		/// <summary>
		/// Shared by all instances, and class_ref, ThresholdClass and ThresholdType all read from
		/// it, so it must name the same Java class as the Register attribute.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/CyranexTest", typeof (CyranexTest));

		internal static IntPtr class_ref {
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
		/// Used when an existing Java object must be wrapped, taking or sharing the reference as
		/// transfer specifies.
		/// </summary>
		protected CyranexTest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='CyranexTest']/constructor[@name='CyranexTest' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CyranexTest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='CyranexTest']/method[@name='Hello' and count(parameter)=0]"
		[Register ("Hello", "()V", "")]
		public static unsafe void Hello ()
		{
			const string __id = "Hello.()V";
			try {
				// Runs the static Java method named in __id with no arguments, so no managed
				// instance or Java object is needed.
				_members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}
	}
}
