/*
 * Drives the application's main window. The constructor makes one Presenter the DataContext, hands
 * it to every child page and dialog it creates, and places the pages in wrapper panels whose
 * visibility the project tree selection switches. Project files are opened, created and saved by
 * binary-serializing the Presenter's Device object, with DefaultValue.bin in the working directory
 * serving as a map template and as the store for language and port settings. Menu handlers gate
 * their dialogs on Presenter.MonitorStatus and cancel the monitoring token before modal work. A
 * five-second DispatcherTimer polls the units through myPort, waiting on CheckReadFlag before each
 * read, and shows ErrorImage when a unit reports an error.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;

using FENVELIX.ViewModels;
using FENVELIX.Models;
using DtmGenApiDotNet;

using DialogResult = System.Windows.Forms.DialogResult;
using Form = System.Windows.Forms.Form;

namespace FENVELIX.Views
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Dialog and tool windows are built once in the constructor with the shared Presenter and
        /// kept in these fields, so the menu handlers below call Show or ShowDialog on the same
        /// instance each time instead of creating new ones.
        /// </summary>
        private MonitorCurve MonitorCurveWindow;
        private ParameterCopy ParameterCopyWindow;
        private ReadProgress ReadProgressWindow;
        private ScanModbusProgress ScanProgress;
        private UpLoad UpLoadWindow;
        private DownLoad DownLoadWindow;
        private ResetToDefault ResetWindow;
        private ParameterArrangement ParameterArrangementWindow;
        private ScanModbusProtocol ScanModbusProtocolWindow;
        private Calibration CalibrationWindow;
        /// <summary>
        /// Static, unlike the other window fields, so it can be reached through the MainWindow type
        /// itself; showCustomMsgBox and closeCustomMsgBox toggle it with Show and Hide rather than
        /// recreating it.
        /// </summary>
        public static CustomMessageBox CustomMessageBoxWindow;
        private ShowFirmwareVersion ShowFirmwareVersionWindow;
        private ShowErrorCodeInformation ShowErrorCodeWindow;
        private ParameterSpecialFunction ParameterSpecialFunctionWindow;
        private ParameterSpecialFunction2 ParameterSpecialFunction2Window;
        /// <summary>
        /// Kept as a field, unlike the other pages, because TreeView_SelectedItemChanged reads its
        /// MonitorTabControl and enables or recolours its tab items when a monitoring node is
        /// chosen.
        /// </summary>
        private Monitor page3;
        private MultiLoopSet MultiLoopSetWindow;

        /// <summary>
        /// Index (0 to 7) of the parameter tab last chosen through Button_Click; static, so it is
        /// readable without a window reference. Tree selection can change tabControl.SelectedIndex
        /// without updating it.
        /// </summary>
        public static short MainPage;

        /// <summary>
        /// Order matters here: InitializeComponent must run first so the wrapper panels and tab
        /// items exist, and the Presenter must be the DataContext before any child is built,
        /// because every child receives this.DataContext in its constructor and would otherwise get
        /// null.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            //建立物件連線
            this.DataContext = new Presenter();
            //視窗初始化
            LoadProject ProjectSetting = new LoadProject(this.DataContext);
            // The three model-code windows are not kept as fields; they are reachable afterwards
            // only through the ModelSetting page, which receives all three.
            ModelCodeSetting modelcode = new ModelCodeSetting(this.DataContext);
            ModelCodeSetting2 modelcode2 = new ModelCodeSetting2(this.DataContext);
            ModelCodeSetting3 modelcode3 = new ModelCodeSetting3(this.DataContext);
            
            MonitorCurveWindow = new MonitorCurve(this.DataContext);
            ParameterCopyWindow = new ParameterCopy(this.DataContext);
            ReadProgressWindow = new ReadProgress(this.DataContext);
            ScanProgress = new ScanModbusProgress(this.DataContext);
            UpLoadWindow = new UpLoad(this.DataContext);
            DownLoadWindow = new DownLoad(this.DataContext);
            ResetWindow = new ResetToDefault(this.DataContext);
            ParameterArrangementWindow = new ParameterArrangement(this.DataContext);
            ScanModbusProtocolWindow = new ScanModbusProtocol(this.DataContext);
            CustomMessageBoxWindow = new CustomMessageBox(this.DataContext);
            CalibrationWindow = new Calibration(this.DataContext);
            ShowFirmwareVersionWindow = new ShowFirmwareVersion(this.DataContext);
            ShowErrorCodeWindow = new ShowErrorCodeInformation(this.DataContext);
            ParameterSpecialFunctionWindow = new ParameterSpecialFunction(this.DataContext);
            ParameterSpecialFunction2Window = new ParameterSpecialFunction2(this.DataContext);
            MultiLoopSetWindow = new MultiLoopSet(this.DataContext);
            // Pages other than page3 are locals: once added to their wrappers they live in the
            // visual tree, and the window later only toggles the wrappers' visibility.
            AddDevice page1 = new AddDevice(this.DataContext);
            ModelSetting page2 = new ModelSetting(this.DataContext, modelcode, modelcode2, modelcode3);
            page3 = new Monitor(this.DataContext);
            // ProtocolSetting gets the same MonitorCurve instance that MonitorCurve_Click shows,
            // besides the shared Presenter.
            ProtocolSetting page0 = new ProtocolSetting(this.DataContext, MonitorCurveWindow);
            ParameterPrototypeInput page5 = new ParameterPrototypeInput(this.DataContext);
            ParameterPrototypeOutput page6 = new ParameterPrototypeOutput(this.DataContext);
            ParameterPrototypeControl page7 = new ParameterPrototypeControl(this.DataContext);
            ParameterPrototypeAlarm page8 = new ParameterPrototypeAlarm(this.DataContext);
            ParameterPrototypeProgram page9 = new ParameterPrototypeProgram(this.DataContext);
            ParameterPrototypePIDGroup page10 = new ParameterPrototypePIDGroup(this.DataContext);
            ParameterPrototypePosition page11 = new ParameterPrototypePosition(this.DataContext);
            ParameterPrototypeCTMode page12 = new ParameterPrototypeCTMode(this.DataContext);

            // Each page goes into its own named wrapper from the XAML; the handlers afterwards
            // show or hide the AddDevice, ModelSetting, Monitor and ProtocolSetting wrappers and
            // tabControl instead of adding or removing pages.
            AddDeviceWrapper.Children.Add(page1);
            ModelSettingWrapper.Children.Add(page2);
            MonitorWrapper.Children.Add(page3);              //監控波形
            ProtocolSettingWrapper.Children.Add(page0);      //選擇設備
            InputParameterWrapper.Children.Add(page5);
            OutputParameterWrapper.Children.Add(page6);
            ControlParameterWrapper.Children.Add(page7);
            AlarmParameterWrapper.Children.Add(page8);
            ProgramParameterWrapper.Children.Add(page9);
            PIDGroupParameterWrapper.Children.Add(page10);
            PositionWrapper.Children.Add(page11);
            CTModeWrapper.Children.Add(page12);

            //開啟檔案
            bool? dialogResult = ProjectSetting.ShowDialog(); // 打開後其他操作都不能執行
            // The project dialog is modal, so nothing below runs until it closes. Only an explicit
            // false result requests Close(); a true or null result keeps the window, and the timer
            // and error icon setup below still runs in either case.
            if (dialogResult == false)
            {
                Close();
            }

            // Only the tick handler and the five-second period are set here; once started, the
            // static timer raises OnTimerTick on the dispatcher thread every five seconds.
            readErrorStatus_timer.Tick += OnTimerTick;
            readErrorStatus_timer.Interval = new TimeSpan(0, 0, 5);

            //監控狀態錯誤顯示圖片
            BitmapImage img = new BitmapImage();
            // The error icon is decoded once with OnLoad caching, so the file is read completely
            // at EndInit; it starts collapsed and OnTimerTick toggles its visibility.
            img.BeginInit();
            img.UriSource = new Uri(@"Images/Error.ico", UriKind.Relative);
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.EndInit();
            ErrorImage.Source = img;
            ErrorImage.Visibility = Visibility.Collapsed;
        }


        //選擇設備
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Every selection change first hides tabControl and all four content wrappers; at most
            // one of the name branches below makes something visible again, so a node that matches
            // none leaves the content area empty.
            tabControl.Visibility = Visibility.Hidden;
            AddDeviceWrapper.Visibility = Visibility.Hidden;
            ModelSettingWrapper.Visibility = Visibility.Hidden;
            MonitorWrapper.Visibility = Visibility.Hidden;
            ProtocolSettingWrapper.Visibility = Visibility.Hidden;

            // Monitor.Counter is reset on every selection change, whatever node is chosen.
            Monitor.Counter = 0;

            // e.NewValue is null when the selection is cleared, and the cast yields null for any
            // item that is not a MyNodeViewModel; then every branch is skipped and only the
            // GC.Collect at the end runs.
            MyNodeViewModel tn = e.NewValue as MyNodeViewModel;

            if (tn != null)
            {
                //e.NewValue為目前的值
                string str1 = tn.Name;              //顯示在樹狀清單上的名稱
                // ContentId carries the station numbers after its first '#' and first '-'.
                // Example: for "MonitorParameter#3-1", '#' is at 16 and '-' at 18, so
                // Substring(17, 1) gives station 3 and Substring(19, 1) gives sub-station 1. Both
                // indexes are computed for every node, though only the branches below parse them.
                // A STATION node instead parses its whole ContentId as the station number, before
                // and independent of the name branches.
                string str3 = tn.ContentId;         //site ID
                int start = str3.IndexOf("#");      //用來避免Name中有#
                int start2 = str3.IndexOf("-");     //用來避免Name中有-

                //新增單元
                if (tn.Type == "STATION")
                {
                    (this.DataContext as Presenter).SelectedStation = int.Parse(tn.ContentId);
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus2");
                }

                //切換列表
                if (str1 == (this.DataContext as Presenter).Rm.GetString("AddUnit"))
                {
                    // The name branches compare the displayed Name with strings from the resource
                    // manager Rm, so a node matches only if its text equals the current culture's
                    // resource text exactly; the two DTM branches use Contains on the name plus a
                    // ContentId prefix instead.
                    AddDeviceWrapper.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus2");
                }
                else if (str1 == (this.DataContext as Presenter).Rm.GetString("OnlineMonitoring"))
                {
                    // Cancelling the token source and re-reading its Token leaves Presenter.token
                    // in the cancelled state, which the monitoring branch below tests through
                    // tokenSource.IsCancellationRequested before calling MonitorTaskContent again.
                    // With no source yet, nothing is cancelled.
                    if ((this.DataContext as Presenter).tokenSource != null)
                    {
                        (this.DataContext as Presenter).tokenSource.Cancel();
                        (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    }
                    ProtocolSettingWrapper.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus3");
                }
                else if (str1 == (this.DataContext as Presenter).Rm.GetString("ParameterSetting"))
                {
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus2");
                }
                else if (str1 == (this.DataContext as Presenter).Rm.GetString("UnitSetting"))
                {
                    // Unit setting: the station is the number after '#'. It must equal some
                    // dt_model entry's ModBusID, and that entry is treated as a DTM by the casts
                    // below.
                    ModelSettingWrapper.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).SelectedStation = int.Parse(tn.ContentId.Substring(start + 1));
                    int Index = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == (this.DataContext as Presenter).SelectedStation);

                    (this.DataContext as Presenter).DtmR_ModelCode = ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).ModelCode;

                    (this.DataContext as Presenter).DTCollection2.Clear();
                    // DTCollection2 is refilled with the unit's DTM_N children and DTCollection3
                    // with its DTM_IO children, each in m_list order and each cleared first so
                    // repeated selections do not accumulate; entries of other types go into
                    // neither collection.
                    for (int i = 0; i < ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list.Count; i++)
                    {
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[i] is DTM_N)
                            (this.DataContext as Presenter).DTCollection2.Add((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[i]);
                    }
                    (this.DataContext as Presenter).DTCollection3.Clear();
                    for (int i = 0; i < ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list.Count; i++)
                    {
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[i] is DTM_IO)
                            (this.DataContext as Presenter).DTCollection3.Add((DTM_IO)((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[i]);
                    }

                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus4") + " " + (this.DataContext as Presenter).SelectedStation + " " + (this.DataContext as Presenter).Rm.GetString("UnitSetting");
                }
                else if (str1.Contains((this.DataContext as Presenter).Rm.GetString("DTM")) && str3.Contains("MonitorParameter#"))
                {
                    // Monitoring node: both station numbers are parsed, the port is addressed with
                    // the station as a two-digit hex string (station 26 becomes "1A"), and the
                    // sub-station number is written to the DTM_Selector enum value of myPort.
                    MonitorWrapper.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).SelectedStation = int.Parse(tn.ContentId.Substring(start + 1, start2 - start - 1));
                    (this.DataContext as Presenter).SelectedStation2 = int.Parse(tn.ContentId.Substring(start2 + 1, tn.ContentId.Length - start2 - 1));
                    (this.DataContext as Presenter).myPort.ModbusAddress = String.Format("{0:X2}", (this.DataContext as Presenter).SelectedStation);
                    (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = (short)(this.DataContext as Presenter).SelectedStation2;

                    // 2019.11.07 Modify
                    int SpecialFunction_Index = (this.DataContext as Presenter).SpecialCount.FindIndex(x => x.Name == Convert.ToString((this.DataContext as Presenter).SelectedStation));

                    // SpecialCount lists stations by their decimal number as Name. For a listed
                    // station the third monitor tab and TabItemSW are disabled; if the third tab
                    // (index 2) is the one open, the view first moves back to tab 0 and recolours
                    // the headers so a disabled tab is not left showing.
                    if (SpecialFunction_Index != -1)
                    {
                        if (page3.MonitorTabControl.SelectedIndex == 2)
                        {
                            BrushConverter bc = new System.Windows.Media.BrushConverter();
                            // Tab 0 gets the highlight colour, parsed by BrushConverter from its
                            // ARGB hex form; the other monitor tabs are cleared to transparent.
                            page3.TabItem0.Background = (Brush)bc.ConvertFrom("#FF39A3E0"); // #FF39A3E0
                            page3.TabItem1.Background = Brushes.Transparent;
                            page3.TabItem2.Background = Brushes.Transparent;

                            // SelectedMonitorPage is set alongside the control so the
                            // Presenter-side page index matches the tab now visible.
                            page3.MonitorTabControl.SelectedIndex = 0;
                            (this.DataContext as Presenter).SelectedMonitorPage = 0;
                        }

                        page3.TabItem2.IsEnabled = false;
                        page3.TabItemSW.IsEnabled = false;
                    }
                    else
                    {
                        // Stations not in SpecialCount get both tabs re-enabled, undoing a disable
                        // left from a previously selected listed station.
                        page3.TabItem2.IsEnabled = true;
                        page3.TabItemSW.IsEnabled = true;
                    }

                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus5") + " " + (this.DataContext as Presenter).SelectedStation + "-" + (this.DataContext as Presenter).SelectedStation2;

                    // MonitorTaskContent is called only when the current token source is already
                    // cancelled, for example after the online-monitoring or parameter node
                    // cancelled it; while it is still live, switching between monitor nodes only
                    // changes the address and selector. tokenSource must already exist here, as it
                    // is dereferenced without a null check.
                    if ((this.DataContext as Presenter).tokenSource.IsCancellationRequested)
                    {
                        (this.DataContext as Presenter).MonitorTaskContent();
                    }
                }
                else if (str1.Contains((this.DataContext as Presenter).Rm.GetString("DTM")) && str3.Contains("SettingParameter#"))
                {
                    // Parameter node: monitoring is cancelled the same way as for the
                    // online-monitoring node, then the port's ConnectMode is set Online or Offline
                    // from MonitorStatus before the station numbers, address and selector are set
                    // as in the monitoring branch.
                    tabControl.Visibility = Visibility.Visible;

                    if ((this.DataContext as Presenter).tokenSource != null)
                    {
                        (this.DataContext as Presenter).tokenSource.Cancel();
                        (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    }

                    //特殊功能 2019-03-28(stop monitoring 若打開特殊功能要restart monitoring)
                    if ((this.DataContext as Presenter).MonitorStatus)
                        (this.DataContext as Presenter).myPort.ConnectMode = ConnectMode.Online; 
                    else
                        (this.DataContext as Presenter).myPort.ConnectMode = ConnectMode.Offline;

                    (this.DataContext as Presenter).SelectedStation = int.Parse(tn.ContentId.Substring(start + 1, start2 - start - 1));
                    (this.DataContext as Presenter).SelectedStation2 = int.Parse(tn.ContentId.Substring(start2 + 1, tn.ContentId.Length - start2 - 1));
                    (this.DataContext as Presenter).myPort.ModbusAddress = String.Format("{0:X2}", (this.DataContext as Presenter).SelectedStation);
                    (this.DataContext as Presenter).myPort.Enum["DTM_Selector"].ValueInt16 = (short)(this.DataContext as Presenter).SelectedStation2;
                    //2019.03.19 增加需求(內部使用)
                    int SpecialFunction_Index = (this.DataContext as Presenter).SpecialCount.FindIndex(x => x.Name == Convert.ToString((this.DataContext as Presenter).SelectedStation));

                    // The same SpecialCount lookup as the monitoring branch disables the program
                    // tab (TabItem4) and TabItemSW for listed stations; the index is reused
                    // further down to keep a listed station off tab 4.
                    if (SpecialFunction_Index != -1)
                    {
                        TabItem4.IsEnabled = false;
                        TabItemSW.IsEnabled = false;
                    }
                    else
                    {
                        TabItem4.IsEnabled = true;
                        TabItemSW.IsEnabled = true;
                    }

                    //2022.11.04 通道數
                    int Index = (this.DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == (this.DataContext as Presenter).SelectedStation);

                    // Channel flags come from the unit itself when the sub-station is 0, otherwise
                    // from its DTM_N child. The mapping is: ChannelNumber 0 gives
                    // ChannelVisibility false and ChannelVisibility2 true, 1 gives true and true,
                    // and any other value gives false and false.
                    if ((this.DataContext as Presenter).SelectedStation2 == 0)
                    {
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).ChannelNumber == 0)
                        {
                            (this.DataContext as Presenter).ChannelVisibility = false;
                            (this.DataContext as Presenter).ChannelVisibility2 = true;
                        }
                        else if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).ChannelNumber == 1)
                        {
                            (this.DataContext as Presenter).ChannelVisibility = true;
                            (this.DataContext as Presenter).ChannelVisibility2 = true;
                        }
                        else
                        {
                            (this.DataContext as Presenter).ChannelVisibility = false;
                            (this.DataContext as Presenter).ChannelVisibility2 = false;
                        }
                    }
                    else
                    {
                        // The child is found by CanBusID and must also be a DTM_N, because m_list
                        // holds other kinds such as DTM_IO whose CanBusID could equal the
                        // sub-station; a match must exist for the cast on the next line.
                        int Index2 = ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list.FindIndex(x => x.CanBusID == (this.DataContext as Presenter).SelectedStation2 && x is DTM_N);
                        if (((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[Index2]).ChannelNumber == 0)
                        {
                            (this.DataContext as Presenter).ChannelVisibility = false;
                            (this.DataContext as Presenter).ChannelVisibility2 = true;
                        }
                        else if (((DTM_N)((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[Index2]).ChannelNumber == 1)
                        {
                            (this.DataContext as Presenter).ChannelVisibility = true;
                            (this.DataContext as Presenter).ChannelVisibility2 = true;
                        }
                        else
                        {
                            (this.DataContext as Presenter).ChannelVisibility = false;
                            (this.DataContext as Presenter).ChannelVisibility2 = false;
                        }
                    }

                    // In the offline message CurrentStatus6 is followed directly by the station
                    // number with no space, unlike the monitored message.
                    if ((this.DataContext as Presenter).MonitorStatus)
                        (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus5") + " " + (this.DataContext as Presenter).SelectedStation + "-" + (this.DataContext as Presenter).SelectedStation2;
                    else
                        (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus6") + (this.DataContext as Presenter).SelectedStation + "-" + (this.DataContext as Presenter).SelectedStation2;

                    // Only the tab already selected in tabControl is refreshed; for tab 0 all
                    // header colours are also reset so only its own header is green.
                    if (tabControl.SelectedIndex == 0)
                    {
                        TabItem0.Background = Brushes.LightGreen;
                        TabItem1.Background = Brushes.Transparent;
                        TabItem2.Background = Brushes.Transparent;
                        TabItem3.Background = Brushes.Transparent;
                        TabItem4.Background = Brushes.Transparent;
                        TabItem5.Background = Brushes.Transparent;
                        TabItem6.Background = Brushes.Transparent;
                        TabItem7.Background = Brushes.Transparent;
                        (this.DataContext as Presenter).UpdateInputPageControllerContent();
                    }
                    else if (tabControl.SelectedIndex == 1)
                        (this.DataContext as Presenter).UpdateOutputPageControllerContent();
                    else if (tabControl.SelectedIndex == 2)
                        (this.DataContext as Presenter).UpdateControlPageControllerContent();
                    else if (tabControl.SelectedIndex == 3)
                        (this.DataContext as Presenter).UpdateAlarmPageControllerContent();
                    else if (tabControl.SelectedIndex == 4)
                    {
                        // A station listed in SpecialCount may not stay on the program tab: the
                        // view falls back to tab 0 with its colours and content, matching the
                        // disabled TabItem4.
                        if (SpecialFunction_Index == -1)
                            (this.DataContext as Presenter).UpdateProgramPageControllerContent();
                        else
                        {
                            tabControl.SelectedIndex = 0;
                            TabItem0.Background = Brushes.LightGreen;
                            TabItem1.Background = Brushes.Transparent;
                            TabItem2.Background = Brushes.Transparent;
                            TabItem3.Background = Brushes.Transparent;
                            TabItem4.Background = Brushes.Transparent;
                            TabItem5.Background = Brushes.Transparent;
                            TabItem6.Background = Brushes.Transparent;
                            TabItem7.Background = Brushes.Transparent;
                            (this.DataContext as Presenter).UpdateInputPageControllerContent();
                        }
                    }
                    else if (tabControl.SelectedIndex == 5)
                    {
                        // The PID tab refreshes whichever of its four sub-pages
                        // ParameterPrototypePIDGroup last recorded in its static
                        // PIDtabControlSelectedPage; any value other than 0, 1 or 2 loads group 3.
                        if (ParameterPrototypePIDGroup.PIDtabControlSelectedPage == 0)
                            (this.DataContext as Presenter).UpdatePIDGroup0PageControllerContent();
                        else if (ParameterPrototypePIDGroup.PIDtabControlSelectedPage == 1)
                            (this.DataContext as Presenter).UpdatePIDGroup1PageControllerContent();
                        else if (ParameterPrototypePIDGroup.PIDtabControlSelectedPage == 2)
                            (this.DataContext as Presenter).UpdatePIDGroup2PageControllerContent();
                        else
                            (this.DataContext as Presenter).UpdatePIDGroup3PageControllerContent();
                    }
                    else if (tabControl.SelectedIndex == 6)
                    {
                        (this.DataContext as Presenter).UpdatePositionPageControllerContent();
                    }
                    else if (tabControl.SelectedIndex == 7)
                    {
                        //2019.06.21新增，開放出去再
                        (this.DataContext as Presenter).GetCTPosition();
                        (this.DataContext as Presenter).UpdateCTModePageControllerContent();
                    }
                }
                else if (str3 == "PROJECT_ROOT_NODE")
                {
                    (this.DataContext as Presenter).TipMsg = "";
                }
            }

            // A full garbage collection runs after every selection change, whether or not a branch
            // matched.
            GC.Collect();
        }

        /// <summary>
        /// 修正ProjectTree selection(02/05 Modify)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectTree_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click does not move the TreeView selection by itself; walking up from the
            // clicked element to its TreeViewItem and focusing it makes WPF select that item, so
            // SelectedItemChanged runs and the right-clicked node becomes the selection. Handled
            // stops further routing of this right-button press; a click outside any item leaves
            // the event alone.
            var treeviewitem = VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject) as TreeViewItem;
            if (treeviewitem != null)
            {
                treeviewitem.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks VisualTreeHelper parents from source until an element whose runtime type is
        /// exactly T, so a subclass of T does not match. Returns null when source is null or no
        /// ancestor matches, such as a click on empty TreeView space; the caller casts the result
        /// itself.
        /// </summary>
        public static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        //頁面切換
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //2019.10.21 Modify
            int SpecialFunction_Index = (this.DataContext as Presenter).SpecialCount.FindIndex(x => x.Name == Convert.ToString((this.DataContext as Presenter).SelectedStation));
            // The SpecialCount check is re-evaluated on every tab click using the current
            // SelectedStation, so TabItem4 and TabItemSW follow the selected station.
            if (SpecialFunction_Index != -1)
            {
                TabItem4.IsEnabled = false;
                TabItemSW.IsEnabled = false;
            }
            else
            {
                TabItem4.IsEnabled = true;
                TabItemSW.IsEnabled = true;
            }

            // Each button's Tag holds its tab index as text; Int32.Parse throws for a non-numeric
            // Tag, and a number outside 0 to 7 matches no case, so nothing but the enable state
            // above changes.
            switch (Int32.Parse(((Button)sender).Tag.ToString()))
            {
                // Each case follows the same order: make its own header green and the other seven
                // transparent, refresh that page's controls from the Presenter, then select the
                // tab and record the index in MainPage.
                case 0:
                    TabItem0.Background = Brushes.LightGreen;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.Transparent;
                    (this.DataContext as Presenter).UpdateInputPageControllerContent();
                    tabControl.SelectedIndex = 0;
                    MainPage = 0;
                    break;
                case 1:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.LightGreen;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.Transparent;
                    (this.DataContext as Presenter).UpdateOutputPageControllerContent();
                    tabControl.SelectedIndex = 1;
                    MainPage = 1;
                    break;
                case 2:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.LightGreen;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.Transparent;
                    (this.DataContext as Presenter).UpdateControlPageControllerContent();
                    tabControl.SelectedIndex = 2;
                    MainPage = 2;
                    break;
                case 3:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.LightGreen;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.Transparent;
                    (this.DataContext as Presenter).UpdateAlarmPageControllerContent();
                    tabControl.SelectedIndex = 3;
                    MainPage = 3;
                    break;
                // Unlike the tree handler, this case does not redirect stations listed in
                // SpecialCount to tab 0; only the IsEnabled setting above applies.
                case 4:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.LightGreen;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.Transparent;
                    (this.DataContext as Presenter).UpdateProgramPageControllerContent();
                    tabControl.SelectedIndex = 4;
                    MainPage = 4;
                    break;
                case 5:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.LightGreen;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.Transparent;
                    // As in the tree handler, the PID sub-page last recorded by
                    // ParameterPrototypePIDGroup decides which of the four group loaders runs
                    // before the tab is selected.
                    if (ParameterPrototypePIDGroup.PIDtabControlSelectedPage == 0)
                        (this.DataContext as Presenter).UpdatePIDGroup0PageControllerContent();
                    else if (ParameterPrototypePIDGroup.PIDtabControlSelectedPage == 1)
                        (this.DataContext as Presenter).UpdatePIDGroup1PageControllerContent();
                    else if (ParameterPrototypePIDGroup.PIDtabControlSelectedPage == 2)
                        (this.DataContext as Presenter).UpdatePIDGroup2PageControllerContent();
                    else
                        (this.DataContext as Presenter).UpdatePIDGroup3PageControllerContent();
                    tabControl.SelectedIndex = 5;
                    MainPage = 5;
                    break;
                case 6:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.LightGreen;
                    TabItem7.Background = Brushes.Transparent;
                    (this.DataContext as Presenter).UpdatePositionPageControllerContent();
                    tabControl.SelectedIndex = 6;
                    MainPage = 6;
                    break;
                // GetCTPosition runs before the CT page content is refreshed, in the same order as
                // in the tree handler.
                case 7:
                    TabItem0.Background = Brushes.Transparent;
                    TabItem1.Background = Brushes.Transparent;
                    TabItem2.Background = Brushes.Transparent;
                    TabItem3.Background = Brushes.Transparent;
                    TabItem4.Background = Brushes.Transparent;
                    TabItem5.Background = Brushes.Transparent;
                    TabItem6.Background = Brushes.Transparent;
                    TabItem7.Background = Brushes.LightGreen;
                    //2019.06.21新增，開放出去再進行調整
                    (this.DataContext as Presenter).GetCTPosition();
                    (this.DataContext as Presenter).UpdateCTModePageControllerContent();
                    tabControl.SelectedIndex = 7;
                    MainPage = 7;
                    break;
            }

            // Another full collection after each tab switch, whatever case ran.
            GC.Collect();
        }

        //開啟檔案
        private void OpenProject(object sender, RoutedEventArgs e)
        {
            // While monitoring, the user must confirm: Yes disconnects from the device before the
            // project is replaced, No leaves everything as it is. Without monitoring the open flow
            // starts directly.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_OpenProject"), (this.DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                if (dlgResult == System.Windows.Forms.DialogResult.No)
                    return;
                else if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    (this.DataContext as Presenter).DisConnectToDevice();
                    _openproject();
                }
            }
            else _openproject();
        }
        private void _openproject()
        {
            // A save prompt appears only for a real project, meaning a set ProjectPath and a name
            // other than DefaultValue. Cancel aborts the open, Yes routes through SaveProject,
            // which asks for its own confirmation, and No continues without saving.
            if ((this.DataContext as Presenter).ProjectPath != null && (this.DataContext as Presenter).ProjectName != "DefaultValue")
            {
                var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SaveProject2"), (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                RoutedEventArgs e = new RoutedEventArgs();
                if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                    return;
                else if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    this.SaveProject(this, e);
                }
            }
            // The dialog offers only .bin files; RestoreDirectory puts the working directory back
            // after the dialog closes.
            System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
            fileDlg.Title = (this.DataContext as Presenter).Rm.GetString("OpenProject");
            fileDlg.InitialDirectory = "";
            fileDlg.Filter = "bin files (*.bin)|*.bin";
            fileDlg.RestoreDirectory = true;

            if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Choosing a file whose name without extension equals the current ProjectName does
                // nothing, even if it sits in another folder. Otherwise the current models and
                // tree nodes are cleared, and ProjectPath and ProjectName are switched to the new
                // file before it is read.
                if ((this.DataContext as Presenter).ProjectName != Path.GetFileNameWithoutExtension(fileDlg.FileName))
                {
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus2");
                    (this.DataContext as Presenter)._device.dt_model.Clear();
                    (this.DataContext as Presenter).MyNodeList.Clear();

                    //讀檔
                    FileStream fs = new FileStream(fileDlg.FileName, FileMode.Open);
                    (this.DataContext as Presenter).ProjectPath = Path.GetFullPath(fileDlg.FileName);
                    (this.DataContext as Presenter).ProjectName = Path.GetFileNameWithoutExtension(fileDlg.FileName);

                    (this.DataContext as Presenter).InitTreeNode();

                    // The loop reads until the whole file is in buffer: each Read fills from
                    // RealLength and count shrinks by what was read. Example: a 10,000-byte file
                    // read as 4,096 then 5,904 bytes leaves RealLength 10,000 and count 0, and the
                    // next Read returns 0 and ends the loop. An empty file skips the loop and
                    // leaves a zero-length buffer.
                    int RealLength = 0;
                    int count = (int)fs.Length;
                    byte[] buffer = new byte[fs.Length];

                    while (fs.Length > 0)
                    {
                        int c_Readed = fs.Read(buffer, RealLength, count);
                        if (c_Readed == 0) break;
                        RealLength += c_Readed;
                        count -= c_Readed;
                    }
                    fs.Close();

                    // An empty file is not deserialized, leaving the cleared project under the new
                    // name and path set before reading.
                    if (buffer.Length != 0)
                    {
                        // After deserialization the tree is rebuilt from the model: one device
                        // node per dt_model entry, from its ModBusID and Description, then one
                        // child node for each of its DTM_N entries by CanBusID, in list order.
                        // Every dt_model entry is cast to DTM, so an entry of another type throws
                        // and lands in the catch below.
                        try
                        {
                            (this.DataContext as Presenter)._device = (Device)DeserializeFromBytes(buffer);

                            for (int Index = 0; Index < (this.DataContext as Presenter)._device.dt_model.Count; Index++)
                            {
                                (this.DataContext as Presenter).ConfigureDeviceNodes(
                                ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).ModBusID,
                                 ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).Description);

                                for (int DtIndex = 0; DtIndex < ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list.Count; DtIndex++)
                                {
                                    if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[DtIndex] is DTM_N)
                                    {
                                        (this.DataContext as Presenter).ConfigureDTMNNodes(((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).ModBusID, ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[DtIndex].CanBusID);
                                    }
                                }
                            }
                            (this.DataContext as Presenter).myPort.Map = (this.DataContext as Presenter)._device.map;

                            // A file whose Device has no dt_Function list is rejected: its models
                            // and nodes are cleared and the tree reset, although _device and
                            // myPort.Map already hold the loaded data at this point.
                            if ((this.DataContext as Presenter)._device.dt_Function != null)
                            {
                                (this.DataContext as Presenter).SpecialCount = (this.DataContext as Presenter)._device.dt_Function;
                            }
                            else
                            {
                                (this.DataContext as Presenter)._device.dt_model.Clear();
                                (this.DataContext as Presenter).MyNodeList.Clear();
                                (this.DataContext as Presenter).InitTreeNode();
                                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectError"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                        catch
                        {
                            // Any exception from deserialization, casting or node building ends
                            // here; models cleared before reading stay cleared, nodes added before
                            // the exception remain, and ProjectPath and ProjectName keep the new
                            // file's values.
                            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectError"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
        }

        //開啟新檔案
        private void NewProject(object sender, RoutedEventArgs e)
        {
            // Same monitoring gate as OpenProject: Yes disconnects first, No returns.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_NewProject"), (this.DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                if (dlgResult == System.Windows.Forms.DialogResult.No)
                    return;
                else if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    (this.DataContext as Presenter).DisConnectToDevice();
                    _newproject();
                }
            }
            else _newproject();
        }
        private void _newproject()
        {
            // Same save prompt as _openproject: only for a real project, with Cancel aborting and
            // Yes routing through SaveProject.
            if ((this.DataContext as Presenter).ProjectPath != null && (this.DataContext as Presenter).ProjectName != "DefaultValue")
            {
                var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SaveProject2"), (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                RoutedEventArgs e = new RoutedEventArgs();
                if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                    return;
                else if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    this.SaveProject(this, e);
                }
            }
            System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
            fileDlg.Title = (this.DataContext as Presenter).Rm.GetString("NewProject");
            fileDlg.InitialDirectory = "";
            fileDlg.Filter = "bin files (*.bin)|*.bin";
            fileDlg.RestoreDirectory = true;
            if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The file name with extension is taken after the last backslash, so
                // C:\a\DefaultValue.bin yields "DefaultValue.bin"; that exact, case-sensitive name
                // is refused in any folder.
                int fileNameCount = fileDlg.FileName.LastIndexOf("\\");
                if (fileDlg.FileName.Remove(0, fileNameCount + 1) != "DefaultValue.bin")
                {
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus2");
                    (this.DataContext as Presenter)._device.dt_model.Clear();
                    (this.DataContext as Presenter).MyNodeList.Clear();

                    // Creating and closing the stream leaves an empty file at the chosen path,
                    // truncating any existing one, before ProjectPath points to it; project
                    // content is written only by a later save.
                    FileStream fs = new FileStream(fileDlg.FileName, FileMode.Create);//新增.bin檔案
                    fs.Close();
                    (this.DataContext as Presenter).ProjectPath = Path.GetFullPath(fileDlg.FileName);
                    (this.DataContext as Presenter).ProjectName = Path.GetFileNameWithoutExtension(fileDlg.FileName);

                    (this.DataContext as Presenter).InitTreeNode();

                    // DefaultValue.bin is read from Environment.CurrentDirectory, the process
                    // working directory. If it is absent or unreadable, the exception is caught
                    // and Msg_ConfirmDefault is shown, leaving the new project with cleared models
                    // and the previous map.
                    try
                    {
                        using FileStream fs1 = new FileStream(Environment.CurrentDirectory + "\\DefaultValue.bin", FileMode.Open);

                        // This placeholder is replaced by the deserialized file; only its map is
                        // used.
                        Device ds1 = new Device();
                        int RealLength = 0;
                        int count = (int)fs1.Length;
                        byte[] buffer = new byte[fs1.Length];

                        while (fs1.Length > 0)
                        {
                            int c_Readed = fs1.Read(buffer, RealLength, count);
                            if (c_Readed == 0) break;
                            RealLength += c_Readed;
                            count -= c_Readed;
                        }
                        if (buffer.Length != 0)
                        {
                            ds1 = (Device)DeserializeFromBytes(buffer);

                            // The first 4096 elements of the loaded map are copied into 3952
                            // consecutive blocks of the project map: block i starts at i * 4096,
                            // so block 1 covers 4096 to 8191 and the last, block 3951, starts at
                            // 16,183,296. The project map must hold at least 16,187,392 elements
                            // and the loaded map at least 4096, or Array.Copy throws and the catch
                            // reports it.
                            for (int i = 0; i < 3952; i++)
                            {
                                Array.Copy(ds1.map, 0, (this.DataContext as Presenter)._device.map, i * 4096, 4096);
                            }
                            (this.DataContext as Presenter).myPort.Map = (this.DataContext as Presenter)._device.map;
                        }
                        fs1.Close();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ConfirmDefault"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    // Refusal for the reserved DefaultValue.bin name; nothing is cleared in this
                    // case.
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_OverWritten"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        //另存新檔
        private void SaveAs(object sender, RoutedEventArgs e)
        {
            // The dialog object is prepared first, but it is shown only after the user confirms
            // the save prompt; No returns without any dialog.
            System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
            fileDlg.Title = (this.DataContext as Presenter).Rm.GetString("SaveAsProject");
            fileDlg.InitialDirectory = "";
            fileDlg.Filter = "bin files (*.bin)|*.bin";
            fileDlg.RestoreDirectory = true;

            var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SaveProject4"), (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
            if (dlgResult == System.Windows.Forms.DialogResult.Yes)
            {
                if (fileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Two names are refused: the current project's own name, compared without
                    // extension, and DefaultValue.bin. Save As writes a copy and leaves
                    // ProjectPath and ProjectName on the current file.
                    int fileNameCount = fileDlg.FileName.LastIndexOf("\\");
                    string str = fileDlg.FileName.Remove(0, fileNameCount + 1);
                    //儲存檔案之名稱不能一樣
                    if ((this.DataContext as Presenter).ProjectName != Path.GetFileNameWithoutExtension(fileDlg.FileName))
                    {
                        if (str != "DefaultValue.bin")
                        {
                            // FileMode.Create truncates an existing file. SpecialCount and the
                            // port map are copied into _device first so the file holds the current
                            // special-function list and map; BinaryWriter.Write(byte[]) writes the
                            // serialized bytes with no length prefix, so the file is exactly the
                            // payload _openproject reads back whole.
                            FileStream fs = new FileStream(fileDlg.FileName, FileMode.Create);
                            BinaryWriter w = new BinaryWriter(fs);
                            (this.DataContext as Presenter)._device.dt_Function = (this.DataContext as Presenter).SpecialCount;
                            (this.DataContext as Presenter)._device.map = (this.DataContext as Presenter).myPort.Map;
                            w.Write(SerializeToBytes<Device>((this.DataContext as Presenter)._device));
                            w.Close();
                            fs.Close();

                            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SaveProject1"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_OverWritten"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_FileFailed2"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }
            }
            else
            {
                return;
            }

        }

        //儲存檔案
        private void SaveProject(object sender, RoutedEventArgs e)
        {
            // Shared by the Save menu and by the open, new and closing flows, which pass this as
            // sender; every call asks for confirmation first. Saving needs a real project path;
            // with none, or with the DefaultValue name, only the Msg_OverWritten warning appears.
            var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SaveProject4"), (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk);
            if (dlgResult == System.Windows.Forms.DialogResult.Yes)
            {
                if ((this.DataContext as Presenter).ProjectPath != null && (this.DataContext as Presenter).ProjectName != "DefaultValue")
                {
                    (this.DataContext as Presenter)._device.dt_Function = (this.DataContext as Presenter).SpecialCount;
                    (this.DataContext as Presenter)._device.map = (this.DataContext as Presenter).myPort.Map;

                    // FileMode.Open requires the file at ProjectPath to exist, otherwise the
                    // constructor throws; writing starts at the beginning of the file.
                    FileStream fs = new FileStream((this.DataContext as Presenter).ProjectPath, FileMode.Open);
                    BinaryWriter w = new BinaryWriter(fs);
                    w.Write(SerializeToBytes<Device>((this.DataContext as Presenter)._device));
                    w.Close();
                    fs.Close();
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SuccessfulStorage"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_OverWritten"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                return;
            }
        }
        
        //檔案序列化
        public static byte[] SerializeToBytes<T>(T item)
        {
            // BinaryFormatter writes the object graph reachable from item into a memory stream,
            // and ToArray returns everything written. Every object in that graph must be
            // serializable, otherwise Serialize throws.
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, item);
                stream.Seek(0, SeekOrigin.Begin);
                return stream.ToArray();
            }
        }

        //檔案反序列化
        public static object DeserializeFromBytes(byte[] bytes)
        {
            // The inverse of SerializeToBytes, with type resolution routed through ProjectBinder;
            // callers cast the result to Device, so a file holding another root type fails at that
            // cast.
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ProjectBinder();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return formatter.Deserialize(stream);
            }

        }
        
        //關閉視窗偵測
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing prompts only when a real project is loaded; with no path or the DefaultValue
            // name the window closes without asking. Before asking, the curve window is closed and
            // any monitored connection dropped, so choosing Cancel keeps the main window open but
            // both stay closed.
            if ((this.DataContext as Presenter).ProjectPath != null && (this.DataContext as Presenter).ProjectName != "DefaultValue")
            {
                MonitorCurveWindow.Close();
                if ((this.DataContext as Presenter).MonitorStatus)
                {
                    (this.DataContext as Presenter).DisConnectToDevice();
                }

                var dlgResult = System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SaveProject3"), (this.DataContext as Presenter).Rm.GetString("Message"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
                // Yes runs SaveProject, which asks for confirmation again; No closes without
                // saving; Cancel sets e.Cancel to keep the window.
                if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    RoutedEventArgs args = new RoutedEventArgs();
                    SaveProject(this, args);
                }
                else if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                }

                // A forced collection and a wait for pending finalizers run on every closing
                // attempt with a real project, including a cancelled one.
                GC.Collect();                           // 強制釋放不需要的記憶體      
                GC.WaitForPendingFinalizers();          // 等待要釋放的記憶體空間。
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Close goes through Window_Closing, so Exit gets the same save prompt and can be
            // cancelled there.
            Close();
        }

        private void ParametersArrangement(object sender, RoutedEventArgs e)
        {
            // Parameter arrangement needs at least one DTM in the project; both failing checks
            // show the same Msg_ProjectEmpty1 error.
            if ((this.DataContext as Presenter)._device.dt_model.Count != 0)
            {
                if ((this.DataContext as Presenter)._device.dt_model.FindIndex(x => x is DTM) != -1)
                {
                    // When monitoring, the view is first taken off the monitored node: focusing
                    // the first tree item selects it and fires the tree handler, the protocol
                    // panel is shown, and the monitoring token is cancelled before the modal
                    // dialog opens. The curve, special-function and multi-loop handlers repeat
                    // this preparation.
                    if ((this.DataContext as Presenter).MonitorStatus)
                    {
                        (ProjectTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem).Focus();
                        (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus3");
                        tabControl.Visibility = Visibility.Hidden;
                        AddDeviceWrapper.Visibility = Visibility.Hidden;
                        ModelSettingWrapper.Visibility = Visibility.Hidden;
                        MonitorWrapper.Visibility = Visibility.Hidden;
                        ProtocolSettingWrapper.Visibility = Visibility.Visible;
                        (this.DataContext as Presenter).tokenSource.Cancel();
                        (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                        ParameterArrangementWindow.ShowDialog();
                    }
                    else
                    {
                        ParameterArrangementWindow.ShowDialog();
                    }
                        
                }
                else
                {
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectEmpty1"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectEmpty1"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void ResetToDefaultValue(object sender, RoutedEventArgs e)
        {
            // Reset to default needs an active monitored connection; otherwise a WinForms error
            // box shows Msg_MonitoringConnection.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                ResetWindow.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// The curve window is shown modeless with Show, unlike the other tools, so the main window
        /// stays usable while it is open; the panel reset and token cancellation mirror
        /// ParametersArrangement.
        /// </summary>
        private void MonitorCurve_Click(object sender, RoutedEventArgs e)
        {
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                (ProjectTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem).Focus();
                (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus3");
                tabControl.Visibility = Visibility.Hidden;
                AddDeviceWrapper.Visibility = Visibility.Hidden;
                ModelSettingWrapper.Visibility = Visibility.Hidden;
                MonitorWrapper.Visibility = Visibility.Hidden;
                ProtocolSettingWrapper.Visibility = Visibility.Visible;
                (this.DataContext as Presenter).tokenSource.Cancel();
                (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                MonitorCurveWindow.Show();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void ParameterCopy_Click(object sender, RoutedEventArgs e)
        {
            // Parameter copy is the opposite case: it is refused while monitoring and needs at
            // least one DTM in the project.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringMode"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                if ((this.DataContext as Presenter)._device.dt_model.FindIndex(x => x is DTM) != -1)
                {
                    ParameterCopyWindow.ShowDialog();
                }
                else
                {
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectEmpty2"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
        
        private void UpLoadCommand(object sender, RoutedEventArgs e)
        {    
            // Upload needs monitoring off. ScanConfiguration is called first; unless myPort then
            // reports ModbusStatus.Fail, the modal progress window runs, and the upload window
            // opens only if OnlineConfig_List has entries afterwards.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringMode"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                (this.DataContext as Presenter).ScanConfiguration();

                if ((this.DataContext as Presenter).myPort.ModbusStatus != ModbusStatus.Fail)
                {
                    ScanProgress.ShowDialog();
                    if ((this.DataContext as Presenter).OnlineConfig_List.Count != 0)
                    {
                        UpLoadWindow.ShowDialog();
                    }
                }
            }
        }
        
        private void DownLoadCommand(object sender, RoutedEventArgs e)
        {
            // Download requires a DTM in the project and monitoring off, then scans like
            // UpLoadCommand. When SpecialCHK is set, only a SelectedStation listed in SpecialCount
            // may proceed. In both paths DownLoadWindow opens only if the scan found units and
            // Compare confirms they match the project; the && skips Compare, and its message, for
            // an empty scan result.
            if ((this.DataContext as Presenter)._device.dt_model.FindIndex(x => x is DTM) != -1)
            {
                if ((this.DataContext as Presenter).MonitorStatus)
                {
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringMode"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    (this.DataContext as Presenter).ScanConfiguration();
                    if ((this.DataContext as Presenter).myPort.ModbusStatus != ModbusStatus.Fail)
                    {
                        ScanProgress.ShowDialog();

                        // SpecialFunction_Index refers to SelectedStation, the station last chosen
                        // in the tree, not to the scanned units.
                        int SpecialFunction_Index = (this.DataContext as Presenter).SpecialCount.FindIndex(x => x.Name == Convert.ToString((this.DataContext as Presenter).SelectedStation));
                        if ((this.DataContext as Presenter).SpecialCHK == true)
                        {
                            if (SpecialFunction_Index != -1)
                            {
                                if ((this.DataContext as Presenter).OnlineConfig_List.Count != 0 && Compare() == true)
                                {
                                    DownLoadWindow.ShowDialog();
                                }
                            }
                            else
                            {
                                // The message text is a fixed literal rather than a resource
                                // string, so it does not follow the language setting.
                                MessageBox.Show("專案的特殊功能韌體與在線DTM韌體不符，即將開放可程式編輯頁面");
                                return;
                            }
                        }
                        else
                        {
                            if ((this.DataContext as Presenter).OnlineConfig_List.Count != 0 && Compare() == true)
                            {
                                DownLoadWindow.ShowDialog();
                            }   
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectEmpty2"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        /// <summary>
        /// Builds one key per project unit and checks it against OnlineConfig_List. A DTM
        /// contributes "ModBusID-0" and each of its DTM_N entries "ModBusID-CanBusID": a DTM at 1
        /// with DTM_N children 2 and 5 gives "1-0", "1-2" and "1-5". Returns true only if the
        /// counts are equal and every project key occurs in the online list, in any order; the
        /// first mismatch shows Msg_NotMatch once and returns false.
        /// </summary>
        public bool Compare()
        {
            List<string> List = new List<string>();

            for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
            {
                if ((this.DataContext as Presenter)._device.dt_model[i] is DTM)
                {
                    // ModBusID is concatenated in decimal, so the online entries must use the same
                    // form, such as "12-0", to match.
                    List.Add((this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-0");
                    for (int j = 0; j < ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list.Count; j++)
                    {
                        if (((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j] is DTM_N)
                        {
                            List.Add((this.DataContext as Presenter)._device.dt_model[i].ModBusID + "-" + ((DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j].CanBusID);
                        }
                    }
                }
            }

            bool Result = false;

            // Only project keys are looked up in the online list, not the reverse. With both lists
            // empty the loop never runs and false is returned without a message.
            if (List.Count == (this.DataContext as Presenter).OnlineConfig_List.Count)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    // Result is reset for each key, so after the loop it is true only if the last
                    // key was found and no earlier key failed, since a failure breaks out with
                    // false.
                    Result = false;
                    for (int j = 0; j < (this.DataContext as Presenter).OnlineConfig_List.Count; j++)
                    {
                        if (List[i] == (this.DataContext as Presenter).OnlineConfig_List[j])
                        {
                            Result = true;
                            break;
                        }
                    }
                    if (!Result)
                    {
                        MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_NotMatch"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                        break;
                    }
                }
            }

            else
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_NotMatch"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            return Result;
        }

        private void FirmwareUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The updater executable is taken from Environment.CurrentDirectory, the working
            // directory, not necessarily the folder of the running executable.
            System.Diagnostics.Process Win = new System.Diagnostics.Process();
            Win.StartInfo.FileName = System.Environment.CurrentDirectory + "//DTM_UPDATE.exe";
            Win.Start();
        }

        private void ScanModbusProtocol(object sender, RoutedEventArgs e)
        {
            // Protocol scanning is refused while monitoring.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringMode"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                ScanModbusProtocolWindow.ShowDialog();
            }
        }

        private void Calibration_Click(object sender, RoutedEventArgs e)
        {
            // Calibration, like the firmware-version and error-code windows below, needs
            // monitoring on; otherwise a WinForms error box is shown.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                CalibrationWindow.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        //2019.09.06 ADD
        private void Detect_Version(object sender, RoutedEventArgs e)
        {
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                ShowFirmwareVersionWindow.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        //2019.11.04 Add
        private void Detect_ErrorCode(object sender, RoutedEventArgs e)
        {
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                ShowErrorCodeWindow.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        //2019.03.19 增加需求(內部使用)
        private void ParameterSpecialFunction(object sender, RoutedEventArgs e)
        {
            // Only while monitoring: each DTM is asked for a value by a single command addressed
            // with its ModBusID as two hex digits (ModBusID 17 gives "11"), and the replies decide
            // which special-function window applies. The flags accumulate over all DTMs, and
            // measurement wins if both are found.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                //2019.10.21進行修改，掃描每一台所有DTM的特殊功能
                bool MA08_measurement = false;
                bool MA08_calibration = false;

                for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
                {
                    if ((this.DataContext as Presenter)._device.dt_model[i] is DTM)
                    {
                        string Command = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[i].ModBusID) + "030F880001");
                        // The digit read depends on reply length and LRC_mode: a 10-character
                        // reply is read at index 9 only in mode 2; a reply longer than 11
                        // characters is read at index 10 in mode 0 and index 9 in mode 1. Other
                        // lengths or modes set neither flag. '1' marks measurement, '2'
                        // calibration.
                        if (Command.Length == 10)
                        {
                            if ((this.DataContext as Presenter).LRC_mode == 2 && Command.Substring(9, 1) == "1")
                                MA08_measurement = true;
                            else if ((this.DataContext as Presenter).LRC_mode == 2 && Command.Substring(9, 1) == "2")
                                MA08_calibration = true;
                        }
                        else if (Command.Length > 11)
                        {
                            if (((this.DataContext as Presenter).LRC_mode == 0 && Command.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && Command.Substring(9, 1) == "1"))
                                MA08_measurement = true;
                            else if (((this.DataContext as Presenter).LRC_mode == 0 && Command.Substring(10, 1) == "2") || ((this.DataContext as Presenter).LRC_mode == 1 && Command.Substring(9, 1) == "2"))
                                MA08_calibration = true;
                        }
                    }
                }

                // The measurement window opens after the same panel reset and token cancellation
                // as the other modal tools; units reporting only calibration get
                // ParameterSpecialFunction2Window instead, and with neither flag an informational
                // message is shown.
                if (MA08_measurement)
                {
                    (ProjectTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem).Focus();
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus3");
                    tabControl.Visibility = Visibility.Hidden;
                    AddDeviceWrapper.Visibility = Visibility.Hidden;
                    ModelSettingWrapper.Visibility = Visibility.Hidden;
                    MonitorWrapper.Visibility = Visibility.Hidden;
                    ProtocolSettingWrapper.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).tokenSource.Cancel();
                    (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    ParameterSpecialFunctionWindow.ShowDialog();
                }
                else if (MA08_calibration)
                {
                    (ProjectTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem).Focus();
                    (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus3");
                    tabControl.Visibility = Visibility.Hidden;
                    AddDeviceWrapper.Visibility = Visibility.Hidden;
                    ModelSettingWrapper.Visibility = Visibility.Hidden;
                    MonitorWrapper.Visibility = Visibility.Hidden;
                    ProtocolSettingWrapper.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).tokenSource.Cancel();
                    (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                    ParameterSpecialFunction2Window.ShowDialog();
                }
                else
                {
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SpecialFunction"), (this.DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void ParameterSpecialFunction2(object sender, RoutedEventArgs e)
        {   
            // This entry opens the calibration-type window directly, without probing the units
            // first; it still needs monitoring on.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                ParameterSpecialFunction2Window.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void MultiLoopSet(object sender, RoutedEventArgs e)
        {
            // Multi-loop settings: same monitoring requirement and view reset as
            // ParametersArrangement.
            if ((this.DataContext as Presenter).MonitorStatus)
            {
                (ProjectTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem).Focus();
                (this.DataContext as Presenter).TipMsg = (this.DataContext as Presenter).Rm.GetString("CurrentStatus3");
                tabControl.Visibility = Visibility.Hidden;
                AddDeviceWrapper.Visibility = Visibility.Hidden;
                ModelSettingWrapper.Visibility = Visibility.Hidden;
                MonitorWrapper.Visibility = Visibility.Hidden;
                ProtocolSettingWrapper.Visibility = Visibility.Visible;
                (this.DataContext as Presenter).tokenSource.Cancel();
                (this.DataContext as Presenter).token = (this.DataContext as Presenter).tokenSource.Token;
                MultiLoopSetWindow.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_MonitoringConnection"), (this.DataContext as Presenter).Rm.GetString("Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        //2019.07.31 Modify
        private void Version_Click(object sender, RoutedEventArgs e)
        {
            // The version text is fixed in code between two localized strings.
            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_SoftwareVersion1") + " 0.50 Beta\n\n" + (this.DataContext as Presenter).Rm.GetString("Msg_SoftwareVersion2"), (this.DataContext as Presenter).Rm.GetString("AboutDTM"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>Shows or hides the shared message box the scan reports through.</summary>
        public void showCustomMsgBox() { CustomMessageBoxWindow.Show(); }
        /// <summary>
        /// Hide keeps the shared instance so the next showCustomMsgBox can show it again.
        /// </summary>
        public void closeCustomMsgBox() { CustomMessageBoxWindow.Hide(); }

        //Add 2019.11.11
        public static DispatcherTimer readErrorStatus_timer = new DispatcherTimer();
        /// <summary>
        /// Each tick polls the units for an error flag and sets the error icon and ErrMsg from the
        /// result. Every register read waits on CheckReadFlag first, and the first unit or DTM_N
        /// child reporting '1' ends the scan with Result true. A disconnect or exception also ends
        /// the scan.
        /// </summary>
        private void OnTimerTick(Object sender, EventArgs e)
        {
            bool Result = false;
            string ReadData = "";
            // _ConnectMode, the Presenter's own value rather than myPort.ConnectMode, picks the
            // branch; value 1 adds a probe read per unit before the flag checks.
            if ((this.DataContext as Presenter)._ConnectMode == 1)
            {
                for (int Index = 0; Index < (this.DataContext as Presenter)._device.dt_model.Count; Index++)
                {
                    // The unit address is ModBusID as two hex digits, so ModBusID 5 gives "05".
                    // The probe reply must be longer than 9 characters with '0' at index 9; any
                    // other reply disconnects, and the loop then goes on to the next unit.
                    ReadData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID) + "030FDF0001"); //2022.10.28 Modify
                    if (ReadData.Length > 9 && ReadData.Substring(9, 1) == "0")
                    {
                        CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID));
                        // Reads go ahead only while the port's ConnectMode has a numeric value
                        // other than 1; with value 1 the tick logs to the console, disconnects and
                        // stops scanning.
                        if (Convert.ToInt16((this.DataContext as Presenter).myPort.ConnectMode) != 1)
                        {                            
                            try
                            {
                                ReadData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID) + "0302640001");
                                //2019.08.09 Modify
                                if (ReadData.Length == 10)
                                {
                                    // Reply parsing matches ParameterSpecialFunction: index 9 of a
                                    // 10-character reply in LRC mode 2, or index 10 (mode 0) or
                                    // index 9 (mode 1) of a reply longer than 11; '1' means the
                                    // unit reports an error.
                                    if ((this.DataContext as Presenter).LRC_mode == 2 && ReadData.Substring(9, 1) == "1")
                                    {
                                        Result = true;
                                        // This break is outside the child loop, so it leaves the
                                        // unit loop directly.
                                        break;
                                    }
                                }
                                else if (ReadData.Length > 11)
                                {
                                    if (((this.DataContext as Presenter).LRC_mode == 0 && ReadData.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadData.Substring(9, 1) == "1"))
                                    {
                                        Result = true;
                                        break;
                                    }
                                }
                                
                                // Each DTM_N child is read with its CanBusID as hex inside the
                                // command: ModBusID 1 and CanBusID 2 give "01" + "03" + "2" +
                                // "2640001". A CanBusID of 16 or more formats as two hex digits
                                // and lengthens the command by one character.
                                for (int DTM_Index = 0; DTM_Index < ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list.Count; DTM_Index++)
                                {
                                    //2020.09.29
                                    if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[DTM_Index] is DTM_N)
                                    {
                                        CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID));
                                        ReadData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID) + "03" + string.Format("{0:X1}", ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[DTM_Index].CanBusID) + "2640001");
                                        //2019.08.14 Modify
                                        if (ReadData.Length == 10)
                                        {
                                            if ((this.DataContext as Presenter).LRC_mode == 2 && ReadData.Substring(9, 1) == "1")
                                            {
                                                Result = true;
                                                // A break here only ends the child loop; the Result
                                                // check after that loop then leaves the unit loop as
                                                // well.
                                                break;
                                            }
                                        }
                                        else if (ReadData.Length > 11)
                                        {
                                            if (((this.DataContext as Presenter).LRC_mode == 0 && ReadData.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadData.Substring(9, 1) == "1"))
                                            {
                                                Result = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                //改善若掛有CT會掃到DTM-N造成的runtime error

                                if (Result == true)
                                    break;
                            }
                            catch
                            {
                                (this.DataContext as Presenter).DisConnectToDevice();
                                // Any exception while talking to a unit, including a failed cast
                                // of a non-DTM entry, disconnects and stops the scan for this
                                // tick.
                                break;
                            }
                        }
                        else
                        {
                            Console.WriteLine("OnTimerTick處斷線");
                            (this.DataContext as Presenter).DisConnectToDevice();
                            break;
                        }
                    }
                    else
                    {
                        (this.DataContext as Presenter).DisConnectToDevice();
                    }
                }

                // The icon and ErrMsg reflect this tick alone: a tick without an error report
                // clears them, including one ended by a disconnect, and ErrMsg is set to a single
                // space rather than an empty string.
                if (Result == true)
                {
                    ErrorImage.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).ErrMsg = (this.DataContext as Presenter).Rm.GetString("DtmError");
                }
                else
                {
                    ErrorImage.Visibility = Visibility.Collapsed;
                    (this.DataContext as Presenter).ErrMsg = " ";
                }
            }
            else
            {
                // The other connect mode skips the probe and starts each unit with CheckReadFlag;
                // the reads, parsing and exits then mirror the branch above.
                for (int Index = 0; Index < (this.DataContext as Presenter)._device.dt_model.Count; Index++)
                {
                    CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID));

                    if (Convert.ToInt16((this.DataContext as Presenter).myPort.ConnectMode) != 1)
                    {
                        try
                        {
                            ReadData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID) + "0302640001");
                            //2019.08.09 Modify
                            if (ReadData.Length == 10)
                            {
                                if ((this.DataContext as Presenter).LRC_mode == 2 && ReadData.Substring(9, 1) == "1")
                                {
                                    Result = true;
                                    break;
                                }
                            }
                            else if (ReadData.Length > 11)
                            {
                                if (((this.DataContext as Presenter).LRC_mode == 0 && ReadData.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadData.Substring(9, 1) == "1"))
                                {
                                    Result = true;
                                    break;
                                }
                            }

                            for (int DTM_Index = 0; DTM_Index < ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list.Count; DTM_Index++)
                            {
                                //2020.09.29
                                if (((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[DTM_Index] is DTM_N)
                                {
                                    CheckReadFlag(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID));
                                    ReadData = (this.DataContext as Presenter).myPort.SingleCommand(string.Format("{0:X2}", (this.DataContext as Presenter)._device.dt_model[Index].ModBusID) + "03" + string.Format("{0:X1}", ((DTM)(this.DataContext as Presenter)._device.dt_model[Index]).m_list[DTM_Index].CanBusID) + "2640001");
                                    //2019.08.14 Modify
                                    if (ReadData.Length == 10)
                                    {
                                        if ((this.DataContext as Presenter).LRC_mode == 2 && ReadData.Substring(9, 1) == "1")
                                        {
                                            Result = true;
                                            break;
                                        }
                                    }
                                    else if (ReadData.Length > 11)
                                    {
                                        if (((this.DataContext as Presenter).LRC_mode == 0 && ReadData.Substring(10, 1) == "1") || ((this.DataContext as Presenter).LRC_mode == 1 && ReadData.Substring(9, 1) == "1"))
                                        {
                                            Result = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            //改善若掛有CT會掃到DTM-N造成的runtime error
                            
                            if (Result == true)
                                break;
                        }
                        catch
                        {
                            (this.DataContext as Presenter).DisConnectToDevice();
                            break;
                        }
                    }
                    else
                    {
                        Console.WriteLine("OnTimerTick處斷線");
                        (this.DataContext as Presenter).DisConnectToDevice();
                        break;
                    }
                }

                if (Result == true)
                {
                    ErrorImage.Visibility = Visibility.Visible;
                    (this.DataContext as Presenter).ErrMsg = (this.DataContext as Presenter).Rm.GetString("DtmError");
                }
                else
                {
                    ErrorImage.Visibility = Visibility.Collapsed;
                    (this.DataContext as Presenter).ErrMsg = " ";
                }
            }
        }

        //移動自presenter
        public void CheckReadFlag(string modbus)
        {
            // Polls a status register of the unit whose two-hex-digit address is in modbus until
            // its reply shows '0', blocking the calling thread meanwhile; OnTimerTick calls it
            // before each read, so the whole tick waits here.
            bool done = false;
            string ReadData = "";

            int FailCount = 0;

            // No polling happens while ConnectMode's numeric value is 1; the method then only logs
            // to the console.
            if (Convert.ToInt16((this.DataContext as Presenter).myPort.ConnectMode) != 1)
            {
                while (!done)
                {
                    string Comand = modbus + "030FFD0001";

                    try
                    {
                        ReadData = (this.DataContext as Presenter).myPort.SingleCommand(Comand);

                        // A reply of exactly "timeout" skips the parsing and counts as a failed
                        // try below.
                        if (ReadData != "timeout")
                        {
                            // A 10-character reply is read at index 9; any other reply shorter
                            // than 11 counts as a failure; a reply of 11 or more is read at index
                            // 10 in LRC mode 0 and index 9 in any other mode, so an 11-character
                            // reply, which the timer's parsing ignores, is accepted here.
                            if (ReadData.Length == 10)
                            {
                                if (ReadData[9].ToString() == "0")
                                {
                                    done = true;
                                    break;
                                }
                                else
                                {
                                    done = false;
                                }
                            }
                            else if (ReadData.Length < 11)
                            {
                                done = false;
                            }
                            else
                            {
                                if ((this.DataContext as Presenter).LRC_mode == 0)
                                {
                                    if (ReadData[10].ToString() == "0")
                                    {
                                        done = true;
                                        break;
                                    }
                                    else
                                    {
                                        done = false;
                                    }

                                }
                                else
                                {
                                    if (ReadData[9].ToString() == "0")
                                    {
                                        done = true;
                                        break;
                                    }
                                    else
                                    {
                                        done = false;
                                    }
                                }
                            }
                        }
                        // No answer, a short reply or a flag still at 1: five such tries, 50 ms apart, end the wait.
                        if (!done)
                        {
                            // Five failed tries add 250 ms of sleep in total on the calling
                            // thread, and the fifth also disconnects and shows
                            // Msg_ConnectionFailed4.
                            FailCount += 1;
                            System.Threading.Thread.Sleep(50);
                            if (FailCount >= 5)
                            {
                                Console.WriteLine("CheckReadFlag處斷線");
                                done = true;
                                (this.DataContext as Presenter).DisConnectToDevice();
                                System.Windows.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ConnectionFailed4"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                    }
                    catch
                    {
                        // An exception from SingleCommand ends the wait at once with the same
                        // message, but, unlike five failed tries, it does not disconnect.
                        Console.WriteLine("USB 斷線了");
                        done = true;
                        System.Windows.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ConnectionFailed4"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            else
            {
                Console.WriteLine("沒有連線");
            }
            // A full collection runs after every check, including the not-connected case.
            GC.Collect();
        }
        
        /// <summary>
        /// Stores automatic language selection: the current port settings are copied from the
        /// Presenter into _device, only the Auto flag is set, and the whole Device, including the
        /// current project's models and map, is written over DefaultValue.bin. Unlike the other
        /// language handlers, all three RS485Port entries are refreshed. The window then closes and
        /// the application executable is started again from the working directory.
        /// </summary>
        private void Language_Auto(object sender, RoutedEventArgs e) //調整成直讀
        {
            if (System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ChangeLanguage"), (this.DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {   
                //此段為暫時性手段
                (this.DataContext as Presenter)._device.Baudrate_List = (this.DataContext as Presenter).Baudrate;
                (this.DataContext as Presenter)._device.BitLength_List = (this.DataContext as Presenter).BitLength;
                (this.DataContext as Presenter)._device.Parity_List = (this.DataContext as Presenter).Parity;
                (this.DataContext as Presenter)._device.Stopbit_List = (this.DataContext as Presenter).Stopbit;
                (this.DataContext as Presenter)._device.DataMode_List = (this.DataContext as Presenter).DataMode;
                (this.DataContext as Presenter)._device.RS485Port[0] = (this.DataContext as Presenter).RS485_ComPort;
                (this.DataContext as Presenter)._device.RS485Port[1] = (this.DataContext as Presenter).USB_ComPort;
                (this.DataContext as Presenter)._device.RS485Port[2] = (this.DataContext as Presenter).Ethernet;

                (this.DataContext as Presenter)._device.Auto_IsCheck = true;
                (this.DataContext as Presenter)._device.US_IsCheck = false;
                (this.DataContext as Presenter)._device.TW_IsCheck = false;
                (this.DataContext as Presenter)._device.CN_IsCheck = false;

                // FileMode.Create replaces DefaultValue.bin in the working directory; _newproject
                // later reads its map from this same file.
                FileStream fs = new FileStream(Environment.CurrentDirectory + "\\DefaultValue.bin", FileMode.Create);
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(SerializeToBytes<Device>((this.DataContext as Presenter)._device));
                w.Close();
                fs.Close();

                // Close raises Window_Closing, so a loaded project gets its save prompt before the
                // new process is started.
                this.Close();
                Process Win = new Process();
                Win.StartInfo.FileName = System.Environment.CurrentDirectory + "//DTM Soft.exe";
                Win.Start();
            }
        }
        
        /// <summary>
        /// Switches to en-US only if the current resource culture differs and the user confirms;
        /// Convert.ToString turns a null culture into an empty string, which passes the check.
        /// Settings are then saved with only US_IsCheck set, and the application restarts as in
        /// Language_Auto, with only RS485Port[0] refreshed from the Presenter.
        /// </summary>
        private void Language_US(object sender, RoutedEventArgs e)
        {
            if (Convert.ToString(FENVELIX.Properties.Resources.Culture) != "en-US" && System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ChangeLanguage"), (this.DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                FENVELIX.CulturesHelper.ChangeCulture(new CultureInfo("en-US"));
                // CurrentUICulture is built from Resources.Culture as read back after
                // ChangeCulture, so the thread follows whatever culture that property holds now;
                // ChangeOnlineNodeName then renames the online nodes.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(FENVELIX.Properties.Resources.Culture));

                (this.DataContext as Presenter).ChangeOnlineNodeName();

                //此段為暫時性手段
                (this.DataContext as Presenter)._device.Baudrate_List = (this.DataContext as Presenter).Baudrate;
                (this.DataContext as Presenter)._device.BitLength_List = (this.DataContext as Presenter).BitLength;
                (this.DataContext as Presenter)._device.Parity_List = (this.DataContext as Presenter).Parity;
                (this.DataContext as Presenter)._device.Stopbit_List = (this.DataContext as Presenter).Stopbit;
                (this.DataContext as Presenter)._device.DataMode_List = (this.DataContext as Presenter).DataMode;
                (this.DataContext as Presenter)._device.RS485Port[0] = (this.DataContext as Presenter).RS485_ComPort;

                (this.DataContext as Presenter)._device.Auto_IsCheck = false;
                (this.DataContext as Presenter)._device.US_IsCheck = true;
                (this.DataContext as Presenter)._device.TW_IsCheck = false;
                (this.DataContext as Presenter)._device.CN_IsCheck = false;

                FileStream fs = new FileStream(Environment.CurrentDirectory + "\\DefaultValue.bin", FileMode.Create);
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(SerializeToBytes<Device>((this.DataContext as Presenter)._device));
                w.Close();
                fs.Close();

                this.Close();
                Process Win = new Process();
                Win.StartInfo.FileName = System.Environment.CurrentDirectory + "//DTM Soft.exe";
                Win.Start();
            }
        }

        /// <summary>
        /// Same flow as Language_US for zh-TW: culture check, confirmation, node renaming, settings
        /// saved with only TW_IsCheck set, then restart.
        /// </summary>
        private void Language_TW(object sender, RoutedEventArgs e)
        {
            if (Convert.ToString(FENVELIX.Properties.Resources.Culture) != "zh-TW" && System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ChangeLanguage"), (this.DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                FENVELIX.CulturesHelper.ChangeCulture(new CultureInfo("zh-TW"));
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(FENVELIX.Properties.Resources.Culture));

                (this.DataContext as Presenter).ChangeOnlineNodeName();

                //此段為暫時性手段
                (this.DataContext as Presenter)._device.Baudrate_List = (this.DataContext as Presenter).Baudrate;
                (this.DataContext as Presenter)._device.BitLength_List = (this.DataContext as Presenter).BitLength;
                (this.DataContext as Presenter)._device.Parity_List = (this.DataContext as Presenter).Parity;
                (this.DataContext as Presenter)._device.Stopbit_List = (this.DataContext as Presenter).Stopbit;
                (this.DataContext as Presenter)._device.DataMode_List = (this.DataContext as Presenter).DataMode;
                (this.DataContext as Presenter)._device.RS485Port[0] = (this.DataContext as Presenter).RS485_ComPort;

                (this.DataContext as Presenter)._device.Auto_IsCheck = false;
                (this.DataContext as Presenter)._device.US_IsCheck = false;
                (this.DataContext as Presenter)._device.TW_IsCheck = true;
                (this.DataContext as Presenter)._device.CN_IsCheck = false;

                FileStream fs = new FileStream(Environment.CurrentDirectory + "\\DefaultValue.bin", FileMode.Create);
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(SerializeToBytes<Device>((this.DataContext as Presenter)._device));
                w.Close();
                fs.Close();

                this.Close();
                Process Win = new Process();
                Win.StartInfo.FileName = System.Environment.CurrentDirectory + "//DTM Soft.exe";
                Win.Start();
            }
        }

        /// <summary>
        /// Same flow as Language_US for zh-CN, saving settings with only CN_IsCheck set before the
        /// restart.
        /// </summary>
        private void Language_CN(object sender, RoutedEventArgs e)
        {
            if (Convert.ToString(FENVELIX.Properties.Resources.Culture) != "zh-CN" && System.Windows.Forms.MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ChangeLanguage"), (this.DataContext as Presenter).Rm.GetString("Caveat"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                FENVELIX.CulturesHelper.ChangeCulture(new CultureInfo("zh-CN"));
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Convert.ToString(FENVELIX.Properties.Resources.Culture));

                (this.DataContext as Presenter).ChangeOnlineNodeName();

                //此段為暫時性手段
                (this.DataContext as Presenter)._device.Baudrate_List = (this.DataContext as Presenter).Baudrate;
                (this.DataContext as Presenter)._device.BitLength_List = (this.DataContext as Presenter).BitLength;
                (this.DataContext as Presenter)._device.Parity_List = (this.DataContext as Presenter).Parity;
                (this.DataContext as Presenter)._device.Stopbit_List = (this.DataContext as Presenter).Stopbit;
                (this.DataContext as Presenter)._device.DataMode_List = (this.DataContext as Presenter).DataMode;
                (this.DataContext as Presenter)._device.RS485Port[0] = (this.DataContext as Presenter).RS485_ComPort;

                (this.DataContext as Presenter)._device.Auto_IsCheck = false;
                (this.DataContext as Presenter)._device.US_IsCheck = false;
                (this.DataContext as Presenter)._device.TW_IsCheck = false;
                (this.DataContext as Presenter)._device.CN_IsCheck = true;

                FileStream fs = new FileStream(Environment.CurrentDirectory + "\\DefaultValue.bin", FileMode.Create);
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(SerializeToBytes<Device>((this.DataContext as Presenter)._device));
                w.Close();
                fs.Close();

                this.Close();
                Process Win = new Process();
                Win.StartInfo.FileName = System.Environment.CurrentDirectory + "//DTM Soft.exe";
                Win.Start();
            }
        }
    }
}
