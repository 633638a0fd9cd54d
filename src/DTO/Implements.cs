/*
 * Plain implementations of the DTO interfaces, plus the helpers that build and read the UDP
 * notification packets. SensorConfig merges device settings, detector chart ranges and the latest
 * measure data into one object. A packet holds only the ASCII text of an enum name, so the
 * receiver recognises it by parsing that text back.
 */
using DTO.Enums;
using DTO.Interfaces;
using System;
using System.Text;

namespace DTO.Implements
{
    /// <summary>
    /// One auto property per name satisfies both the new declarations in ISensorConfig and the
    /// inherited ones they hide, for example ID for ISensorCore and ISensorHoverInfomation.
    /// </summary>
    public class SensorConfig : ISensorConfig
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Central { get; set; }
        public string Position { get; set; }
        public string Detector { get; set; }
        public int? CopyID { get; set; }
        public int? TimeReader { get; set; }
        public bool? IsOff { get; set; }
        public string PA_AGChannels { get; set; }
        public string PA_AOChannels { get; set; }
        public string Range { get; set; }
        public double MinChart { get; set; }
        public double MaxChart { get; set; }
        public double MinHightChart { get; set; }
        public double MaxHightChart { get; set; }
        public double? MinValue { get; set; }
        public double? MaxValue { get; set; }
        public DateTime? MeasureTime { get; set; }
        public string RawValue { get; set; }
        public double? Value { get; set; }
        public int? CalibMode { get; set; }
        public int? LockControlState1 { get; set; }
        public int? LockControlState2 { get; set; }
    }

    public class UpdateCalibMode : IUpdateCalibMode
    {
        public Guid IDDevice { get; set; }
        public EnumCalibMode CalibMode { get; set; }
    }

    /// <summary>
    /// The UDP packets between the app and the service: the name of an EnumComunicate value in ASCII.
    /// A client sends SubcribeCallback to the notifier port; the service answers each subscriber with
    /// MeasureDataCompleteCallback after each fetch cycle.
    /// </summary>
    public static class PackageUdpComunicate
    {
        /// <summary>
        /// Each read builds a new array, for example the bytes of "subcribeCallback" with its
        /// lowercase first letter, so callers may change what they receive.
        /// </summary>
        public static byte[] SubcribeCallback => Create(EnumComunicate.subcribeCallback);
        public static byte[] MeasureDataCompleteCallback => Create(EnumComunicate.measureDataCompleteCallback);

        private static byte[] Create(EnumComunicate type) => Encoding.ASCII.GetBytes(type.ToString());

        public static EnumComunicate GetComunicateType(byte[] data)
        {
            // Null input gives Unknown without decoding.
            if (data == null) return EnumComunicate.Unknown;
            // TryParse also accepts numbers and comma lists, which IsDefined filters. "7" or
            // "subcribeCallback, measureDataCompleteCallback" (combined value 3) give Unknown, but
            // "1" passes as subcribeCallback. An empty array also gives Unknown.
            return Enum.TryParse(Encoding.ASCII.GetString(data), out EnumComunicate type) && Enum.IsDefined(typeof(EnumComunicate), type) ? type : EnumComunicate.Unknown;
        }
    }
}
