/*
 * Describes one session: type, names, length, device, guidelines, scoring and option flags. The
 * constructor gives each instance a new GUID string as Id, which only this class can change. The
 * manikin-kind flags come from DeviceType through ManufacturerData on each read.
 */
using System;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines;

namespace SELDETO.PCL.Models
{
	public class SessionEvent
	{
        public SessionEvent()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; private set; }

        public SessionType SessionType { get; set; }

		public string ManikinName { get; set; }

		public string RescuerName { get; set; }

		public Length SessionLength { get; set; }
		
		public Statistics Scoring { get; set; }

        public Guid DeviceId { get; set; }

        public BleConstants.DeviceType DeviceType { get; set; }

		public bool Saved { get; set; }

        public global::SELDETO.Guidelines.Guidelines Guidelines { get; set; }

        public bool Use5PreVents { get; set; }

        public bool Use15Compressions { get; set; }

		public bool EnableAudio { get; set; }

        public bool is15CompressionsPerCycleSupported { get; set; }

		public bool IsJuniorManikin
		{
			get
			{
				return ManufacturerData.DeviceIsJuniorManikin(DeviceType);
			}
		}

		public bool IsResusciManikin
		{
			get
			{
				return ManufacturerData.DeviceIsResusciManikin(DeviceType);
			}
		}

		public bool IsLittleManikin
		{
			get
			{
				return ManufacturerData.DeviceIsLittleManikin(DeviceType);
			}
		}

		/// <summary>
		/// True only for ThirtyTwo and FifteenTwo.
		/// </summary>
		public bool IsSessionType30or15
		{
			get
			{
				return SessionType == SessionType.ThirtyTwo || SessionType == SessionType.FifteenTwo;
			}
		}

		public bool IsBabyManikin
		{
			get
			{
				return ManufacturerData.DeviceIsBabyManikin(DeviceType);
			}
		}

        /// <summary>
        /// Treats the Length value as minutes: a value of 2 gives 2 * 60 * 1000 = 120000 ms, while
        /// Infinity gives 0.
        /// </summary>
        public int SessionTimeMS
		{
			get
			{
				if (SessionLength != Length.Infinity)
				{
					return (int)SessionLength * 60 * 1000;
				}

				return 0;
			}
		}
	}
}
