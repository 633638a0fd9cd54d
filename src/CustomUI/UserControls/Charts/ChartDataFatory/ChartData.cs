/*
 * Turns measure data into chart points and holds what the one-sensor chart needs to fetch them.
 * ChartData is built through CreateFrom, which stores the fetch callbacks privately and falls back
 * to the default factory. GetPoints fetches the device's data, drops rows of other devices and
 * lets the factory filter and sort the rest; GetComments and GetLatestTime pass straight through
 * to their callbacks. A missing callback or device gives an empty list or the current time instead
 * of throwing.
 */
using DatabaseEntity.dbKSP3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.Chart1Components;

namespace TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.ChartDataFatory
{
    /// <summary>Turns measure data into the points a chart draws.</summary>
    public interface IChartDataFactory
    {
        List<ChartPoint> CreatePoints(IEnumerable<MeasureDataEntity> measureDatas);
    }

    /// <summary>The measured values (MeasureTime, Value) ordered by time; data without either is left out.</summary>
    public class ChartDataFactory : IChartDataFactory
    {
        /// <summary>
        /// A shared instance without state, used when CreateFrom gets no factory.
        /// </summary>
        public static readonly ChartDataFactory Default = new ChartDataFactory();

        public List<ChartPoint> CreatePoints(IEnumerable<MeasureDataEntity> measureDatas)
        {
            // Null input gives an empty list; OrderBy is stable, so points with equal times keep
            // their input order.
            return (measureDatas ?? Enumerable.Empty<MeasureDataEntity>())
                .Where(q => q.MeasureTime.HasValue && q.Value.HasValue)
                .Select(q => new ChartPoint(q.MeasureTime.Value, q.Value.Value))
                .OrderBy(q => q.Time)
                .ToList();
        }
    }

    /// <summary>The data of the one-sensor chart: its device and detector and where its values and comments come from.</summary>
    public class ChartData
    {
        /// <summary>
        /// Set only through CreateFrom; when one is null, the matching getter returns an empty
        /// result.
        /// </summary>
        private Func<DateTime, DateTime, Guid[], Task<List<MeasureDataEntity>>> getMeasureData;
        private Func<Task<DateTime>> getLatestTime;
        private Func<DateTime, DateTime, Guid, Task<List<CommentMeasureDataEntity>>> getComments;

        public DateTime TopTime { get; set; }
        public IChartDataFactory ChartDataFactory { get; private set; }
        public DetectorConfigEntity DetectorConfig { get; set; }
        public DeviceConfigEntity DeviceConfig { get; set; }

        public static ChartData CreateFrom(DateTime topTime,
            Func<DateTime, DateTime, Guid[], Task<List<MeasureDataEntity>>> getMeasureData,
            Func<Task<DateTime>> getLatestTime,
            IChartDataFactory chartDataFactory,
            DetectorConfigEntity detectorConfig,
            DeviceConfigEntity deviceConfig,
            Func<DateTime, DateTime, Guid, Task<List<CommentMeasureDataEntity>>> getComments)
        {
            return new ChartData()
            {
                TopTime = topTime,
                getMeasureData = getMeasureData,
                getLatestTime = getLatestTime,
                getComments = getComments,
                ChartDataFactory = chartDataFactory ?? ChartDataFatory.ChartDataFactory.Default,
                DetectorConfig = detectorConfig,
                DeviceConfig = deviceConfig,
            };
        }

        public async Task<List<ChartPoint>> GetPoints(DateTime fromTime, DateTime toTime)
        {
            if (DeviceConfig == null || getMeasureData == null) return new List<ChartPoint>();
            var data = await getMeasureData(fromTime, toTime, new[] { DeviceConfig.ID });
            // Rows with no IDDevice are kept and rows of another device are dropped; a null fetch
            // result reaches CreatePoints as null and yields no points.
            return ChartDataFactory.CreatePoints(data?.Where(q => q.IDDevice == null || q.IDDevice == DeviceConfig.ID));
        }

        public async Task<List<CommentMeasureDataEntity>> GetComments(DateTime fromTime, DateTime toTime)
        {
            if (DeviceConfig == null || getComments == null) return new List<CommentMeasureDataEntity>();
            // A null list from the callback becomes an empty one.
            return await getComments(fromTime, toTime, DeviceConfig.ID) ?? new List<CommentMeasureDataEntity>();
        }

        public Task<DateTime> GetLatestTime()
        {
            // Without a callback, the latest time is the local clock's current time.
            return getLatestTime?.Invoke() ?? Task.FromResult(DateTime.Now);
        }
    }
}
