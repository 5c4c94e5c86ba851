/*
 * Saveable record of one session: type, device type, date, rescuer and manikin names, scores and a
 * guideline snapshot, turned into JSON by ToJson. The manikin-kind flags are not stored; each read
 * computes them from the stored device type through ManufacturerData. Only the constructor taking
 * guidelines builds the snapshot; the parameterless one leaves Guidelines null until assigned.
 */
using Zalrevel.Common.PCL;
using SELDETO.Guidelines;
using Newtonsoft.Json;
using System;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.Models
{
	public class SaveableSessionEvent : SaveableItem
	{
		private BleConstants.DeviceType _deviceType;
		private SessionType _type;
		private DateTime _date;
		private Statistics _ScoreDetail;
		private string _rescuerName;
		private string _manikinName;
		private SavableGuidelines _savableGuidelines;
		public bool is15CompressionsPerCycleSupported { get; set; }

		public bool IsJuniorManikin
		{
			get
			{
				return ManufacturerData.DeviceIsJuniorManikin(_deviceType);
			}
		}

		public bool IsResusciManikin
		{
			get
			{
				return ManufacturerData.DeviceIsResusciManikin(_deviceType);
			}
		}

		public bool IsLittleManikin
		{
			get
			{
				return ManufacturerData.DeviceIsLittleManikin(_deviceType);
			}
		}

		/// <summary>
		/// True only for ThirtyTwo and FifteenTwo sessions.
		/// </summary>
		public bool IsSessionType30or15
		{
			get
			{
				return _type == SessionType.ThirtyTwo || _type == SessionType.FifteenTwo;
			}
		}

		public bool IsBabyManikin
		{
			get
			{
				return ManufacturerData.DeviceIsBabyManikin(_deviceType);
			}
		}


        public SaveableSessionEvent()
			: base()
		{
		}

		public SaveableSessionEvent(global::SELDETO.Guidelines.Guidelines guidelines) : base()
		{
			_savableGuidelines = new SavableGuidelines(guidelines);
		}

		public SessionType Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}

		public BleConstants.DeviceType DeviceType
		{
			get
			{
				return _deviceType;
			}

			set
			{
				_deviceType = value;
			}
		}

		/// <summary>
		/// Falls back to ManikinName when RescuerName is null or empty; a name of one space still
		/// counts. Example: RescuerName "" and ManikinName "M1" give "M1".
		/// </summary>
		public string RescuerOrManikinName
		{
			get
			{
				if (RescuerName == null || RescuerName == "") return ManikinName;
				return RescuerName;
			}
		}

		public DateTime Date
		{
			get
			{
				return _date;
			}

			set
			{
				_date = value;
			}
		}

		public Statistics ScoreDetail
		{
			get
			{
				return _ScoreDetail;
			}

			set
			{
				_ScoreDetail = value;
			}
		}

		public string RescuerName
		{
			get
			{
				return _rescuerName;
			}

			set
			{
				_rescuerName = value;
			}
		}

		public string ManikinName
		{
			get
			{
				return _manikinName;
			}

			set
			{
				_manikinName = value;
			}
		}

		public SavableGuidelines Guidelines
		{
			get
			{
				return _savableGuidelines;
			}

			set
			{
				_savableGuidelines = value;
			}
		}

		public bool Use5PreVents
		{
			get; set;
		}

        /// <summary>
        /// Newtonsoft serializes public getters too, so the computed flags and RescuerOrManikinName
        /// appear in the JSON alongside the stored values.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
