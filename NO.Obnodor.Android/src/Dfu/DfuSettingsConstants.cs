/*
 * Exposes the library's settings names and default values as .NET constants, each mapped by
 * Register to its Java field. The string constants hold setting names and the int constants hold
 * numbers.
 */
using System;
using Android.Runtime;

// Metadata.xml XPath class reference: path="/api/package[@name='no.obnodor.android.dfu']/class[@name='DfuSettingsConstants']"
namespace NO.Obnodor.Android.Dfu
{
	/// <summary>
	/// Abstract with an internal constructor, so code outside this assembly can read the constants
	/// but cannot create or subclass the type.
	/// </summary>
	[global::Android.Runtime.Register ("no/obnodor/android/dfu/DfuSettingsConstants", DoNotGenerateAcw=true)]
	public abstract class DfuSettingsConstants : Java.Lang.Object {
		
		[global::Android.Runtime.Register ("SETTINGS_ASSUME_DFU_NODE")]
		[System.ObsoleteAttribute ("deprecated")]
		public const string SettingsAssumeDfuNode = "settings_assume_dfu_mode";
		
		/// <summary>
		/// Because this is const, its value is copied into every assembly that reads it, so a
		/// change takes effect only after those callers are rebuilt.
		/// </summary>
		[global::Android.Runtime.Register ("SETTINGS_DEFAULT_MBR_SIZE")]
		public const int SettingsDefaultMbrSize = 4096;
		
		[global::Android.Runtime.Register ("SETTINGS_MBR_SIZE")]
		public const string SettingsMbrSize = "settings_mbr_size";
		
		[global::Android.Runtime.Register ("SETTINGS_NUMBER_OF_PACKETS")]
		[System.ObsoleteAttribute ("deprecated")]
		public const string SettingsNumberOfPackets = "settings_number_of_packets";
		
		[global::Android.Runtime.Register ("SETTINGS_NUMBER_OF_PACKETS_DEFAULT")]
		[System.ObsoleteAttribute ("deprecated")]
		public const int SettingsNumberOfPacketsDefault = 12;
		
		[global::Android.Runtime.Register ("SETTINGS_PACKET_RECEIPT_NOTIFICATION_ENABLED")]
		[System.ObsoleteAttribute ("deprecated")]
		public const string SettingsPacketReceiptNotificationEnabled = "settings_packet_receipt_notification_enabled";
		
		internal DfuSettingsConstants ()
		{
		}
	}
}
