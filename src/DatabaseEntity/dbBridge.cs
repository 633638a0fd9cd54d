using System;

namespace DatabaseEntity.dbBridge
{
    /// <summary>
    /// A raw reading of the reader's device number idDevice (DeviceConfigEntity.CopyID).
    /// </summary>
    public class MeasureEntity
    {
        public DateTime date_time { get; set; }
        public int idDevice { get; set; }
        public string Value { get; set; }
    }
}
