/*
 * Wraps a Java service class that extends DfuBaseService and gives it its own JNI member table, so
 * class and method lookups resolve against this Java class instead of the base one. The public
 * constructor creates a new Java object, while the protected one wraps an existing handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace NO.Obnodor.Android.Dfu {
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/CyranexBaseService", DoNotGenerateAcw=true)]
	public class CyranexBaseService : DfuBaseService {
		/// <summary>
		/// Hides the base table with new, because without it lookups from this type would use the
		/// parent's Java class.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("no/obnodor/android/dfu/CyranexBaseService", typeof (CyranexBaseService));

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

		protected CyranexBaseService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='CyranexBaseService']/constructor[@name='CyranexBaseService' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CyranexBaseService () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// If a Java handle is already attached, no second Java object is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}
	}
}
