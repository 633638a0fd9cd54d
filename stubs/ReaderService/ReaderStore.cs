// Stand-in for the Reader service's database and services: the in-memory store of the Reader service stand-in,
// loaded from seed.json, with one Handle method per request route of KSP3.Reader.Contract (found by Program
// through each request's RouteAttribute) and the fetch cycle that turns the raw readings into measure data.
using DatabaseEntity.dbBridge;
using DatabaseEntity.dbKSP3;
using DTO.ModelHelpers;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.Requests;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace KSP3.Reader.Hosting
{
    public class ReaderStore
    {
        private class Seed
        {
            public List<DetectorConfigEntity> Detectors { get; set; } = new List<DetectorConfigEntity>();
            public List<DetectorFormulaConfigEntity> Formulas { get; set; } = new List<DetectorFormulaConfigEntity>();
            public List<DeviceConfigEntity> Devices { get; set; } = new List<DeviceConfigEntity>();
            public List<MeasureDataEntity> MeasureDatas { get; set; } = new List<MeasureDataEntity>();
            public GetCalibFormulaResponse CalibFormulas { get; set; } = new GetCalibFormulaResponse();
            public List<SettingAppEntity> Settings { get; set; } = new List<SettingAppEntity>();
            public List<CommentMeasureDataEntity> Comments { get; set; } = new List<CommentMeasureDataEntity>();
        }

        private readonly List<DeviceConfigEntity> devices = new List<DeviceConfigEntity>();
        private readonly Dictionary<string, DetectorConfigEntity> detectors = new Dictionary<string, DetectorConfigEntity>();
        private readonly Dictionary<string, List<DetectorFormulaConfigEntity>> formulas = new Dictionary<string, List<DetectorFormulaConfigEntity>>();
        private readonly Dictionary<Guid, MeasureDataEntity> latest = new Dictionary<Guid, MeasureDataEntity>();
        private readonly List<MeasureDataEntity> history = new List<MeasureDataEntity>();
        private readonly List<MeasureLog> logs = new List<MeasureLog>();
        private readonly List<MeasureEntity> pending = new List<MeasureEntity>();
        private readonly List<CommentMeasureDataEntity> comments = new List<CommentMeasureDataEntity>();
        private readonly Dictionary<string, SettingAppEntity> settings = new Dictionary<string, SettingAppEntity>();
        private GetCalibFormulaResponse calibFormulas;
        private DateTime latestFetch;
        private DateTime? nextFetch;
        private int portWCF, portNotifier;

        public string Version => typeof(ReaderStore).Assembly.GetName().Version.ToString();

        public static ReaderStore Load(string seedFile, int portWCF, int portNotifier)
        {
            var seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedFile));
            var store = new ReaderStore { portWCF = portWCF, portNotifier = portNotifier, calibFormulas = seed.CalibFormulas };
            foreach (var detector in seed.Detectors)
            {
                detector.CreateTime = detector.CreateTime ?? DateTime.Now;
                store.detectors[detector.ID] = detector;
                store.formulas[detector.ID] = seed.Formulas.Where(q => q.IDDetector == detector.ID).ToList();
            }
            store.devices.AddRange(seed.Devices);
            foreach (var data in seed.MeasureDatas) store.latest[data.IDDevice.Value] = data;
            store.comments.AddRange(seed.Comments);
            foreach (var setting in seed.Settings) store.settings[setting.Key] = setting;
            store.Handle(new ReloadDeviceConfigRequest());
            return store;
        }

        private DeviceConfigEntity Device(Guid id) => devices.FirstOrDefault(q => q.ID == id);

        private void AddLog(Guid? idDevice, DateTime time, string content)
        {
            logs.Add(new MeasureLog { CreateTime = time, IDDevice = idDevice, Content = content });
        }

        private static string Describe(DeviceConfigEntity device) => $"{device.Name} (tủ {device.Central}, vị trí {device.Position})";

        /// <summary>
        /// The fetch cycle: each device's newest raw reading since the last cycle (or its last raw value) goes through
        /// its detector's formulas into its measure data, kept in the history; new readings are logged.
        /// </summary>
        public string RunFetchCycle(DateTime now, TimeSpan interval)
        {
            var readings = pending.GroupBy(q => q.idDevice).ToDictionary(g => g.Key, g => g.OrderBy(q => q.date_time).Last());
            pending.Clear();
            int updated = 0;
            foreach (var device in devices)
            {
                MeasureEntity reading = null;
                bool isNew = device.CopyID != null && readings.TryGetValue(device.CopyID.Value, out reading);
                if (isNew) readings.Remove(device.CopyID.Value);
                if (device.IsOff == true) continue;
                var data = latest[device.ID];
                if (isNew) data.RawValue = reading.Value;
                if (data.RawValue == null) continue;

                formulas.TryGetValue(device.Detector ?? "", out var list);
                string error = null;
                if (!double.TryParse(data.RawValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
                    error = $"giá trị thô '{data.RawValue}' không hợp lệ";
                else
                {
                    var formula = DetectorFormulaHelper.GetFormula(list, f);
                    if (formula == null)
                        error = $"không có công thức của đầu đo '{device.Detector}' cho f={data.RawValue}";
                    else if (DetectorFormulaHelper.ApplyValue(data.RawValue, formula, out var value, out var calculated))
                    {
                        data.Value = value;
                        if (isNew) AddLog(device.ID, now, $"{Describe(device)}: f={data.RawValue}, {calculated} = {value.ToString(CultureInfo.InvariantCulture)}");
                    }
                    else
                        error = $"không tính được '{formula.FormulaOfValue}' cho f={data.RawValue}";
                }
                if (error != null)
                {
                    if (isNew) AddLog(device.ID, now, $"{Describe(device)}: {error}");
                    continue;
                }
                data.MeasureTime = now;
                history.Add(new MeasureDataEntity
                {
                    IDDevice = device.ID, MeasureTime = now, RawValue = data.RawValue, Value = data.Value, CalibMode = data.CalibMode,
                    LockControlState1 = data.LockControlState1, LockControlState2 = data.LockControlState2
                });
                if (isNew) updated++;
            }
            foreach (var unknown in readings.Keys) AddLog(null, now, $"Không có thiết bị CopyID={unknown}");
            latestFetch = now;
            nextFetch = now + interval;
            return updated > 0 || readings.Count > 0 ? $"Fetch: {updated} new values, {readings.Count} unknown devices" : null;
        }

        #region Comments
        public int Handle(SaveCommentMeasureDataRequest request)
        {
            var list = request.Comments ?? new List<CommentMeasureDataEntity>();
            foreach (var comment in list)
            {
                if (Device(comment.IDDevice) == null) throw new ArgumentException($"Không tìm thấy thiết bị {comment.IDDevice}");
                if (comment.ID == Guid.Empty) comment.ID = Guid.NewGuid();
                comment.CreateTime = comment.CreateTime ?? DateTime.Now;
                comments.RemoveAll(q => q.ID == comment.ID);
                comments.Add(comment);
            }
            return list.Count;
        }

        public GetCommentMeasureDataRespone Handle(GetCommentMeasureDataRequest request)
        {
            var result = new Dictionary<Guid, List<CommentMeasureDataEntity>>();
            foreach (var range in request.Comments ?? new List<CommentMeasureDataEntity>())
            {
                if (!result.TryGetValue(range.IDDevice, out var list)) result[range.IDDevice] = list = new List<CommentMeasureDataEntity>();
                list.AddRange(comments.Where(q => q.IDDevice == range.IDDevice && q.FromTime <= range.ToTime && q.ToTime >= range.FromTime && !list.Contains(q)));
            }
            return new GetCommentMeasureDataRespone { Comments = result };
        }
        #endregion

        #region Detectors
        public DetectorConfigResponse Handle(DetectorConfigRequest request)
        {
            var ids = request.IDDectectors?.Where(q => q != null).ToList();
            var selected = detectors.Values.Where(q => ids == null || ids.Count == 0 || ids.Contains(q.ID)).ToList();
            return new DetectorConfigResponse
            {
                Detectors = selected.ToDictionary(q => q.ID),
                Formulas = selected.ToDictionary(q => q.ID, q => formulas[q.ID].OrderBy(x => x.FromValue).ToList()),
            };
        }

        public int Handle(SaveDetectorConfigRequest request)
        {
            var detector = request.Detector;
            if (string.IsNullOrWhiteSpace(detector?.ID)) throw new ArgumentException("Thiếu mã đầu đo.");
            var list = request.DetectorFormulas ?? new List<DetectorFormulaConfigEntity>();
            string error = null;
            if (list.Count > 0 && !DetectorFormulaHelper.ValidateFormulas(list, ref error)) throw new ArgumentException(error);
            var now = DateTime.Now;
            detector.CreateTime = detectors.TryGetValue(detector.ID, out var old) ? old.CreateTime : detector.CreateTime ?? now;
            detector.UpdateTime = now;
            foreach (var formula in list)
            {
                if (formula.ID == Guid.Empty) formula.ID = Guid.NewGuid();
                formula.IDDetector = detector.ID;
                formula.CreateTime = formula.CreateTime ?? now;
            }
            detectors[detector.ID] = detector;
            formulas[detector.ID] = list;
            return 1 + list.Count;
        }

        public int Handle(DeleteDetectorRequest request)
        {
            var id = request.Detector?.ID;
            if (id == null || !detectors.Remove(id)) throw new ArgumentException($"Không tìm thấy đầu đo '{id}'.");
            var count = 1 + formulas[id].Count;
            formulas.Remove(id);
            return count;
        }
        #endregion

        #region Devices
        /// <summary>Gives every device its measure data entry.</summary>
        public bool Handle(ReloadDeviceConfigRequest request)
        {
            foreach (var device in devices.Where(q => !latest.ContainsKey(q.ID)))
                latest[device.ID] = new MeasureDataEntity { IDDevice = device.ID, CalibMode = 0, LockControlState1 = 0, LockControlState2 = 0 };
            return devices.All(q => latest.ContainsKey(q.ID));
        }

        public GetDeviceByIDResponse Handle(GetDeviceByIDRequest request)
        {
            var ids = request.ids ?? new Guid[0];
            return new GetDeviceByIDResponse { DeviceConfig = devices.Where(q => ids.Contains(q.ID)).ToList() };
        }

        public GetDeviceConfigResponse Handle(GetDeviceConfigRequest request)
        {
            return new GetDeviceConfigResponse { DeviceConfigs = devices.ToList() };
        }

        public bool Handle(UpdateOnOffRequest request)
        {
            var device = Device(request.ID);
            if (device == null) return false;
            device.IsOff = request.IsOff;
            AddLog(device.ID, DateTime.Now, $"{Describe(device)}: {(request.IsOff == true ? "off-line" : "on-line")}");
            return true;
        }

        public int Handle(SaveDeviceConfigRequest request)
        {
            var list = request.DeviceConfigs ?? new List<DeviceConfigEntity>();
            foreach (var device in list)
            {
                if (device.ID == Guid.Empty) device.ID = Guid.NewGuid();
                var index = devices.FindIndex(q => q.ID == device.ID);
                if (index >= 0) devices[index] = device;
                else devices.Add(device);
            }
            Handle(new ReloadDeviceConfigRequest());
            return list.Count;
        }
        #endregion

        #region Measures
        public int Handle(InsertMeasureRequest request)
        {
            var list = request.Measures ?? new List<MeasureEntity>();
            pending.AddRange(list);
            return list.Count;
        }

        public GetMeasureDataReportResponse Handle(GetMeasureDataReportRequest request)
        {
            var ids = request.IdDevices;
            return new GetMeasureDataReportResponse
            {
                MeasureDatas = history.Where(q => (ids == null || ids.Count == 0 || ids.Contains(q.IDDevice.Value))
                    && (request.FromTime == null || q.MeasureTime >= request.FromTime)
                    && (request.ToTime == null || q.MeasureTime <= request.ToTime)).ToList()
            };
        }

        private List<MeasureLog> Logs(DateTime? from, DateTime? to) =>
            logs.Where(q => (from == null || q.CreateTime >= from) && (to == null || q.CreateTime <= to)).ToList();

        public GetMeasureLogResponse Handle(GetMeasureLogRequest request)
        {
            return new GetMeasureLogResponse { MeasureLogs = Logs(request.FromTime, request.ToTime) };
        }

        public GetInfoTimeFetchDataInServiceResponse Handle(GetInfoTimeFetchDataInServiceRequest request)
        {
            return new GetInfoTimeFetchDataInServiceResponse { LatestFetchDataInService = latestFetch, NextTimeFetchDataInService = nextFetch };
        }

        public GetMeasureDataAndLogsResponse Handle(GetMeasureDataAndLogsRequest request)
        {
            return new GetMeasureDataAndLogsResponse
            {
                LatestFetchDataInService = latestFetch == default(DateTime) ? (DateTime?)null : latestFetch,
                NextTimeFetchDataInService = nextFetch,
                MeasureDatas = latest.Values.ToList(),
                MeasureLogs = Logs(request.LogFromTime, request.LogToTime),
            };
        }

        public int? Handle(GetPortServerNotifierRequest request) => portNotifier;

        public GetCalibFormulaResponse Handle(GetCalibFormulaRequest request) => calibFormulas;

        public GetMeasureDataReponse Handle(GetMeasureDataRequest request)
        {
            return new GetMeasureDataReponse { MeasureDatas = latest.Values.ToList() };
        }

        public UpdateLockControlReponse Handle(UpdateLockControlRequest request)
        {
            if (!latest.TryGetValue(request.IDDevice, out var data)) return new UpdateLockControlReponse { IsSuccess = false };
            data.LockControlState1 = (int)request.LockControlState1;
            data.LockControlState2 = (int)request.LockControlState2;
            return new UpdateLockControlReponse { IsSuccess = true };
        }

        public UpdateCalibModeRespone Handle(UpdateCalibModeRequest request)
        {
            if (!latest.TryGetValue(request.IDDevice, out var data)) return new UpdateCalibModeRespone { IsSuccess = false };
            data.CalibMode = (int)request.CalibMode;
            AddLog(request.IDDevice, DateTime.Now, $"{Describe(Device(request.IDDevice))}: Kalib {request.CalibMode}");
            return new UpdateCalibModeRespone { IsSuccess = true };
        }
        #endregion

        #region Settings
        public SettingAppEntity Handle(SettingAppRequest request)
        {
            return settings.TryGetValue(request.SettingKey.ToString(), out var setting) ? setting : null;
        }

        public int Handle(SaveSettingAppRequest request)
        {
            var list = request.Settings ?? new List<SettingAppEntity>();
            foreach (var setting in list)
            {
                if (string.IsNullOrWhiteSpace(setting.Key)) throw new ArgumentException("Thiếu khoá của cài đặt.");
                setting.UpdateTime = setting.UpdateTime ?? DateTime.Now;
                settings[setting.Key] = setting;
            }
            return list.Count;
        }

        public GetConfigServiceResponse Handle(GetConfigServiceRequest request)
        {
            return new GetConfigServiceResponse { Version = Version, PortWCF = portWCF, PortServerNotifier = portNotifier };
        }
        #endregion
    }
}
