/*
 * Keeps the older type name compiling because it inherits every constant of DfuSettingsConstants.
 * Using it produces a warning rather than an error, and its private constructor prevents
 * instantiation.
 */
using System;
using Android.Runtime;

namespace NO.Obnodor.Android.Dfu {
	// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuSettingsConstants']"
	[Obsolete ("Use the 'DfuSettingsConstants' type. This type will be removed in a future release.", false)]
	[Register ("no/obnodor/android/dfu/DfuSettingsConstants", DoNotGenerateAcw=true)]
	public abstract class DfuSettingsConstantsConsts : NO.Obnodor.Android.Dfu.DfuSettingsConstants {
		private DfuSettingsConstantsConsts () : base ()
		{
		}
	}
}
