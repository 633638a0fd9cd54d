/*
 * The main window: on load it builds the UI, registers a creation callback for MainScreen, hooks
 * the side menu, makes sure the background service answers (starting it through the service
 * manager if needed), seeds a list of recently viewed device IDs, shows MainScreen, and then
 * starts an endless UDP loop that waits for notifications and refreshes data. Menu choices flow
 * from menuControl1 through OnMenuClick, which looks at the view currently hosted by
 * mainControllerView2 and either acts on that view or replaces it with another one built from
 * HistoryViewLocal or the selected central. The form also implements several callback interfaces
 * that hosted views call back into; most are thin wrappers over requests sent through wcfClient1
 * or the static caller classes. Nested config classes bundle view settings with the data-loading
 * callbacks the chart views need.
 */
using AutoUpdaterDotNET;
using ClassHelper;
using DatabaseEntity.dbKSP3;
using DTO.Enums;
using DTO.Implements;
using DTO.Interfaces;
using TALVIRIX.DesktopApp.Configs;
using TALVIRIX.DesktopApp.CustomUI;
using TALVIRIX.DesktopApp.CustomUI.Components;
using TALVIRIX.DesktopApp.CustomUI.UserControls.AOAG;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Base;
using TALVIRIX.DesktopApp.CustomUI.UserControls.ChartDrawing;
using TALVIRIX.DesktopApp.CustomUI.UserControls.CommentReportDataControls;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.Chart1Components;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Charts.ChartDataFatory;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Devices;
using TALVIRIX.DesktopApp.CustomUI.UserControls.DialogControls;
using TALVIRIX.DesktopApp.CustomUI.UserControls.Home;
using TALVIRIX.DesktopApp.CustomUI.UserControls.LocalPreview;
using TALVIRIX.DesktopApp.CustomUI.Views;
using TALVIRIX.DesktopApp.ServiceCaller;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.Requests;
using TALVIRIX.Reader.InstallManager;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TALVIRIX.DesktopApp.Views
{
    public partial class frmMain : frmBase2, ILPViewEvent, IChartSavedTime, IConfigDeviceLoader, MainScreen.IConfigRequired
    {
        /// <summary>
        /// When true (the default), ConfirmClose lets the form close without asking.
        /// _changeLanguage sets it to true before restarting so that the restart cannot be stopped
        /// by the confirmation dialog.
        /// </summary>
        public bool IsSkipConfirmClose { get; set; } = true;

        /// <summary>
        /// Used both to write the saved time in SaveSavedTime and to parse it back in GetSavedTime,
        /// so both sides must use the same pattern; changing it means values already stored no
        /// longer parse and GetSavedTime falls back to the current time.
        /// </summary>
        private const string SavedTimeFormat = "dd.MM.yyyy HH:mm:ss";
        /// <summary>
        /// Expression-bodied property, so every access calls GetApplicationConfig again instead of
        /// keeping a copy in this form.
        /// </summary>
        private ApplicationConfig configs => ApplicationConfig.GetApplicationConfig();
        /// <summary>
        /// Most-recent-first list of device IDs. InitHistoryViewLocal seeds it with up to ten
        /// devices, LoadChartByIDDevice puts each opened device at index 0 and trims the list to
        /// 100 entries, GetDefaultSensor reads the first entry and _showChartView takes the first
        /// distinct entries. It may hold duplicates.
        /// </summary>
        private readonly List<Guid> HistoryViewLocal = new List<Guid>();
        /// <summary>
        /// Lazy, so the input control is built the first time ShowConfigForChartDrawing needs it
        /// and is then reused (reloaded with new input) on every later call.
        /// </summary>
        private Lazy<ChartDrawingInputControl> ChartDrawingInputControlLazy = new Lazy<ChartDrawingInputControl>();
        /// <summary>
        /// Built on first use in CheckCalibMode; the IsValueCreated test there depends on this so
        /// that the OnConfirm handler is attached exactly once.
        /// </summary>
        private Lazy<CalibRequestControl> lazyCalibRequestControl1 = new Lazy<CalibRequestControl>();

        #region 0. Constructor
        /// <summary>
        /// Only creates the designer controls; all data loading waits for the Load event.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }

        #endregion

        #region 1. Load Form
        /// <summary>
        /// async void because it is an event handler, so an exception thrown after an await is
        /// raised on the UI context instead of reaching a caller. The order matters: RegisterUI
        /// must run before the first ShowUIAsync&lt;MainScreen&gt; so the MainScreen creation
        /// callback is in place, the service is woken before any data is requested, and
        /// HistoryViewLocal is seeded before menu actions read it. AutoFetchDataAndLogs is started
        /// without awaiting and runs until cancelled.
        /// </summary>
        private async void frmMain_Load(object sender, EventArgs e)
        {
            LoadUI();
            // Puts the window at screen position (0, 0) before ResetSize adjusts its size.
            Location = new Point();
            ResetSize();
            RegisterUI();

            RegisterEventOnMenu();
            // Awaited so that the later requests find the service running, or the user has already
            // been told why it is not.
            await WakeUpService();
            // Seeds HistoryViewLocal before any menu action that reads it, such as
            // GetDefaultSensor or _showChartView.
            await TryByMessageBoxAsync(InitHistoryViewLocal);
            // Load UserControl default
            await mainControllerView2.ShowUIAsync<MainScreen>();

            // load autofetch data and logss
            AutoFetchDataAndLogs();
        }

        /// <summary>
        /// Takes every device with a non-empty Position, sorts by Position as an integer and keeps
        /// the first ten IDs. Numeric sorting means positions "1", "10", "2" come out as 1, 2, 10
        /// rather than in string order. Each non-empty Position must parse as an int, otherwise
        /// int.Parse throws and the seeding stops.
        /// </summary>
        private async Task InitHistoryViewLocal()
        {
            var allDevices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
            var topDevices = allDevices.Where(q => !string.IsNullOrEmpty(q.Position))
                .OrderBy(q => int.Parse(q.Position))
                .Take(10)
                .Select(q => q.ID)
                .ToList();
            HistoryViewLocal.AddRange(topDevices);
        }
        #endregion

        #region 2. Write Code

        /// <summary>
        /// status check listenning nortify
        /// </summary>
        CancellationTokenSource AutoFetchDataAndLogsCancelSource = new CancellationTokenSource();
        /// <summary>
        /// Besides the base clean-up, stops the UDP notification loop by cancelling its token
        /// source.
        /// </summary>
        public override void DisponseForm()
        {
            base.DisponseForm();
            CancelAutoFetchDataAndLogs();
        }
        /// <summary>
        /// Loops until its token is cancelled. Each pass asks the service for the notifier port;
        /// when no port is given it waits 8 s and asks again. With a port it sends the registration
        /// packet to the configured UDP address and then waits on the socket in 8-second windows. A
        /// measure-data-complete packet refreshes MainScreen and the current LatestFetchDataView
        /// and then restarts the pass, so the registration is sent again; other packet types are
        /// only logged. A receive timeout disposes the socket so the next pass registers from a
        /// fresh one.
        /// </summary>
        private async void AutoFetchDataAndLogs()
        {
            // Stops any earlier run so only one loop sends registrations; a fresh token source is
            // created just below.
            CancelAutoFetchDataAndLogs();
            // The registration payload is read once and resent on every outer pass, that is after
            // each handled notification or timeout.
            var dataRegister = PackageUdpComunicate.SubcribeCallback;
            UdpClient udpServer = null;
            AutoFetchDataAndLogsCancelSource = new CancellationTokenSource();
            // The ?. with == false also ends the loop when the source is null, not only when it is
            // cancelled.
            while (AutoFetchDataAndLogsCancelSource?.IsCancellationRequested == false)
            {
                try
                {
                    // Comparing an int? with > 0 is false for null, so a failed request and a zero
                    // or negative port both take the 8-second wait branch.
                    var portServer = await wcfClient1.TryGetData<int?>(c => c.RequestAsync<int?>(new GetPortServerNotifierRequest()));
                    if (portServer > 0)
                    {
                        // khởi tạo ngay client kích hoạt trạng thái lắng
                        var ip = IPAddress.Parse(configs.UdpService);
                        // The address comes from the UdpService config value; a malformed value
                        // makes IPAddress.Parse throw, which the catch below logs before waiting 8
                        // s.
                        var endpoint = new IPEndPoint(ip, portServer.Value);
                        // The client is kept across passes so notifications keep arriving on the
                        // same local port that registered; it is only replaced after a receive
                        // timeout.
                        if (udpServer == null)
                        {
                            udpServer = new UdpClient();
                            LogHelper.LogDebugOnly("Create success udpServer");
                        }
                        // A UdpClient created without a local endpoint gets a port from the OS on
                        // its first send, and that port is where the service's packets then
                        // arrive.
                        await udpServer.SendAsync(dataRegister, dataRegister.Length, endpoint);
                        LogHelper.LogDebugOnly($"Sent Register to {endpoint}");

                        // giữ kết nối trong x giây
                        while (true)
                        {
                            // Each window starts a new 8-second timer and a new receive, and
                            // whichever finishes first decides what happens next.
                            var taskDelay = Task.Delay(8_000);
                            var taskGetData = udpServer.ReceiveAsync();
                            await Task.WhenAny(taskGetData, taskDelay);
                            // Tests the receive task itself rather than the WhenAny result, so if
                            // both tasks have finished, the received data is still handled.
                            if (taskGetData.IsCompleted)
                            {
                                var dataReceived = await taskGetData;
                                // Any packet type other than the completion callback is logged and
                                // ignored, and the inner loop opens another 8-second window on the
                                // same socket.
                                var type = PackageUdpComunicate.GetComunicateType(dataReceived.Buffer);
                                LogHelper.LogDebugOnly($"Redeivered from {dataReceived.RemoteEndPoint}: [{type}]");
                                if (type == EnumComunicate.measureDataCompleteCallback)
                                {
                                    IMeasureDataAndLog measureDataAndLog = null;
                                    // MainScreen may not exist yet, in which case nothing is
                                    // fetched and the check below leaves the inner loop. Its
                                    // Visible flag is passed on to FetchDataAndLogs.
                                    var main = mainControllerView2.GetUI<MainScreen>();
                                    if (main != null)
                                    {
                                        measureDataAndLog = await main.FetchDataAndLogs(main.Visible);
                                    }
                                    // Without a latest fetch time there is nothing to push to the
                                    // views; the inner loop is still left so the outer loop
                                    // registers again.
                                    if (measureDataAndLog?.LatestFetchDataInService == null)
                                    {
                                        break;
                                    }
                                    // Only the current view, only when it is a LatestFetchDataView
                                    // and only when it is visible, gets the new fetch time.
                                    var current = mainControllerView2.GetCurrentUI();
                                    var view = current as LatestFetchDataView;
                                    if (view != null && current.Visible)
                                    {
                                        await view.SetLatestFetchData(measureDataAndLog.LatestFetchDataInService.Value);
                                    }
                                    // One handled notification ends the inner loop; the outer loop
                                    // then asks for the port again and resends the registration on
                                    // the same socket.
                                    break;
                                }
                            }
                            else
                            {
                                // No packet within 8 s: the socket is disposed and set to null so
                                // the next outer pass creates a new one and registers again.
                                LogHelper.LogDebugOnly($"Time out 8s on ReceiveAsync");
                                udpServer?.Dispose();
                                udpServer = null;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Uses the loop's token, so a cancel during this wait throws; the catch
                        // below logs it and leaves the loop.
                        await Task.Delay(8_000, AutoFetchDataAndLogsCancelSource.Token);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Log(ex);
                    // Stops right away after cancellation instead of starting another back-off
                    // wait.
                    if (AutoFetchDataAndLogsCancelSource.IsCancellationRequested) break;
                    // Waits 8 s after any failure, such as the service not answering or a socket
                    // error. Wrapping the delay in WhenAny means a cancel during this wait does
                    // not throw here; the while condition then ends the loop.
                    await Task.WhenAny(Task.Delay(8_000, AutoFetchDataAndLogsCancelSource.Token));
                }
            }
            // Releases the socket once the loop has ended, whatever state it was left in.
            udpServer?.Dispose();
            LogHelper.Log($"AutoFetchDataAndLogs stop");
        }
        /// <summary>
        /// Cancels only if not already cancelled and then disposes the source; every access goes
        /// through ?., so a null source is tolerated.
        /// </summary>
        private void CancelAutoFetchDataAndLogs()
        {
            if (AutoFetchDataAndLogsCancelSource?.IsCancellationRequested == false) AutoFetchDataAndLogsCancelSource?.Cancel();
            AutoFetchDataAndLogsCancelSource?.Dispose();
        }

        /// <summary>
        /// Checks whether the service answers a config request and, if not, drives it toward
        /// running, retrying by recursion. Example with the default 3: a stopped service is started
        /// and the check repeats with 2; a pending state waits 1 s and repeats; once the count
        /// reaches 0, a warning is shown only if the service is still not running, and nothing more
        /// is tried. Error and not-registered states show a warning at once without retrying. Any
        /// exception is logged and shown as an error dialog.
        /// </summary>
        private async Task WakeUpService(int countLeftRetry = 3)
        {
            try
            {
                // A non-null response means the service already answers, so the method ends
                // without touching the service manager.
                var serviceVersion = await wcfClient1.TryGetData(c => c.RequestAsync<GetConfigServiceResponse>(new GetConfigServiceRequest()));
                if (serviceVersion == null)
                {
                    // The service name passed to the manager is the service executable's file name
                    // without its extension.
                    ServiceManager manager = new ServiceManager(Path.GetFileNameWithoutExtension(AppConstants.Service.PathFileService));
                    var status = manager.GetStatus();
                    // Checked before the switch so that at zero retries neither another Start nor
                    // another wait is attempted.
                    if (countLeftRetry <= 0)
                    {
                        if (status != eState.Running) DialogHelper.Warning("Không thể khởi động service.", "Cảnh báo - Warning", this);
                        return;
                    }
                    switch (status)
                    {
                        case eState.Error:
                            DialogHelper.Warning($"Error Status = [{status}]. Vui lòng cài đặt lại service.", "Cảnh báo - Warning", this);
                            break;
                        case eState.Stop:
                        case eState.Waiting:
                            // Asks the manager to start the service and checks again with one
                            // retry fewer.
                            manager.Start();
                            await WakeUpService(countLeftRetry - 1);
                            break;
                        case eState.NotRegister:
                            DialogHelper.Warning($"Vui lòng cài đặt service.", "Cảnh báo - Warning", this);
                            break;
                        case eState.RequestStart:
                        case eState.StartPending:
                        case eState.RequestStop:
                        case eState.StopPending:
                            // A state change is in progress; waits one second before checking
                            // again with one retry fewer.
                            await Task.Delay(1000);
                            await WakeUpService(countLeftRetry - 1);
                            break;
                        case eState.Running:
                            // Reported as running even though the request above got no answer; the
                            // method returns without a warning.
                            return;
                        default:
                            // A state not listed here throws, and the catch below shows it to the
                            // user as an error.
                            throw new NotSupportedException($"status={status}");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DialogHelper.Error(ex.Message, "Lỗi - Error", this);
            }
        }

        /// <summary>
        /// Looks up the most recently viewed device from HistoryViewLocal and returns the first
        /// match, or null when the lookup returns nothing.
        /// </summary>
        private async Task<ISensorConfig> GetDefaultSensor()
        {
            var id = HistoryViewLocal.FirstOrDefault();
            var sensor = await DeviceConfigCaller.GetByID<ISensorConfig>(id);
            return sensor?.FirstOrDefault();
        }
        /// <summary>
        /// Wraps the menu handler so any exception from OnMenuClick is logged and shown in an error
        /// dialog instead of escaping the async lambda.
        /// </summary>
        private void RegisterEventOnMenu()
        {
            menuControl1.MenuClick += async (sender, e) =>
            {
                try
                {
                    await OnMenuClick(sender, e);
                }
                catch (Exception ex)
                {
                    LogHelper.Log(ex);
                    DialogHelper.Error(ex.Message, "Lỗi - Error");
                }
            };
        }
        /// <summary>
        /// Dispatches a side-menu choice. Most cases act only when the current view in
        /// mainControllerView2 has the needed type or interface and silently do nothing otherwise;
        /// the view-switching cases build a new view from HistoryViewLocal or from SelectedCentral.
        /// </summary>
        private async Task OnMenuClick(object sender, eMenuControl e)
        {
            switch (e)
            {
                case eMenuControl.ViewList_CollumCount2:
                case eMenuControl.ViewList_CollumCount4:
                    // Reads the central selected in the LPView before it is replaced, so
                    // MainScreen can be reopened on the same cabinet.
                    string selectedCentral = null;
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (current is LPView lpView)
                        {
                            selectedCentral = lpView.ViewConfig.SelectedCentral;
                        }
                    }
                    await mainControllerView2.ShowUIAsync<MainScreen>();
                    if (selectedCentral != null)
                    {
                        mainControllerView2.GetUI<MainScreen>().SetCabinetSelected(selectedCentral);
                    }
                    break;
                case eMenuControl.ViewList_View1:
                    {
                        // Opens the single-chart view for the most recently viewed device, as
                        // given by GetDefaultSensor.
                        var sensor = await GetDefaultSensor();
                        await LoadChartByIDDevice(sensor.ID);
                    }
                    break;
                case eMenuControl.ViewList_View2:
                    // Shows the two-column chart layout with the two most recent distinct devices
                    // from HistoryViewLocal; the View4 case below does the same with four.
                    await _showChartView<Chart2v2>(2);
                    break;
                case eMenuControl.ViewList_View4:
                    await _showChartView<Chart4v2>(4);
                    break;
                case eMenuControl.ViewGraph_LP1:
                    // The number is the page handed to LPView, which shows ten devices per page
                    // (see LPViewConfig.ColumnCount).
                    await _showLPView(1);
                    break;
                case eMenuControl.ViewGraph_LP2:
                    await _showLPView(2);
                    break;
                case eMenuControl.ViewGraph_LP3:
                    await _showLPView(3);
                    break;
                case eMenuControl.ViewGraph_LP4:
                    await _showLPView(4);
                    break;
                case eMenuControl.ViewList_OnOffLine:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is Chart1 chart1)) break;
                        // The callback saves the device's on/off state, then switches back to
                        // MainScreen and reloads both its data and its measurements and logs in
                        // parallel.
                        chart1.ShowOnOffLine(async (ISensorConfig device, bool? isOff) =>
                        {
                            await DeviceConfigCaller.UpdateOnOff(device.ID, isOff);
                            await mainControllerView2.ShowUIAsync<MainScreen>(async (m) =>
                            {
                                await Task.WhenAll(m.ReLoadData(), m.FetchDataAndLogs(true));
                            });
                        });
                    }
                    break;
                case eMenuControl.ViewList_Print:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is IPrintable control)) break;
                        // Renders the printable view to a bitmap before the print dialog opens, so
                        // what is printed is the view as it was when the menu was clicked.
                        var data = new PreviewPrintData()
                        {
                            BitmapPage = await control.ExportPrintPage()
                        };
                        PrintDialog dialog = new PrintDialog();
                        dialog.PrinterSettings = data.PrinterSettings;
                        // A cancelled dialog returns from the method; nothing follows the switch,
                        // so this has the same effect as break.
                        if (dialog.ShowDialog() != DialogResult.OK) return;
                        PrintDocument document = new PrintDocument();
                        document.PrinterSettings = dialog.PrinterSettings;
                        document.DefaultPageSettings = dialog.PrinterSettings.DefaultPageSettings;
                        // Each page event draws the whole bitmap at the page's top-left corner;
                        // HasMorePages is never set, so exactly one page is printed.
                        document.PrintPage += (s, ee) =>
                        {
                            ee.Graphics.DrawImage(data.BitmapPage, 0, 0);
                        };
                        // Sets the print-to-file name to the control's Name.
                        document.DefaultPageSettings.PrinterSettings.PrintFileName = current.Name;
                        document.Print();
                    }
                    break;
                case eMenuControl.ViewList_PrintPreview:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is IPrintable control)) break;
                        var data = new PreviewPrintData()
                        {
                            BitmapPage = await control.ExportPrintPage()
                        };
                        // Shows the same bitmap in a modal preview form instead of sending it to a
                        // printer.
                        var frm = new frmPreviewPrint();
                        frm.LoadUI(data);
                        frm.ShowDialog();
                    }
                    break;
                case eMenuControl.Configuration:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is Chart1 chart1)) break;
                        // Opens the chart-drawing input dialog for the sensor of the current
                        // Chart1 view.
                        await ShowConfigForChartDrawing(chart1.Sensor.ID);
                    }
                    break;
                case eMenuControl.Special_ViewConfig:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is Chart1 chart1)) break;
                        // Opens the chart's own config dialog; OnComplete then reloads
                        // MainScreen's data.
                        chart1.ShowConfig(this, OnComplete);
                    }
                    break;
                case eMenuControl.Remark:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is Chart1 chart1)) break;
                        // Supplies three callbacks: one saves a comment and returns its data on
                        // success, or shows the error and returns -1; the other two save and read
                        // the list of commenting users.
                        await chart1.ShowComment(
                            sendDataComment: async (d) =>
                            {
                                var data = await CommentMeasureDataCaller.TrySaveComment(d);
                                if (data.IsSuccess) return data.Data;
                                DialogHelper.Error(data.Message, "Lỗi - Error");
                                return -1;
                            },
                            SaveUserComment,
                            GetUserComment);
                    }
                    break;
                case eMenuControl.AOSendingBack:
                    // AO and AG open the same sending-back view and differ only in the alarm type
                    // in its config.
                    await _showAGAOSendingBack(eAlarmType.AO);
                    break;
                case eMenuControl.AGSendingBack:
                    await _showAGAOSendingBack(eAlarmType.AG);
                    break;
                case eMenuControl.OnOffLine:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is ITimeOnChart chart)) break;
                        // Puts any time-based view that implements ITimeOnChart back into online
                        // mode.
                        chart.SetModeOnline(true);
                    }
                    break;
                case eMenuControl.SetTime:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is ITimeOnChart chart)) break;
                        // The three time cases below all need an ITimeOnChart view; the saved time
                        // they use is read and written through GetSavedTime and SaveSavedTime on
                        // this form.
                        await chart.ShowSetTimeDialog();
                    }
                    break;
                case eMenuControl.GoToTime:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is ITimeOnChart chart)) break;
                        await chart.GoToSavedTime();
                    }
                    break;
                case eMenuControl.SetSavedTime:
                    {
                        var current = mainControllerView2.GetCurrentUI();
                        if (!(current is ITimeOnChart chart)) break;
                        await chart.SetSavedTimeByTimeTop();
                    }
                    break;
                case eMenuControl.None:
                case eMenuControl.ViewList_SettingPrintout:
                    // These two choices are accepted and do nothing.
                    break;
                case eMenuControl.CheckLineOn10000ДS:
                default:
                    // CheckLineOn10000ДS and any value not handled above show a message box and do
                    // nothing else.
                    MessageBox.Show("Tính năng đang phát triển");
                    break;
            }
        }

        /// <summary>
        /// Asks the current view for its central: MainScreen gives the Name of its selected cabinet
        /// (null if none), LPView and AGAOSendingBack give the one in their config, and any other
        /// view gives null.
        /// </summary>
        public string SelectedCentral
        {
            get
            {
                string selectedCentral = null;
                if (mainControllerView2.GetCurrentUI() is MainScreen main)
                {
                    selectedCentral = main.GetCabinetSelected()?.Name;
                }
                else if (mainControllerView2.GetCurrentUI() is LPView lpView)
                {
                    selectedCentral = lpView.ViewConfig.SelectedCentral;
                }
                else if (mainControllerView2.GetCurrentUI() is AGAOSendingBack sendingBack)
                {
                    selectedCentral = sendingBack.ViewConfig.SelectedCentral;
                }
                return selectedCentral;
            }
        }
        private async Task _showAGAOSendingBack(eAlarmType alarmType)
        {
            // Carries over the central of the current view so the sending-back screen opens on the
            // same one.
            var config = new AGAOSendingBackConfig()
            {
                SelectedCentral = SelectedCentral,
                AlarmType = alarmType,
            };
            await mainControllerView2.ShowUIAsync<AGAOSendingBack>((v) => v.LoadUI(config));
        }

        /// <summary>
        /// Shows a multi-column chart layout for the first distinct IDs in HistoryViewLocal.
        /// Example: history [A, B, A, C] with columnCount 2 selects A and B; with fewer distinct
        /// IDs than columns, fewer devices are shown. Returns whatever ShowUIAsync reports.
        /// </summary>
        private async Task<bool> _showChartView<T>(int columnCount)
            where T : ChartLayoutBase, IChartLayoutBaseLoadUI
        {
            var idDevices = HistoryViewLocal.Distinct().Take(columnCount).ToList();
            var devices = await DeviceConfigCaller.GetByID<DeviceConfigEntity>(idDevices.ToArray());
            // Window from one hour ago up to now; at 8 s per pixel one hour spans 3600 / 8 = 450
            // pixels.
            ChartDetailConfig config = new ChartDetailConfig()
            {
                TopTime = DateTime.Now,
                BottomTime = DateTime.Now.AddHours(-1),
                SecondInAPixel = 8,
                IsDebug = false,
                SelectedDevices = devices,
                ColumnCount = columnCount,
            };
            return await mainControllerView2.ShowUIAsync<T>((v) => v.LoadUI(config, this, this));
        }

        private async Task<bool> _showLPView(int page)
        {
            // Same one-hour, 8 s per pixel window as the multi-column charts, plus the page and
            // the central taken from the current view.
            var config = new LPViewConfig()
            {
                TopTime = DateTime.Now,
                BottomTime = DateTime.Now.AddHours(-1),
                SecondInAPixel = 8,
                IsDebug = false,
                Page = page,
                SelectedCentral = SelectedCentral,
            };
            await mainControllerView2.ShowUIAsync<LPView>((v) => v.LoadUI(config, this, this));
            // Returns true whenever ShowUIAsync completes, whatever it reports.
            return true;
        }

        /// <summary>
        /// Stores the user list as JSON under the Comment setting key; success means the service
        /// reports at least one row written.
        /// </summary>
        public async Task<bool> SaveUserComment(List<string> users)
        {
            var count = await SettingAppCaller.SaveSettingAsync(
                new SettingAppEntity()
                {
                    Key = EnumSettingApp.Comment.ToString(),
                    Metadata = users?.ToJson()
                });
            return count > 0;
        }
        /// <summary>
        /// Reads the Comment setting and returns the stored user list, or an empty list when
        /// nothing is stored or the metadata is null.
        /// </summary>
        public async Task<List<string>> GetUserComment()
        {
            var data = await SettingAppCaller.GetSettingAppAsync(EnumSettingApp.Comment);
            return data?.Metadata?.FromJson<List<string>>() ?? new List<string>();
        }
        #endregion
        private void RegisterUI()
        {
            // Runs when the controller creates MainScreen: a sensor click opens its chart, a right
            // click opens the chart-drawing dialog, and then the screen is loaded with this form
            // as its data provider. ConfigureAwait(true) keeps the continuation on the UI thread.
            mainControllerView2.RegisterOnCreateUI<MainScreen>(async (mainScreen) =>
            {
                mainScreen.ClickSensor += async (s, e) =>
                {
                    await LoadChartByIDDevice(e.ID);
                };
                mainScreen.RightClickSensor += async (s, e) =>
                {
                    await ShowConfigForChartDrawing(e.ID);
                };
                await mainScreen.LoadUI(this).ConfigureAwait(true);
            });
        }

        /// <summary>
        /// Loads the device and its detector, builds an input for the last two hours in ZeroOneView
        /// mode and hands it to the shared input control, then shows that control modally on top of
        /// the current view. The current view must be a UserControlBase, otherwise this throws
        /// NotSupportedException.
        /// </summary>
        private async Task ShowConfigForChartDrawing(Guid idDevice)
        {
            var deviceConfigs = await DeviceConfigCaller.GetByID<DeviceConfigEntity>(idDevice);
            var deviceConfig = deviceConfigs.FirstOrDefault();
            var detectors = await DetectorConfigCaller.GetListDetector(new string[] { deviceConfig.Detector });
            var detector = detectors.Detectors.FirstOrDefault().Value;
            var input = new ChartDrawingInput()
            {
                DeviceConfig = deviceConfig,
                DetectorConfig = detector,
                ChartDrawingType = EnumChartDrawingType.ZeroOneView,
                ToTime = DateTime.Now,
                FromTime = DateTime.Now.AddHours(-2)
            };
            // The callback is the dialog's result: on true the chart-drawing view is shown with
            // this input; on false the dialog is closed.
            await ChartDrawingInputControlLazy.Value.LoadUI(input, async (next) =>
            {
                if (next)
                {
                    var config = new ChartDrawing()
                    {
                        Input = input
                    };
                    await mainControllerView2.ShowUIAsync<ChartDrawingControl>(async (v) =>
                    {
                        await v.LoadUI(config);
                    });
                }
                else
                {
                    // Setting DialogResult on a modally shown form closes it, which is how the
                    // cancel path ends the dialog.
                    ChartDrawingInputControlLazy.Value.FindForm().DialogResult = DialogResult.Cancel;
                }
            });
            var control = ChartDrawingInputControlLazy.Value;
            if (mainControllerView2.GetCurrentUI() is UserControlBase controlBase)
            {
                controlBase.ShowModalForm(control, "Xem báo cáo chi tiết");
            }
            else
            {
                throw new NotSupportedException($"Not support open modal on {mainControllerView2.GetCurrentUI().GetType().Name}");
            }
        }

        /// <summary>
        /// Given to ChartData as its comment source; returns the comments stored for this device in
        /// the time range, or an empty list when the response has none for it.
        /// </summary>
        private async Task<List<CommentMeasureDataEntity>> GetComment(DateTime from, DateTime to, Guid idDevice)
        {
            var data = await CommentMeasureDataCaller.GetComment(new CommentMeasureDataEntity
            {
                FromTime = from,
                ToTime = to,
                IDDevice = idDevice
            });
            if (data?.Comments?.ContainsKey(idDevice) == true)
            {
                return data.Comments[idDevice];
            }
            else
            {
                return new List<CommentMeasureDataEntity>();
            }
        }
        /// <summary>
        /// Builds and shows the single-chart view for one device. The sensor config is mapped to a
        /// device entity, its detector is loaded only when one is set, and ChartData gets callbacks
        /// for measurements, the latest fetch time and comments. After the view is shown, the
        /// device ID is recorded in HistoryViewLocal.
        /// </summary>
        public async Task LoadChartByIDDevice(Guid idDevice)
        {
            var sensors = await DeviceConfigCaller.GetByID<ISensorConfig>(idDevice);
            ISensorConfig sensorConfig = sensors.FirstOrDefault();
            var deviceConfig = sensorConfig == null ? null : MapperHelper.Map<ISensorConfig, DeviceConfigEntity>(sensorConfig);
            DetectorConfigEntity detectorConfig = null;
            if (deviceConfig?.Detector != null)
            {
                var detectors = await DetectorConfigCaller.GetListDetector(new string[] { deviceConfig?.Detector });
                detectorConfig = detectors.Detectors.FirstOrDefault().Value;
            }
            var chartData = ChartData.CreateFrom(DateTime.Now,
                async (from, to, ids) =>
                {
                    var data = await MeasureDataCaller.GetMeasureDataReport(from, to, ids);
                    return data.MeasureDatas;
                },
                async () => await Task.Run(() =>
                {
                    // The fetch-time call is synchronous, so it is wrapped in Task.Run to keep it
                    // off the UI thread.
                    var data = MeasureDataCaller.GetInfoTimeFetchDataInService();
                    return data.LatestFetchDataInService;
                }),
                chartDataFactory: null,
                detectorConfig,
                deviceConfig,
                GetComment);
            var chartConfig = new ChartConfig()
            {
                IsDebug = false,
                SecondInAPixel = sensorConfig.TimeReader ?? 8,
            };
            await mainControllerView2.ShowUIAsync<Chart1>((chart) => chart.LoadUI(
                this,
                sensorConfig,
                chartData,
                chartConfig));

            // Newest first; duplicates are allowed. Example: with 100 entries, inserting makes 101
            // and RemoveRange(100, 1) drops the oldest, keeping the list at 100.
            HistoryViewLocal.Insert(0, sensorConfig.ID);
            if (HistoryViewLocal.Count > 100) HistoryViewLocal.RemoveRange(100, HistoryViewLocal.Count - 100);
        }

        #region 3. Event

        #endregion

        #region 4.Method CheckForUpdate

        /// <summary>
        /// Needs FileLatestVersionUrl in the config and shows a message when it is empty. Otherwise
        /// it configures AutoUpdater for a mandatory forced download that runs as admin and reports
        /// errors, then starts the check. The handler is removed before it is added so repeated
        /// clicks never attach it twice.
        /// </summary>
        private void checkForUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationConfig applicationConfig = ApplicationConfig.GetApplicationConfig();
                if (string.IsNullOrWhiteSpace(applicationConfig.FileLatestVersionUrl))
                {
                    MessageBox.Show("Link update empty. Please config in Configs/ApplicationConfig.json");
                    return;
                }
                AutoUpdater.Mandatory = true;
                AutoUpdater.UpdateMode = Mode.ForcedDownload;
                AutoUpdater.ReportErrors = true;
                AutoUpdater.RunUpdateAsAdmin = true;
                AutoUpdater.CheckForUpdateEvent -= AutoUpdater_CheckForUpdateEvent;
                AutoUpdater.CheckForUpdateEvent += AutoUpdater_CheckForUpdateEvent;
                AutoUpdater.Start(applicationConfig.FileLatestVersionUrl, null);
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Detaches itself first so each check is handled once. A null result, an error, or no
        /// newer version each show a message; an available update is downloaded and, on success,
        /// the application exits, otherwise the download URL is shown.
        /// </summary>
        private void AutoUpdater_CheckForUpdateEvent(UpdateInfoEventArgs args)
        {
            AutoUpdater.CheckForUpdateEvent -= AutoUpdater_CheckForUpdateEvent;
            if (args == null)
            {
                MessageBox.Show("Not have any info update!");
                return;
            }
            if (args.Error != null)
            {
                MessageBox.Show("Have error when check update. " + args.Error?.Message);
                return;
            }
            if (args?.IsUpdateAvailable == true)
            {
                if (AutoUpdater.DownloadUpdate(args))
                {
                    Application.Exit();
                }
                else
                {
                    MessageBox.Show("Can't download file update: " + args.DownloadURL);
                }
            }
            else
            {
                MessageBox.Show("You version is lastest!");
            }
        }
        #endregion

        /// <summary>
        /// CreateDirectory does nothing if the folder already exists, so the shell always has a
        /// folder to open.
        /// </summary>
        private void openLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = LogHelper.FolderLogs;
            Directory.CreateDirectory(path);
            frmServiceManagement.OpenWithShell(path);
        }

        private void serviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new frmServiceManagement().Show();
        }

        private void outputToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so this exit goes through ConfirmClose too.
            Close();
        }
        /// <summary>
        /// Returns true without asking when IsSkipConfirmClose is set; otherwise asks the user and
        /// returns their answer.
        /// </summary>
        private bool ConfirmClose()
        {
            if (IsSkipConfirmClose) return true;
            else
            {
                string message = "Bạn muốn thoát ứng dụng?";
                message += "\nDo you want to exit?";
                if (DialogHelper.Confirm(message, "Xác nhận - Confirm"))
                {
                    return true;
                }
                else return false;
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!ConfirmClose())
            {
                // Cancelling here keeps the form, and so the application, open.
                e.Cancel = true;
            }
        }

        private void VietNameseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _changeLanguage("vi");
        }
        /// <summary>
        /// Maps the code to display names for the confirmation text; any code other than "en" gets
        /// the Vietnamese names, but the code passed in is what gets saved. After the user confirms
        /// and the config is saved, the closing confirmation is switched off, the user is told, and
        /// the application restarts. If saving fails, nothing more happens.
        /// </summary>
        private void _changeLanguage(string language)
        {
            string languageName = "";
            string languageNameEnglish = "";
            switch (language)
            {
                case "en":
                    languageName = "Tiếng Anh";
                    languageNameEnglish = "English";
                    break;
                case "vi":
                default:
                    languageName = "Tiếng Việt";
                    languageNameEnglish = "Vietnamese";
                    break;
            }
            string message = $"Bạn muốn đổi sang ngôn ngữ {languageName}?";
            message += $"\nDo you want to change language to {languageNameEnglish}?";
            if (DialogHelper.Confirm(message, "Xác nhận - Confirm"))
            {
                var appConfig = ApplicationConfig.GetApplicationConfig();
                appConfig.Language = language;
                if (appConfig.SaveApplicationConfig())
                {
                    message = $"Thành công. Hệ thống sẽ khởi động lại.";
                    message += "\nSuccessfully. Application will be restart!";
                    IsSkipConfirmClose = true;
                    DialogHelper.Info(message, "Thông báo - Info");
                    // Restart closes the forms, which raises FormClosing; with IsSkipConfirmClose
                    // set, no confirmation blocks it.
                    Application.Restart();
                }
            }
        }

        private void EnglishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _changeLanguage("en");
        }

        private void toolTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new frmTest().Show();
        }

        private void detectorFomulaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new frmDetectorFomula().Show();
        }

        /// <summary>
        /// Entry point for hosted views to open the single-chart view; it only forwards to
        /// LoadChartByIDDevice.
        /// </summary>
        public async Task ShowChartDetail(Guid idDevice)
        {
            await LoadChartByIDDevice(idDevice);
        }

        /// <summary>
        /// Parses the SavedTime setting with SavedTimeFormat; when the setting or its value is
        /// missing, or parsing returns null, the current time is returned instead.
        /// </summary>
        public async Task<DateTime> GetSavedTime()
        {
            var setting = await SettingAppCaller.GetSettingAppAsync(EnumSettingApp.SavedTime);
            var value = setting?.Value;
            DateTime? savedTime = value == null ? null : ConvertHelper.ParseToDateTime(value, SavedTimeFormat);
            return savedTime ?? DateTime.Now;
        }

        /// <summary>
        /// Writes the time as text in SavedTimeFormat so GetSavedTime can parse it back; success
        /// means at least one row was written.
        /// </summary>
        public async Task<bool> SaveSavedTime(DateTime savedTime)
        {
            var count = await SettingAppCaller.SaveSettingAsync(new SettingAppEntity[]
            {
                new SettingAppEntity()
                {
                    Key = EnumSettingApp.SavedTime.ToString(),
                    Metadata = null,
                    UpdateTime = DateTime.Now,
                    Value = TextFormatHelper.FormatDateTime(savedTime, SavedTimeFormat)
                }
            });
            return count > 0;
        }

        /// <summary>
        /// async void because it is passed as a completion callback; the flag is ignored. If
        /// MainScreen exists, its data and its measurements and logs are reloaded in parallel.
        /// </summary>
        private async void OnComplete(bool isComplete)
        {
            var mainScreen = mainControllerView2.GetUI<MainScreen>();
            if (mainScreen != null)
            {
                await Task.WhenAll(mainScreen.ReLoadData(), mainScreen.FetchDataAndLogs(true));
            }
        }

        /// <summary>
        /// Asks for one detector and returns the first one in the response, or null when Detectors
        /// is null or empty.
        /// </summary>
        public virtual async Task<DetectorConfigEntity> GetDetectorConfig(string ID)
        {
            var response = await DetectorConfigCaller.GetListDetector(new string[] { ID });
            return response.Detectors?.Values.FirstOrDefault();
        }

        /// <summary>
        /// Sends an empty ID array and returns the detectors in the response sorted by ID.
        /// </summary>
        public virtual async Task<List<DetectorConfigEntity>> GetDetectors()
        {
            var response = await DetectorConfigCaller.GetListDetector(Array.Empty<string>());
            return response?.Detectors.Values.OrderBy(q => q.ID).ToList();
        }

        /// <summary>
        /// Only with a Chart1 view current; loads a fresh entity from the service for the chart's
        /// device rather than returning the chart's own copy. Returns null for any other view.
        /// </summary>
        public async Task<DeviceConfigEntity> GetDevice()
        {
            if (mainControllerView2.GetCurrentUI() is Chart1 chart1)
            {
                var data = await DeviceConfigCaller.GetByID<DeviceConfigEntity>(new Guid[] { chart1.ChartData.DeviceConfig.ID });
                return data?.FirstOrDefault();
            }
            return null;
        }

        public async Task<bool> SaveDevice(DeviceConfigEntity deviceConfig)
        {
            // Saves a one-element batch; success means the service reports at least one row
            // written.
            var count = await DeviceConfigCaller.SaveDeviceConfigs(new DeviceConfigEntity[] { deviceConfig });
            return count > 0;
        }

        public async Task<ISensorConfig> GetSensor(Guid idDevice)
        {
            var data = await DeviceConfigCaller.GetByID<ISensorConfig>(new Guid[] { idDevice });
            return data?.FirstOrDefault();
        }

        /// <summary>
        /// Distinct central names sorted as integers, so "2" comes before "10"; each name must
        /// parse as an int or int.Parse throws.
        /// </summary>
        public async Task<List<string>> GetCentralNames()
        {
            var data = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
            return data.Select(q => q.Central).Distinct().OrderBy(q => int.Parse(q)).ToList();
        }

        /// <summary>
        /// Errors are logged and give null instead of an exception, as does a null response.
        /// </summary>
        public async Task<List<MeasureDataEntity>> FetchNewData()
        {
            try
            {
                var newData = await wcfClient1.TryGetData(c => c.RequestAsync<GetMeasureDataReponse>(new GetMeasureDataRequest()));
                return newData?.MeasureDatas;
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Loads the latest measurements keyed by device ID, so each IDDevice may appear only once
        /// or ToDictionary throws. Devices are sorted by Central as an integer and then by
        /// Position, with non-numeric or empty positions last via int.MaxValue; for example
        /// positions "3", "", "1" come out as 1, 3, then the empty one. Each device with a
        /// measurement then gets that measurement's values copied onto it.
        /// </summary>
        public async Task<List<ISensorConfig>> FetchAllSensorSource()
        {
            LogHelper.LogDebugOnly("FetchAllSensorSource");
            var lastestData = MeasureDataCaller.GetMeasureData();
            var measureDataByDevice = lastestData.MeasureDatas.ToDictionary(q => q.IDDevice);
            var devices = await DeviceConfigCaller.GetDeviceConfig<ISensorConfig>();
            var deviceSorted = devices.OrderBy(q => int.Parse(q.Central)).ThenBy(q => int.TryParse(q.Position, out var position) ? position : int.MaxValue).ToList();
            deviceSorted.ForEach(device =>
            {
                if (measureDataByDevice.ContainsKey(device.ID))
                {
                    var measureData = measureDataByDevice[device.ID];
                    // The last argument singles out the property named ID.
                    ConvertHelper.FillValueTo<ISensorConfig>(measureData, device, null, p => p.Name.Equals("ID"));
                }
            });
            return deviceSorted;
        }

        /// <summary>
        /// Returns the logs newest first, or null when the request gives no response or no logs.
        /// </summary>
        public async Task<List<MeasureLog>> FetchNewLogs(DateTime? fromTime, DateTime? toTime)
        {
            var param = new GetMeasureLogRequest()
            {
                FromTime = fromTime,
                ToTime = toTime
            };
            var response = await wcfClient1.TryGetData(c => c.RequestAsync<GetMeasureLogResponse>(param));
            return response?.MeasureLogs?.OrderByDescending(q => q.CreateTime).ToList();
        }

        /// <summary>
        /// Sends both lock states for the device; when the service reports success, MainScreen, if
        /// it exists, reloads its measurements and logs so the new state shows.
        /// </summary>
        public async Task<bool> UpdateLockControlState(Guid id, EnumLockControlState s1, EnumLockControlState s2)
        {
            var param = new UpdateLockControlRequest()
            {
                IDDevice = id,
                LockControlState1 = s1,
                LockControlState2 = s2
            };
            var response = await wcfClient1.TryGetData(c => c.RequestAsync<UpdateLockControlReponse>(param));
            var success = response?.IsSuccess ?? false;
            if (success)
            {
                var mainScreen = mainControllerView2.GetUI<MainScreen>();
                if (mainScreen != null)
                {
                    await mainScreen.FetchDataAndLogs(false);
                }
            }
            return success;
        }

        /// <summary>
        /// Returns null when the service does not answer.
        /// </summary>
        public async Task<DateTime?> GetNextTimeFetchDataInService()
        {
            var info = await wcfClient1.TryGetData(c => c.RequestAsync<GetInfoTimeFetchDataInServiceResponse>(new GetInfoTimeFetchDataInServiceRequest()));
            return info?.NextTimeFetchDataInService;
        }

        /// <summary>
        /// After fetching, hands the returned measurements to CheckCalibMode so a calibration
        /// prompt can appear, then returns the response even if it is null.
        /// </summary>
        public async Task<IMeasureDataAndLog> FetchNewDataAndLogs(DateTime? logFromTime, DateTime? logToTime)
        {
            var param = new GetMeasureDataAndLogsRequest()
            {
                LogFromTime = logFromTime,
                LogToTime = logToTime
            };
            var data = await wcfClient1.TryGetData(c => c.RequestAsync<GetMeasureDataAndLogsResponse>(param));
            await CheckCalibMode(data?.MeasureDatas);
            return data;
        }

        /// <summary>
        /// Collects the IDs of devices whose CalibMode equals the Requesting or the Requested enum
        /// value, each cast to int with 0 as the fallback. With none, it returns false right away.
        /// Otherwise it loads those devices, splits them into the two groups, passes them to the
        /// shared control and shows it as a modal while any device is still requesting; if none is,
        /// the modal is hidden. Returns what ShowModal reports, or false.
        /// </summary>
        private async Task<bool> CheckCalibMode(List<MeasureDataEntity> measureDatas)
        {
            var requesting = ConvertHelper.CastTo<int>(EnumCalibMode.Requesting, 0);
            var requesting_ids = measureDatas?.Where(q => q.CalibMode == requesting).Select(q => q.IDDevice.Value).ToArray();
            var requested = ConvertHelper.CastTo<int>(EnumCalibMode.Requested, 0);
            var requested_ids = measureDatas?.Where(q => q.CalibMode == requested).Select(q => q.IDDevice.Value).ToArray();
            var all_ids = (requesting_ids ?? new Guid[0]).Concat(requested_ids ?? new Guid[0]).ToArray();
            if (!CheckingObjectHelper.HasItem(all_ids)) return false;
            var allDevices = await DeviceConfigCaller.GetByID<DeviceConfigEntity>(all_ids);
            var deviceCalibRequesting = allDevices.Where(x => requesting_ids.Contains(x.ID)).ToList();
            var deviceCalibRequested = allDevices.Where(x => requested_ids.Contains(x.ID)).ToList();
            // Attaches OnConfirm only on the first creation of the control, so repeated checks
            // never add the handler again.
            if (!lazyCalibRequestControl1.IsValueCreated)
            {
                lazyCalibRequestControl1.Value.OnConfirm += calibRequestControl1_OnConfirm;
            }
            lazyCalibRequestControl1.Value.RequestingCalibMode(deviceCalibRequesting, deviceCalibRequested);
            if (CheckingObjectHelper.HasItem(lazyCalibRequestControl1.Value.DeviceRequestings))
            {
                return mainControllerView2.ShowModal(lazyCalibRequestControl1.Value, "Vui lòng xác nhận Kalib");
            }
            mainControllerView2.HideModal();
            return false;
        }

        /// <summary>
        /// Sends the chosen calibration mode. On success, MainScreen reloads its measurements and
        /// logs and the device is moved into the requested group of the control. The modal closes
        /// once no device is left requesting, which also happens when the update fails and none
        /// remain.
        /// </summary>
        private async void calibRequestControl1_OnConfirm(object sender, IUpdateCalibMode e)
        {
            if (await UpdateCalibMode(e))
            {
                var main = mainControllerView2.GetUI<MainScreen>();
                if (main != null)
                {
                    await main.FetchDataAndLogs(false);
                }
                var deviceCalibRequested = new List<DeviceConfigEntity>()
                {
                    new DeviceConfigEntity() { ID = e.IDDevice }
                };
                lazyCalibRequestControl1.Value.RequestingCalibMode(null, deviceCalibRequested);
            }
            if (!CheckingObjectHelper.HasItem(lazyCalibRequestControl1.Value.DeviceRequestings))
            {
                mainControllerView2.HideModal();
            }
        }

        /// <summary>
        /// Sends the device ID and mode; false when the service does not answer or reports failure.
        /// </summary>
        public async Task<bool> UpdateCalibMode(IUpdateCalibMode mode)
        {
            var param = new UpdateCalibModeRequest()
            {
                CalibMode = mode.CalibMode,
                IDDevice = mode.IDDevice
            };
            var data = await wcfClient1.TryGetData(c => c.RequestAsync<UpdateCalibModeRespone>(param));
            return data?.IsSuccess ?? false;
        }

        /// <summary>
        /// Config for the multi-column chart layouts; the device list is fixed when the config is
        /// built in _showChartView, and data and detectors are loaded through the static callers on
        /// request.
        /// </summary>
        public class ChartDetailConfig : IChartDetailConfig, IMultiChartConfigView, IChart10ComponentConfig
        {
            public bool IsDebug { get; set; }
            public DateTime TopTime { get; set; }
            public DateTime BottomTime { get; set; }
            public int SecondInAPixel { get; set; }
            public List<DeviceConfigEntity> SelectedDevices { get; set; }
            public int ColumnCount { get; set; }

            public async Task<List<DetectorConfigEntity>> GetDetectorConfigs(IEnumerable<string> idDectectors)
            {
                var response = await DetectorConfigCaller.GetListDetector(idDectectors.ToArray());
                return response.Detectors.Values.ToList();
            }

            /// <summary>
            /// Returns the list chosen at creation without asking the service again.
            /// </summary>
            public Task<List<DeviceConfigEntity>> GetDeviceConfigs()
            {
                return Task.FromResult(SelectedDevices);
            }

            /// <summary>
            /// The fetch-time call is synchronous, so its result is wrapped in an already completed
            /// task.
            /// </summary>
            public Task<DateTime> GetLatestTime()
            {
                var info = MeasureDataCaller.GetInfoTimeFetchDataInService();
                return Task.FromResult(info.LatestFetchDataInService);
            }

            public async Task<List<MeasureDataEntity>> GetMeasureData(DateTime fromTime, DateTime toTime, List<Guid> idDevices)
            {
                var data = await MeasureDataCaller.GetMeasureDataReport(fromTime, toTime, idDevices.ToArray());
                return data.MeasureDatas;
            }
        }

        /// <summary>
        /// Config for the AG/AO sending-back view, limited to the devices of SelectedCentral.
        /// </summary>
        public class AGAOSendingBackConfig : IAGAOSendingBackConfig, IPAControlConfig
        {
            public string SelectedCentral { get; set; }
            public eAlarmType AlarmType { get; set; }

            /// <summary>
            /// Distinct central names sorted as integers; each must parse as an int.
            /// </summary>
            public async Task<List<string>> GetCentrals()
            {
                var allDevices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
                return allDevices.Select(q => q.Central).Distinct().OrderBy(q => int.Parse(q)).ToList();
            }

            /// <summary>
            /// Maps each device's Position to its channel list for the current alarm type, split on
            /// commas; for example "1,3" becomes ["1", "3"], and a null channel string gives a null
            /// list. Positions must be unique within the central or ToDictionary throws, and an
            /// alarm type other than AG or AO throws NotSupportedException.
            /// </summary>
            public async Task<Dictionary<string, List<string>>> GetConnectionDeviceSwitchs()
            {
                var devices = await GetDeviceConfigs();
                switch (AlarmType)
                {
                    case eAlarmType.AG:
                        return devices.Where(q => !string.IsNullOrEmpty(q.Position))
                            .ToDictionary(q => q.Position, x => x.PA_AGChannels?.Split(',').ToList());
                    case eAlarmType.AO:
                        return devices.Where(q => !string.IsNullOrEmpty(q.Position))
                            .ToDictionary(q => q.Position, x => x.PA_AOChannels?.Split(',').ToList());
                    default:
                        throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Devices of the selected central, sorted by Position as an integer, so every Position
            /// there must parse.
            /// </summary>
            public async Task<List<DeviceConfigEntity>> GetDeviceConfigs()
            {
                var allDevices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
                return allDevices.Where(q => q.Central == SelectedCentral)
                    .OrderBy(q => int.Parse(q.Position))
                    .ToList();
            }
        }

        /// <summary>
        /// Config for ChartDrawingControl: the input built in ShowConfigForChartDrawing plus
        /// measurement loading and the value limits below.
        /// </summary>
        public class ChartDrawing : IChartDrawing, IChartDrawingComponentConfig
        {
            public IChartDrawingInput Input { get; set; }

            public virtual async Task<List<MeasureDataEntity>> GetMeasureData(DateTime fromTime, DateTime toTime, List<Guid> idDevices)
            {
                var data = await MeasureDataCaller.GetMeasureDataReport(fromTime, toTime, idDevices.ToArray());
                return data.MeasureDatas;
            }

            public int MaxValue { get; set; } = 1100;
            public int MinValue { get; set; } = 100;
        }

        /// <summary>
        /// Config for LPView: a fixed ten devices per page of the selected central. The last
        /// centrals list and device page loaded are kept in Centrals and SelectedDevices.
        /// </summary>
        public class LPViewConfig : ILPView, IMultiChartConfigView, IChart10ComponentConfig
        {
            public bool IsDebug { get; set; }
            public DateTime TopTime { get; set; }
            public DateTime BottomTime { get; set; }
            public int SecondInAPixel { get; set; }
            public int Page { get; set; }
            public string SelectedCentral { get; set; }
            public List<string> Centrals { get; private set; }
            public List<DeviceConfigEntity> SelectedDevices { get; private set; }
            /// <summary>
            /// Fixed page size used by the parameterless GetDeviceConfigs.
            /// </summary>
            public int ColumnCount => 10;

            public async Task<List<string>> GetCentrals()
            {
                var allDevices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
                // Kept in Centrals as well as returned, so the view can read the last loaded list.
                Centrals = allDevices.Select(q => q.Central).Distinct().OrderBy(q => int.Parse(q)).ToList();
                return Centrals;
            }

            public async Task<List<DetectorConfigEntity>> GetDetectorConfigs(IEnumerable<string> idDectectors)
            {
                var response = await DetectorConfigCaller.GetListDetector(idDectectors.ToArray());
                return response.Detectors.Values.ToList();
            }

            /// <summary>
            /// Sorts the central's devices by Position as an integer and returns one page. Example:
            /// page 2 with count 10 skips 10 and takes the 11th to 20th devices; a page past the
            /// end gives an empty list. The page is also kept in SelectedDevices.
            /// </summary>
            public async Task<List<DeviceConfigEntity>> GetDeviceConfigs(int page, string selectedCentral, int count)
            {
                var allDevices = await DeviceConfigCaller.GetDeviceConfig<DeviceConfigEntity>();
                var data = allDevices.Where(q => q.Central == selectedCentral)
                    .OrderBy(q => int.Parse(q.Position))
                    .Skip((page - 1) * count)
                    .Take(count)
                    .ToList();
                SelectedDevices = data;
                return data;
            }

            /// <summary>
            /// Uses the config's own Page, SelectedCentral and the fixed ColumnCount of 10.
            /// </summary>
            public Task<List<DeviceConfigEntity>> GetDeviceConfigs()
            {
                return GetDeviceConfigs(Page, SelectedCentral, ColumnCount);
            }

            public Task<DateTime> GetLatestTime()
            {
                // Same synchronous fetch-time call as in ChartDetailConfig, wrapped in a completed
                // task.
                var info = MeasureDataCaller.GetInfoTimeFetchDataInService();
                return Task.FromResult(info.LatestFetchDataInService);
            }

            public async Task<List<MeasureDataEntity>> GetMeasureData(DateTime fromTime, DateTime toTime, List<Guid> idDevices)
            {
                var data = await MeasureDataCaller.GetMeasureDataReport(fromTime, toTime, idDevices.ToArray());
                return data.MeasureDatas;
            }
        }
    }
}
