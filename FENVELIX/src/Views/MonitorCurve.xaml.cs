/*
 * Drives a 16-row chart window that plots values polled from devices over the Presenter's port, or
 * replays them from a CSV file. Grouping puts each row's controls into parallel lists indexed
 * 0–15, and the cascading ComboBox handlers fill each row's Modbus, CAN, channel and register
 * choices. In live mode, timer's tick runs CheckReadFlag and one request per complete row, appends
 * the parsed value to the Presenter's SerialCurve collections and can append a CSV line. In replay
 * mode, timer2 feeds one CSV row per tick into the same collections. Both paths then rescale the
 * axes, with Calculate and CalculateYrange fitting Y to the visible curves; closing only hides the
 * window, and Initialize runs again on each visibility change.
 */
using FENVELIX.Models;
using FENVELIX.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace FENVELIX.Views
{
    public partial class MonitorCurve : Window
    {
        /// <summary>
        /// 更新監視器資訊的「Timer」
        /// </summary>
        public static DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        ///錄製模式下，用來紀錄錄製路徑(RS485>RS232>RS422)。
        /// </summary>
        private string Mode1Path;

        /// <summary>
        /// 目前日期時間
        /// </summary>
        public DateTime datetime;

        /// <summary>
        /// 放Button物件的陣列
        /// </summary>
        private List<ToggleButton> Series_Btn = new List<ToggleButton>();

        /// <summary>
        /// 放TextBox物件(Lable)的陣列
        /// </summary>
        private List<TextBox> Series_Name = new List<TextBox>();

        /// <summary>
        /// 放ComboBox物件(Modbus)的陣列
        /// </summary>
        private List<ComboBox> Series_Modbus = new List<ComboBox>();

        /// <summary>
        /// 放ComboBox物件(Canbus)的陣列
        /// </summary>
        private List<ComboBox> Series_Canbus = new List<ComboBox>();

        /// <summary>
        /// 放ComboBox物件(Channel)的陣列
        /// </summary>
        private List<ComboBox> Series_Channel = new List<ComboBox>();

        /// <summary>
        /// 放ComboBox物件(Register)的陣列
        /// </summary>
        private List<ComboBox> Series_Register = new List<ComboBox>();

        /// <summary>
        /// 放TextBox物件(Value)的陣列
        /// </summary>
        private List<TextBox> Series_Value = new List<TextBox>();

        /// <summary>
        /// 紀錄csv檔裡「座標資訊」的部分
        /// </summary>
        public int index=1;

        //---------------------------------------

        #region 讀檔模式(Mode.index = 2)

        /// <summary>
        /// 「更新畫面座標資訊」的Timer(讀檔模式(Mode.index = 2)專用wf)
        /// </summary>
        public static DispatcherTimer timer2 = new DispatcherTimer();

        /// <summary>
        /// 讀檔模式(Mode.index = 2)下，用來紀錄csv檔資訊。
        /// </summary>
        private List<List<string>> datalist = null;

        #endregion 讀檔模式(Mode.index = 2)

        //----------------------------------------

        public float screenWidth = (float)System.Windows.SystemParameters.PrimaryScreenWidth;

        /// <summary>
        /// 示波器建構式
        /// </summary>
        /// <param name="viewmodel">傳入MainWindow畫面所綁定的「Presenter物件」</param>
        public MonitorCurve(object viewmodel)
        {
            // InitializeComponent must run before Grouping, since Grouping reads the named
            // controls it creates.
            InitializeComponent();

            // Every handler casts DataContext with "as Presenter", so the object passed in must be
            // a Presenter; for anything else those casts give null.
            DataContext = viewmodel;

            // timer and timer2 are static, so every MonitorCurve shares them, and each constructor
            // call adds one more Tick handler to each.
            timer.Tick += new EventHandler(OnTimerTick);   //宣告Timer事件
            timer.Interval = new TimeSpan(0, 0, 0, 0, 1000); //設定Timer每1秒更新一次背景之資訊

            // timer2 drives CSV replay; the speed buttons and Cancel_Click later change its
            // interval from this 1000 ms start.
            timer2.Tick += new EventHandler(OnTimer2Tick);        //宣告Timer2事件
            timer2.Interval = new TimeSpan(0, 0, 0, 0, 1000); //設定Timer2每1秒更新一次背景之資訊
            // Until Grouping runs the control lists are empty, which is why Mode_SelectionChanged
            // and Window_Closing check Series_Name.Count == 16 before indexing them.
            Grouping();
        }

        /// <summary>
        /// 將16個Series裡的物件資訊記錄到陣列方便後續操作
        /// </summary>
        public void Grouping()
        {
            //0 Series1
            Series_Btn.Add(Series1_ToggleBtn);
            // Series1's controls go to index 0 of all seven lists, Series2's to index 1 and so on,
            // so index i, SerialCurve[i] and chart series Series{i} describe one row; the ComboBox
            // handlers parse a control's Tag as this index, so the Tags must follow this order.
            Series_Name.Add(Series1_name);
            Series_Modbus.Add(Series1_modbus);
            Series_Canbus.Add(Series1_canbus);
            Series_Channel.Add(Series1_channel);
            Series_Register.Add(Series1_register);
            Series_Value.Add(Series1_value);
            //--------------------------------

            //1 Series2
            Series_Btn.Add(Series2_ToggleBtn);
            Series_Name.Add(Series2_name);
            Series_Modbus.Add(Series2_modbus);
            Series_Canbus.Add(Series2_canbus);
            Series_Channel.Add(Series2_channel);
            Series_Register.Add(Series2_register);
            Series_Value.Add(Series2_value);
            //--------------------------------

            //2 Series3
            Series_Btn.Add(Series3_ToggleBtn);
            Series_Name.Add(Series3_name);
            Series_Modbus.Add(Series3_modbus);
            Series_Canbus.Add(Series3_canbus);
            Series_Channel.Add(Series3_channel);
            Series_Register.Add(Series3_register);
            Series_Value.Add(Series3_value);
            //--------------------------------

            //3 Series4
            Series_Btn.Add(Series4_ToggleBtn);
            Series_Name.Add(Series4_name);
            Series_Modbus.Add(Series4_modbus);
            Series_Canbus.Add(Series4_canbus);
            Series_Channel.Add(Series4_channel);
            Series_Register.Add(Series4_register);
            Series_Value.Add(Series4_value);
            //--------------------------------

            //4 Series5
            Series_Btn.Add(Series5_ToggleBtn);
            Series_Name.Add(Series5_name);
            Series_Modbus.Add(Series5_modbus);
            Series_Canbus.Add(Series5_canbus);
            Series_Channel.Add(Series5_channel);
            Series_Register.Add(Series5_register);
            Series_Value.Add(Series5_value);
            //--------------------------------

            //5 Series6
            Series_Btn.Add(Series6_ToggleBtn);
            Series_Name.Add(Series6_name);
            Series_Modbus.Add(Series6_modbus);
            Series_Canbus.Add(Series6_canbus);
            Series_Channel.Add(Series6_channel);
            Series_Register.Add(Series6_register);
            Series_Value.Add(Series6_value);
            //--------------------------------

            //6 Series7
            Series_Btn.Add(Series7_ToggleBtn);
            Series_Name.Add(Series7_name);
            Series_Modbus.Add(Series7_modbus);
            Series_Canbus.Add(Series7_canbus);
            Series_Channel.Add(Series7_channel);
            Series_Register.Add(Series7_register);
            Series_Value.Add(Series7_value);
            //--------------------------------

            //7 Series8
            Series_Btn.Add(Series8_ToggleBtn);
            Series_Name.Add(Series8_name);
            Series_Modbus.Add(Series8_modbus);
            Series_Canbus.Add(Series8_canbus);
            Series_Channel.Add(Series8_channel);
            Series_Register.Add(Series8_register);
            Series_Value.Add(Series8_value);
            //--------------------------------

            //8 Series9
            Series_Btn.Add(Series9_ToggleBtn);
            Series_Name.Add(Series9_name);
            Series_Modbus.Add(Series9_modbus);
            Series_Canbus.Add(Series9_canbus);
            Series_Channel.Add(Series9_channel);
            Series_Register.Add(Series9_register);
            Series_Value.Add(Series9_value);
            //--------------------------------

            //9 Series10
            Series_Btn.Add(Series10_ToggleBtn);
            Series_Name.Add(Series10_name);
            Series_Modbus.Add(Series10_modbus);
            Series_Canbus.Add(Series10_canbus);
            Series_Channel.Add(Series10_channel);
            Series_Register.Add(Series10_register);
            Series_Value.Add(Series10_value);
            //--------------------------------

            //10 Series11
            Series_Btn.Add(Series11_ToggleBtn);
            Series_Name.Add(Series11_name);
            Series_Modbus.Add(Series11_modbus);
            Series_Canbus.Add(Series11_canbus);
            Series_Channel.Add(Series11_channel);
            Series_Register.Add(Series11_register);
            Series_Value.Add(Series11_value);
            //--------------------------------

            //11 Series12
            Series_Btn.Add(Series12_ToggleBtn);
            Series_Name.Add(Series12_name);
            Series_Modbus.Add(Series12_modbus);
            Series_Canbus.Add(Series12_canbus);
            Series_Channel.Add(Series12_channel);
            Series_Register.Add(Series12_register);
            Series_Value.Add(Series12_value);
            //--------------------------------

            //12 Series13
            Series_Btn.Add(Series13_ToggleBtn);
            Series_Name.Add(Series13_name);
            Series_Modbus.Add(Series13_modbus);
            Series_Canbus.Add(Series13_canbus);
            Series_Channel.Add(Series13_channel);
            Series_Register.Add(Series13_register);
            Series_Value.Add(Series13_value);
            //--------------------------------

            //13 Series14
            Series_Btn.Add(Series14_ToggleBtn);
            Series_Name.Add(Series14_name);
            Series_Modbus.Add(Series14_modbus);
            Series_Canbus.Add(Series14_canbus);
            Series_Channel.Add(Series14_channel);
            Series_Register.Add(Series14_register);
            Series_Value.Add(Series14_value);
            //--------------------------------

            //14 Series15
            Series_Btn.Add(Series15_ToggleBtn);
            Series_Name.Add(Series15_name);
            Series_Modbus.Add(Series15_modbus);
            Series_Canbus.Add(Series15_canbus);
            Series_Channel.Add(Series15_channel);
            Series_Register.Add(Series15_register);
            Series_Value.Add(Series15_value);
            //--------------------------------

            //15 Series16
            Series_Btn.Add(Series16_ToggleBtn);
            // Series16 fills index 15, the last; OnTimerTick and Mode2LoadFile_Click loop over
            // exactly 16 entries.
            Series_Name.Add(Series16_name);
            Series_Modbus.Add(Series16_modbus);
            Series_Canbus.Add(Series16_canbus);
            Series_Channel.Add(Series16_channel);
            Series_Register.Add(Series16_register);
            Series_Value.Add(Series16_value);
            //--------------------------------
        }

        /// <summary>
        /// 視窗關閉時，將相關資訊清除。
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both timers stop before the reset so no poll or replay tick works on rows while they
            // are being cleared.
            timer.Stop();
            timer2.Stop();
            // Replay restarts at row 1, the first row after the CSV header.
            index = 1;
            ToggleButton.IsChecked = false;
            Mode2ToggleButton.IsChecked = false;
            // Unchecking in code raises no Click, so the Stop branch's resets are done here.
            RecordRequest.SelectedIndex = 0;
            Mode.IsEnabled = true;
            // Skips the row reset when Grouping has not filled the lists yet.
            if (Series_Name.Count == 16)
            {
                for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
                {
                    // Every series toggle is re-checked and re-enabled, undoing what starting the
                    // poll does to incomplete rows.
                    Series_Btn[i].IsChecked = true;
                    Series_Btn[i].IsEnabled = true;
                    (DataContext as Presenter).SerialCurve[i].Clear();
                    Series_Name[i].Text = "";
                    Series_Value[i].Text = "";
                    // Index 0 of each Modbus box is the Unspecified entry added by Initialize; -1
                    // leaves the dependent boxes with no selection.
                    Series_Modbus[i].SelectedIndex = 0;
                    Series_Canbus[i].SelectedIndex = -1;
                    Series_Channel[i].SelectedIndex = -1;
                    Series_Register[i].SelectedIndex = -1;
                }
            }
            GC.Collect();//垃圾回收
            GC.WaitForPendingFinalizers();
            // Cancelling the close and hiding keeps this window object, its controls and the timer
            // handlers alive; CheckReadFlag's Close call also arrives here, so a failed flag check
            // hides the window instead of destroying it.
            e.Cancel = true;
            this.Hide();//隱藏示波器而不直接關閉

        }

        /// <summary>
        /// 當load時，清除暫存資料。
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs the same reset as a visibility change, so the first display starts with empty
            // curves and freshly filled Modbus lists.
            Initialize();
        }

        /// <summary>
        /// 每次打開「示波器」視窗時，視窗載入此Function進行相關設定。
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires both when the window is shown and when Window_Closing hides
            // it, so Initialize runs on each transition.
            Initialize();
        }

        public void Initialize()
        {
            // Restores the first page and its highlight, the same pairing as case 0 of
            // TabItem_Click.
            tabControl.SelectedIndex = 0;

            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            TabItem0.Background = bc.ConvertFromString("#FFF18686") as Brush;
            TabItem1.Background = System.Windows.Media.Brushes.Transparent;

            //由於Presenter在被引用的時候都會自動初始化SerialCurve，所以說會"不等於null"的情況不存在
            //因此只需要清空資料，不會影響串列紀錄
            for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
            {
                (DataContext as Presenter).SerialCurve[i].Clear();
            }

            // Clearing a Modbus box's items drops its selection, which runs
            // Series_modbus_SelectionChanged with index -1 and clears that row's CAN selection;
            // the CAN items are then emptied as well.
            for (int i = 0; i < Series_Modbus.Count; i++)
            {
                Series_Modbus[i].Items.Clear();
                Series_Canbus[i].Items.Clear();
                // Index 0 is always the localized Unspecified entry, so dt_model[j]'s ModBusID
                // ends up at index j + 1.
                Series_Modbus[i].Items.Add((DataContext as Presenter).Rm.GetString("Unspecified"));
            }

            // With no device model list only Unspecified is offered, so no row can pass the null
            // checks in OnTimerTick.
            if ((DataContext as Presenter)._device.dt_model != null)
            {
                int total_count1 = (DataContext as Presenter)._device.dt_model.Count;
                for (int i = 0; i < Series_Modbus.Count; i++)
                {
                    for (int j = 0; j < total_count1; j++)
                    {
                        // Every row receives the same ID list, in dt_model order.
                        Series_Modbus[i].Items.Add((DataContext as Presenter)._device.dt_model[j].ModBusID);
                    }
                    // Selecting Unspecified runs the Modbus handler's else branch, which leaves
                    // the CAN box unselected.
                    Series_Modbus[i].SelectedIndex = 0;
                }
            }
            GC.Collect();//垃圾回收
        }

        /// <summary>
        /// ComboBox modbus的觸發事件(為了修正每次切換模式時索引值都會消失的問題，暫時保留)
        /// </summary>
        private void Series_modbus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender's Tag holds the row index 0–15 used in all the control lists; the row's
            // CAN list is rebuilt from scratch on every change.
            ComboBox temp = (ComboBox)sender;
            Series_Canbus[int.Parse(temp.Tag.ToString())].Items.Clear();
            // Index 0 is Unspecified and -1 means an emptied list, so only a real ModBusID gets
            // CAN entries.
            if (temp.SelectedIndex>0)
            {
                // CAN ID 0 is always offered first, ahead of the IDs found in the device's list.
                Series_Canbus[int.Parse(temp.Tag.ToString())].Items.Add(0);

                // The selected ModBusID is parsed back from its text and looked up in dt_model;
                // the first entry with that ID is used.
                int index = (DataContext as Presenter)._device.dt_model.FindIndex(x => x.ModBusID == int.Parse(temp.SelectedItem.ToString()));

                if (((DTM)(DataContext as Presenter)._device.dt_model[index]).m_list != null)
                {
                    int total_count2 = ((DTM)(DataContext as Presenter)._device.dt_model[index]).m_list.Count;
                    for (int i = 0; i < total_count2; i++)
                    {
                        // Only entries of type DTM_N contribute a CanBusID; other entries of
                        // m_list are skipped.
                        if (((DTM)(DataContext as Presenter)._device.dt_model[index]).m_list[i] is DTM_N)
                        {
                            Series_Canbus[int.Parse(temp.Tag.ToString())].Items.Add(((DTM)(DataContext as Presenter)._device.dt_model[index]).m_list[i].CanBusID);
                        }
                    }
                }
                // Selecting the first entry, 0, runs Series_canbus_SelectionChanged, which fills
                // the channel list, and that in turn runs the channel handler, which picks a
                // register.
                Series_Canbus[int.Parse(temp.Tag.ToString())].SelectedIndex = 0;

                //當改變Channel時，清空目前現有的資訊
                Series_Value[int.Parse(temp.Tag.ToString())].Text = "";
                Series_Name[int.Parse(temp.Tag.ToString())].Text = "";
            }
            else
            {
                // With no device chosen the CAN box loses its selection, and the canbus handler
                // then empties the channel list.
                Series_Canbus[int.Parse(temp.Tag.ToString())].SelectedIndex = -1;
            }
        }

        /// <summary>
        /// ComboBox canbus的觸發事件(為了修正每次切換模式時索引值都會消失的問題，暫時保留)
        /// </summary>
        private void Series_canbus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Channel choices are the fixed numbers 1 to 8, rebuilt on every CAN change.
            ComboBox temp = (ComboBox)sender;
            Series_Channel[int.Parse(temp.Tag.ToString())].Items.Clear();
            // Any selection counts, CAN ID 0 included; only -1 from an emptied list clears the
            // chain below.
            if (temp.SelectedIndex >= 0)
            {
                for (int i = 1; i < 9; i++)
                {
                    Series_Channel[int.Parse(temp.Tag.ToString())].Items.Add(i);
                }

                // Choosing channel 1 when none is selected runs Series_channel_SelectionChanged,
                // which completes the row with a register.
                if (Series_Channel[int.Parse(temp.Tag.ToString())].SelectedIndex == -1)
                {
                    Series_Channel[int.Parse(temp.Tag.ToString())].SelectedIndex = 0;
                }

                //當改變Channel時，清空目前現有的資訊
                Series_Value[int.Parse(temp.Tag.ToString())].Text = "";
                Series_Name[int.Parse(temp.Tag.ToString())].Text = "";
            }
            else
            {
                // Passes the empty state down, so the channel handler clears the register
                // selection too.
                Series_Channel[int.Parse(temp.Tag.ToString())].SelectedIndex = -1;
            }
        }

        /// <summary>
        /// ComboBox channel的觸發事件(為了修正每次切換模式時索引值都會消失的問題，暫時保留)
        /// </summary>
        private void Series_channel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picks the first register item when none is chosen, so a row with a channel always
            // has a complete Modbus, CAN, channel and register path.
            ComboBox temp = (ComboBox)sender;
            if (temp.SelectedIndex >= 0)
            {
                if (Series_Register[int.Parse(temp.Tag.ToString())].SelectedIndex == -1)
                {
                    Series_Register[int.Parse(temp.Tag.ToString())].SelectedIndex = 0;
                }

                //當改變Channel時，清空目前現有的資訊
                Series_Value[int.Parse(temp.Tag.ToString())].Text = "";
                Series_Name[int.Parse(temp.Tag.ToString())].Text = "";
            }
            else
            {
                // An empty channel clears the register; OnTimerTick then skips the row because its
                // channel is null.
                Series_Register[int.Parse(temp.Tag.ToString())].SelectedIndex = -1;
            }
        }

        /// <summary>
        /// ComboBox register的觸發事件(為了修正每次切換模式時索引值都會消失的問題，暫時保留)
        /// </summary>
        private void Series_register_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any register change blanks the row's value and label; the next start rebuilds the
            // label from the new choice.
            ComboBox temp = (ComboBox)sender;
            //當改變「參數讀值」運行方式時，清空目前現有的資訊
            Series_Value[int.Parse(temp.Tag.ToString())].Text = "";
            Series_Name[int.Parse(temp.Tag.ToString())].Text = "";
        }

        /// <summary>
        /// 讓效能監視器下的每個Items可以滾輪滾動
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by the wheel delta itself, so a delta of 120 moves the view up 120 units,
            // and marks the event handled so elements inside the viewer do not receive it.
            ScrollViewer viewer = (ScrollViewer)sender;
            viewer.ScrollToVerticalOffset(viewer.VerticalOffset - e.Delta);
            // mark it as handled
            e.Handled = true;
        }

        /// <summary>
        /// 切換頁籤並變更按鈕樣式
        /// </summary>
        private void TabItem_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag picks the page: 0 is the curve settings page, 1 the scope
            // settings page; any other value does nothing.
            int index = int.Parse(((Button)sender).Tag.ToString());

            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
            switch (index)
            {
                //曲線設定
                case 0:
                    // The selected page's button gets the highlight colour and the other turns
                    // transparent, the same pair of colours used in Initialize and
                    // Mode_SelectionChanged.
                    TabItem0.Background = bc.ConvertFromString("#FFF18686") as Brush;
                    TabItem1.Background = System.Windows.Media.Brushes.Transparent;
                    tabControl.SelectedIndex = 0;
                    break;

                //示波設定
                case 1:
                    TabItem0.Background = System.Windows.Media.Brushes.Transparent;
                    TabItem1.Background = bc.ConvertFromString("#FFF18686") as Brush;
                    tabControl.SelectedIndex = 1;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 項目「模式」的ComboBox觸發事件(顯示模式0與模式1、2互斥)
        /// </summary>
        private void Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mode index 0 keeps the second page usable; any other mode disables it and forces the
            // first page, so its settings can't be reached in those modes.
            ComboBox temp = (ComboBox)sender;

            //禁用「示波設定」
            if (tabControl != null)
            {
                // The null check above covers calls made before the tabControl field is set; page
                // 1 is the second TabItem.
                var tabitem = tabControl.Items[1] as TabItem;
                if (temp.SelectedIndex == 0)
                {
                    tabitem.IsEnabled = true;
                }
                else
                {
                    BrushConverter bc = new BrushConverter();
                    TabItem0.Background = bc.ConvertFromString("#FFF18686") as Brush;
                    TabItem1.Background = System.Windows.Media.Brushes.Transparent;
                    tabControl.SelectedIndex = 0;
                    tabitem.IsEnabled = false;
                }
            }
            //清除所有資訊
            if (Series_Name.Count == 16)
            {
                // Switching mode discards all curves and row selections and resets the replay row
                // to 1, so no data from one mode carries into another.
                for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
                {
                    (DataContext as Presenter).SerialCurve[i].Clear();
                    Series_Name[i].Text = "";
                    Series_Value[i].Text = "";
                    Series_Modbus[i].SelectedIndex = 0;
                    Series_Canbus[i].SelectedIndex = -1;
                    Series_Channel[i].SelectedIndex = -1;
                    Series_Register[i].SelectedIndex = -1;
                    index = 1;
                }
            }
        }

        /// <summary>
        /// 項目「錄製」的ComboBox觸發事件(檢查檔案路徑)
        /// </summary>
        private void RecordRequest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 means no recording and clears Mode1Path; index 1 asks for a CSV file to
            // record into.
            ComboBox temp = (ComboBox)sender;
            // The dialog object is created on every call but shown only for index 1.
            System.Windows.Forms.SaveFileDialog SelectPath = new System.Windows.Forms.SaveFileDialog();

            switch (temp.SelectedIndex)
            {
                case 0:
                    Mode1Path = "";
                    break;
                case 1:
                    SelectPath.Title = (DataContext as Presenter).Rm.GetString("NewFile");
                    SelectPath.InitialDirectory = "";
                    SelectPath.Filter = "CSV files (*.csv)|*.csv";
                    SelectPath.RestoreDirectory = true;
                    if (SelectPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            // FileMode.Create makes a new file or empties an existing one, so each
                            // choice starts an empty recording; opening it also tests that the
                            // path can be written before it is stored.
                            FileStream fs = new FileStream(SelectPath.FileName, FileMode.Create);
                            Mode1Path = System.IO.Path.GetFullPath(SelectPath.FileName);//取得路徑
                            fs.Close();
                            RecordRequest.ToolTip = Mode1Path;
                            MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_SuccessfullyFile"), (DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        catch (Exception)
                        {
                            RecordRequest.ToolTip = "";
                            MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_FileFailed1"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                            // Setting SelectedIndex to 0 re-enters this handler, whose case 0
                            // clears Mode1Path.
                            temp.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        RecordRequest.ToolTip = "";
                        // Cancelling the dialog falls back to no recording through the same
                        // re-entry.
                        temp.SelectedIndex = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// 監視器開始啟動按鈕事件
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked already holds the new state when Click runs: true means start polling,
            // false means stop.
            ToggleButton temp = (ToggleButton)sender;

            //此ToggleButton是否為true
            if (temp.IsChecked == true)
            {
                //連線狀態
                if ((DataContext as Presenter).MonitorStatus)
                {
                    //清除Series的座標資訊
                    for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
                    {
                        (DataContext as Presenter).SerialCurve[i].Clear();
                        //Label的名稱改寫：「Modbus ID-CanBus ID-Ch通道 參數名稱」
                        if (Series_Modbus[i].SelectedItem != null && Series_Canbus[i].SelectedItem != null && Series_Channel[i].SelectedItem != null)
                        {
                            // Only rows with Modbus, CAN and channel chosen get a label, e.g.
                            // "3-0-Ch2 " followed by the register item's text; the label also
                            // becomes that row's CSV header column.
                            Series_Name[i].Text = Series_Modbus[i].SelectedItem.ToString() + "-" + Series_Canbus[i].SelectedItem.ToString() + "-Ch" + Series_Channel[i].SelectedItem.ToString()+ " " + ((System.Windows.Controls.ComboBoxItem)Series_Register[i].SelectedItem).Content.ToString();
                        }
                        else
                        {
                            // Incomplete rows have their series toggle unchecked and disabled for
                            // the run; the stop branch re-checks and re-enables them.
                            Series_Btn[i].IsChecked = false;
                            Series_Btn[i].IsEnabled = false;
                        }
                    }

                    //設定csv路徑的存取
                    if (RecordRequest.SelectedIndex == 1)
                    {
                        try
                        {
                            // The header is the localized Time column, then each non-empty label,
                            // every field followed by a comma, so the line ends in a trailing
                            // comma that replay later accounts for.
                            string header = (DataContext as Presenter).Rm.GetString("Time")+",";
                            for (int i = 0; i < Series_Name.Count; i++)
                            {
                                if (Series_Name[i].Text != "")
                                {
                                    header += (Series_Name[i].Text)+",";
                                }
                            }

                            // Appends rather than overwrites, so every start adds another header
                            // line to the file chosen in RecordRequest_SelectionChanged.
                            using (StreamWriter sw = new StreamWriter(Mode1Path, true, Encoding.UTF8))
                            {
                                sw.WriteLine(header);
                            }
                        }
                        catch (Exception)
                        {
                            // A write failure switches recording off, but polling still starts
                            // below.
                            RecordRequest.SelectedIndex = 0;
                            MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_WriteFailed"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    // DispatcherTimer fires its first tick one interval after Start, so the first
                    // poll comes about 1 s after the click.
                    timer.Start();
                    //讓Combox禁止修改，避免更新速度會越來越來快，導致頻繁讀寫資料。
                    Mode.IsEnabled = false;
                }
                else
                {
                    // Without a connection the button is put back to unchecked and nothing starts.
                    temp.IsChecked = false;
                    MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_NoConnection"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // Returning RecordRequest to 0 clears Mode1Path through its handler, so a new
                // recording needs a new file choice.
                RecordRequest.SelectedIndex = 0;
                for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
                {
                    Series_Btn[i].IsChecked = true;
                    Series_Btn[i].IsEnabled = true;
                }
                timer.Stop();
                //讓Combox恢復修改
                Mode.IsEnabled = true;
            }
        }

        /// <summary>
        /// 監視器更新畫面的Timer事件
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // One timestamp taken at the start of the tick keys every point added in this tick and
            // becomes the X axis maximum.
            datetime = System.DateTime.Now;

            //--監視器取得數值
            for (int i = 0; i < 16; i++)
            {
                // A row is polled only when its Modbus, CAN and channel boxes all have a
                // selection; choosing Unspecified empties the CAN box, so such rows fall to the
                // else branch.
                if (Series_Modbus[i].SelectedItem != null && Series_Canbus[i].SelectedItem != null && Series_Channel[i].SelectedItem != null)
                {
                    //已有連線
                    string modbus = string.Format("{0:X2}", Series_Modbus[i].SelectedItem);
                    // The Modbus ID becomes two uppercase hex digits and the CAN ID one, e.g. 17 →
                    // "11" and 5 → "5".
                    string canbus = string.Format("{0:X1}", Series_Canbus[i].SelectedItem);
                    // The address is the channel's offset from 1 plus the register item's Tag read
                    // as hex, printed as three hex digits: channel 3 with Tag "100" gives 2 + 256
                    // = 258, i.e. "102".
                    string address = string.Format("{0:X3}", (int.Parse(Series_Channel[i].SelectedItem.ToString()) - 1 + int.Parse(((ComboBoxItem)Series_Register[i].SelectedItem).Tag.ToString(), NumberStyles.HexNumber)));
                    // CheckReadFlag blocks until the device's checked digit reads 0, until five
                    // failed attempts close the window, or until an exception disconnects; only
                    // after it returns is the value requested.
                    CheckReadFlag(modbus);

                    // The request text is the ID, the literal "03", the CAN digit, the address and
                    // "0001" joined; with the examples above: "11" + "03" + "5" + "102" + "0001".
                    string ReadReply = (DataContext as Presenter).myPort.SingleCommand(modbus + "03" + canbus + address + "0001");

                    // A timeout shows the localized text and adds no point to the curve.
                    if ((DataContext as Presenter).myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.TimeOut)
                    {
                        Series_Value[i].Text = (DataContext as Presenter).Rm.GetString("ConnectionTimeOut");
                    }
                    else if ((DataContext as Presenter).myPort.ModbusStatus == DtmGenApiDotNet.ModbusStatus.CRCOrLRCError)
                    {
                        // A CRC/LRC error shows the raw reply text and likewise adds no point.
                        Series_Value[i].Text = ReadReply;//disable or connecttest error
                    }
                    else
                    {
                        string num;//temp

                        // The value's four hex digits start at character 7 when LRC_mode is 0 and
                        // at character 6 for any other mode.
                        if ((DataContext as Presenter).LRC_mode == 0)//未定
                        {
                            num = ReadReply.Substring(7, 4);
                        }
                        else if ((DataContext as Presenter).LRC_mode == 1)
                        {
                            num = ReadReply.Substring(6, 4);
                        }
                        else
                        {
                            num = ReadReply.Substring(6, 4);
                        }


                        // The replies 8002 and 8006 show localized status texts instead of a
                        // number but are still plotted as their raw integers, 32770 and 32774.
                        if (num == "8002")
                        {
                            Series_Value[i].Text = (DataContext as Presenter).Rm.GetString("CheckErrorCode8");
                            (DataContext as Presenter).SerialCurve[i].Add(new KeyValuePair<DateTime, float>(datetime, Int32.Parse(num, NumberStyles.HexNumber)));
                        }
                        else if (num == "8006")
                        {
                            Series_Value[i].Text = (DataContext as Presenter).Rm.GetString("ChannelDisable");
                            (DataContext as Presenter).SerialCurve[i].Add(new KeyValuePair<DateTime, float>(datetime, Int32.Parse(num, NumberStyles.HexNumber)));
                        }
                        else
                        {
                            // Other values are read as hex and divided by 10, e.g. "00FA" → 250 →
                            // 25 and "FFFF" → 65535 → 6553.5; the integer goes through a string
                            // parsed with the invariant culture, and the shown text uses the
                            // current culture.
                            Series_Value[i].Text = (float.Parse(Int32.Parse(num, NumberStyles.HexNumber).ToString(), CultureInfo.InvariantCulture.NumberFormat) / 10).ToString();
                            (DataContext as Presenter).SerialCurve[i].Add(new KeyValuePair<DateTime, float>(datetime, float.Parse(Int32.Parse(num, NumberStyles.HexNumber).ToString(), CultureInfo.InvariantCulture.NumberFormat) / 10));
                        }
                    }
                    //設定活動區間數量
                    if ((DataContext as Presenter).LRC_mode == 0 && (DataContext as Presenter).SerialCurve[i].Count > 350)
                    {
                        (DataContext as Presenter).SerialCurve[i].RemoveAt(0);
                    }
                    else if ((DataContext as Presenter).LRC_mode == 1 && (DataContext as Presenter).SerialCurve[i].Count > 300)
                    {
                        (DataContext as Presenter).SerialCurve[i].RemoveAt(0);
                    }
                    else if ((DataContext as Presenter).LRC_mode == 2 && (DataContext as Presenter).SerialCurve[i].Count > 300)
                    {
                        (DataContext as Presenter).SerialCurve[i].RemoveAt(0);
                    }
                }
                else
                {
                    //未有連線
                    Series_Value[i].Text = "";
                }
            }

            // Each polled curve has just gained one point and lost at most one, capped at 350
            // points when LRC_mode is 0 and 300 for modes 1 and 2, about five to six minutes at 1
            // s per tick; the axes are then refit to that data.
            Update_Xaxis_range();//更新示波器X座標軸
            // Y is fitted after X because Calculate measures its window back from
            // chart_Xaxis.Maximum, set by the call above.
            Update_Yaxis_range();//更新示波器Y座標軸
            //--監視器取得數值

            //----------------------------------------------------
            if (RecordRequest.SelectedIndex == 1)
            {
                try
                {
                    // A line holds the timestamp and then each non-empty value box followed by a
                    // comma; empty boxes are left out rather than written as empty columns.
                    string row = "";
                    for (int i = 0; i < Series_Value.Count; i++)
                    {
                        if (Series_Value[i].Text != "")
                        {
                            row += Series_Value[i].Text+",";
                        }
                    }

                    // One line is appended per tick; the timestamp uses yyyy/MM/dd, two spaces,
                    // then HH:mm:ss, and replay reads it back with DateTime.TryParse.
                    using (StreamWriter sw = new StreamWriter(Path.GetFullPath(Mode1Path), true))
                    {
                        sw.WriteLine(DateTime.Now.ToString("yyyy/MM/dd  HH:mm:ss")+","+row);
                    }
                }
                catch (Exception)
                {
                    // A write error switches recording off, clearing Mode1Path through its
                    // handler, while polling goes on.
                    RecordRequest.SelectedIndex = 0;
                    MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_WriteFailed"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            //----------------------------------------------------

            GC.Collect();//垃圾回收
        }

        #region StandardFunctionRewrote

        /// <summary>
        /// StandardFunction：確認A01 Flag狀態，當狀態為1時，將其改為0。
        /// </summary>
        public void CheckReadFlag(string modbus)
        {
            // Sends a fixed request, the Modbus ID followed by "030FFD0001", over and over until
            // the digit it checks in the reply is "0".
            bool Flag = false;
            string str = "";
            int Timeout_count = 0;

            //A01 數值等於1則持續循環，當A01數值為0或連續失敗5次時才結束循環。
            while (Flag == false)
            {
                str = modbus + "030FFD0001";

                try
                {
                    // A reply equal to the text "timeout" counts as a failed attempt without its
                    // characters being read.
                    string result = (DataContext as Presenter).myPort.SingleCommand(str);
                    if (result != "timeout")
                    {
                        // Which character holds the digit depends on reply length and LRC_mode: a
                        // 10-character reply is checked at index 9, a reply of 11 or more at index
                        // 10 when LRC_mode is 0 and at index 9 otherwise.
                        if (result.Length == 10)
                        {
                            if (result[9].ToString() == "0")
                            {
                                Flag = true;
                            }
                            else
                            {
                                Flag = false;
                            }
                        }
                        else if (result.Length < 11)//未定
                        {
                            // Any other reply shorter than 11 characters counts as a failure.
                            Flag = false;
                        }
                        else
                        {
                            if ((DataContext as Presenter).LRC_mode == 0)
                            {
                                if (result[10].ToString() == "0")
                                {
                                    Flag = true;
                                }
                                else
                                {
                                    Flag = false;
                                }
                            }
                            else if (result[9].ToString() == "0")
                            {
                                Flag = true;
                            }
                            else
                            {
                                Flag = false;
                            }
                        }
                    }
                    // Each failure waits 50 ms on the UI thread; the fifth consecutive failure,
                    // after about 250 ms of waiting in all, ends the loop.
                    if (Flag == false)
                    {
                        Timeout_count++;
                        System.Threading.Thread.Sleep(50);
                        if (Timeout_count >= 5)
                        {
                            Console.WriteLine("現在離開示波器視窗");
                            Flag = true;//先離開這個迴圈(不知道為甚麼拔掉訊號線就會timeout)
                            // Close runs Window_Closing, which stops both timers, resets every row
                            // and hides the window.
                            this.Close();
                        }
                    }
                }
                catch
                {
                    // Any exception ends the loop at once, disconnects through the Presenter and
                    // shows the connection-failure message.
                    Console.WriteLine("USB 斷線");
                    Flag = true;//先離開這個迴圈(不知道為甚麼拔掉訊號線就會timeout)
                    (DataContext as Presenter).DisConnectToDevice();
                    MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_ConnectionFailed4"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }

            }
        }
        #endregion StandardFunctionRewrote

        #region ChartFunctionRewrote

        /// <summary>
        /// 更新示波器x軸
        /// </summary>
        public void Update_Xaxis_range()
        {
            // The right edge is the timestamp taken at the start of OnTimerTick, the same key the
            // new points carry.
            chart_Xaxis.Maximum = datetime;
            // Xrange indices 0 to 5 give a window of 30 s, 1, 5, 10, 30 or 60 minutes, measured
            // back from the current time; any other index leaves Minimum as it was.
            switch (Xrange.SelectedIndex)
            {
                case 0:
                    chart_Xaxis.Minimum = System.DateTime.Now.AddSeconds(-30);
                    break;

                case 1:
                    chart_Xaxis.Minimum = System.DateTime.Now.AddMinutes(-1);
                    break;

                case 2:
                    chart_Xaxis.Minimum = System.DateTime.Now.AddMinutes(-5);
                    break;

                case 3:
                    chart_Xaxis.Minimum = System.DateTime.Now.AddMinutes(-10);
                    break;

                case 4:
                    chart_Xaxis.Minimum = System.DateTime.Now.AddMinutes(-30);
                    break;

                case 5:
                    chart_Xaxis.Minimum = System.DateTime.Now.AddMinutes(-60);
                    break;
            }
        }
        #endregion
        //----------------------------------------

        #region modeFunction

        #region Mode2：讀檔模式

        /// <summary>
        /// 讀取檔案案位置
        /// </summary>
        private void Mode2LoadFile_Click(object sender, RoutedEventArgs e)
        {
            // Picks a CSV to replay; a cancelled dialog changes nothing.
            System.Windows.Forms.OpenFileDialog SelectFile = new System.Windows.Forms.OpenFileDialog();
            SelectFile.Title = (DataContext as Presenter).Rm.GetString("OpenFile");
            SelectFile.InitialDirectory = "";
            SelectFile.Filter = "CSV files (*.csv)|*.csv";
            SelectFile.RestoreDirectory = true;

            if (SelectFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // A new file resets replay to its first data row and empties every curve,
                    // label and value before anything is read.
                    index = 1;
                    for (int i = 0; i < 16; i++)
                    {
                        (DataContext as Presenter).SerialCurve[i].Clear();
                        Series_Name[i].Text = "";
                        Series_Value[i].Text = "";
                    }
                    // Opening with FileMode.Open checks that the file exists and can be opened;
                    // any failure goes to the catch below.
                    FileStream Temp = new FileStream(SelectFile.FileName, FileMode.Open); //取得路徑
                    Temp.Close();
                    Mode2Path.Text = Path.GetFullPath(SelectFile.FileName);
                    // ReadCSV loads the whole file at once; timer2 then walks it one row per tick.
                    datalist = ReadCSV(SelectFile.FileName);
                    // Zero lines, or a header alone, leave nothing to replay, so the load is
                    // undone just as in the catch block.
                    if (datalist.Count == 0 || datalist.Count == 1)
                    {
                        datalist = null;
                        timer2.Stop();
                        Mode2ToggleButton.IsChecked = false;
                        Mode2Path.Text = "" ;
                        MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_ImportFailed"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_SuccessfulImport"), (DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
                catch (Exception e1)
                {
                    // Any read error clears datalist, which makes Mode2ToggleButton_Click refuse
                    // to start.
                    datalist = null;
                    timer2.Stop();
                    Mode2ToggleButton.IsChecked = false;
                    Mode2Path.Text = "";
                    MessageBox.Show(e1.Message, (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #region ReadWriteCSV

        /// <summary>
        /// 以行为单位读取CSV文件
        /// </summary>
        /// <param name="strFileName">CSV文件路径</param>
        public List<List<string>> ReadCSV(string strFileName)
        {
            // Each line becomes a list of its comma-separated fields, with no quote handling; a
            // line "T,1.5,2," gives four fields, the last one empty.
            List<List<string>> data = new List<List<string>>();//表格記錄區
            // ChangeExtension puts the .csv extension on the given path before reading.
            string[] lines = File.ReadAllLines(Path.ChangeExtension(strFileName, ".csv"));

            foreach (var line in lines)
            {
                data.Add(line.Split(',').OfType<string>().ToList());
            }
            return data;
        }

        #endregion ReadWriteCSV

        /// <summary>
        /// 讀取csv資料開始轉換
        /// </summary>
        private void Mode2ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Starting needs a file loaded by Mode2LoadFile_Click; without one the button is
            // unchecked again and a message is shown.
            ToggleButton temp = (ToggleButton)sender;

            //讀取Modbus位置
            if (temp.IsChecked == true)
            {
                if (datalist != null)
                {
                    //暫做法：由陣列設定篩選資料
                    for (int i = 1; i < datalist[0].Count - 1; i++)
                    {
                        // Header fields 1 to Count − 2 become labels: field 0 is the time column
                        // and the last is the empty field after the trailing comma, so "Time,A,B,"
                        // names the first two rows "A" and "B".
                        Series_Name[i - 1].Text = datalist[0][i];
                    }
                    //讀csv的Cloumn大，讓時間間隔為1s
                    timer2.Start();
                }
                else
                {
                    temp.IsChecked = false;
                    MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_SelectFile"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // Unchecking pauses replay; index keeps its value, so checking again resumes from
                // the same row.
                timer2.Stop();
            }
        }

        #region ReadCSVWithTimer
        /// <summary>
        /// 監視器更新畫面的Timer事件(讀取檔案)
        /// </summary>
        private void OnTimer2Tick(object sender, EventArgs e)
        {
            // index is the next CSV row to draw; row 0 is the header, so replay starts at 1 and
            // ends once index passes the last row.
            if (index <= datalist.Count - 1)
            {
                float temp_value;
                DateTime temp_datetime;
                // Column 0 must parse as a date and time in the current culture; the first row
                // that does not stops replay with an interruption message.
                if (DateTime.TryParse(datalist[index][0], out temp_datetime))
                {
                    //X軸
                    chart_Xaxis.Minimum = temp_datetime.AddSeconds(-30);

                    //Y軸&資訊板值更新
                    for (int i = 0; i < datalist[1].Count - 1 && i + 1 < datalist[index].Count; i++)
                    {
                        //'0' -> 初始X軸
                        if (float.TryParse(datalist[index][i + 1], out temp_value))
                        {
                            // During replay the X window is the 30 s before this row's time,
                            // whatever Xrange says; the maximum moves only when at least one cell
                            // of the row parses.
                            chart_Xaxis.Maximum = temp_datetime;
                            (DataContext as Presenter).SerialCurve[i].Add(new KeyValuePair<DateTime, float>(temp_datetime, temp_value));
                            // Columns are bounded by row 1's field count less its trailing empty
                            // field and by this row's own length; the cell's original text is
                            // shown, and a non-numeric cell adds no point.
                            Series_Value[i].Text = datalist[index][i + 1];
                        }
                    }

                    // Y is refit against chart_Xaxis.Maximum, the time of the last row drawn;
                    // index then moves on to the next row.
                    Update_Yaxis_range();
                    index++;
                }
                else
                {
                    // The curves drawn so far stay on the chart, and index still points at the row
                    // that failed.
                    timer2.Stop();
                    Mode2ToggleButton.IsChecked = false;
                    MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_DischargeInterrupt"), (DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // The message comes before the reset, while the final curves are still on screen;
                // datalist stays loaded, so replay can be started again from row 1.
                MessageBox.Show((DataContext as Presenter).Rm.GetString("Msg_ReplayCompleted"), (DataContext as Presenter).Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                timer2.Stop();
                Mode2ToggleButton.IsChecked = false;
                for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
                {
                    (DataContext as Presenter).SerialCurve[i].Clear();
                    Series_Name[i].Text = "";
                    Series_Value[i].Text = "";
                    Series_Modbus[i].SelectedIndex = 0;
                    Series_Canbus[i].SelectedIndex = -1;
                    Series_Channel[i].SelectedIndex = -1;
                    Series_Register[i].SelectedIndex = -1;
                    index = 1;
                }
            }
        }
        #endregion ReadCSVWithTimer

        #endregion Mode2：讀檔模式

        #region Cancel

        /// <summary>
        /// 按下「取消」，即可清除曲線上所有資料，回到初始時間軸狀態。
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Returns replay to its start and normal speed while keeping the loaded file.
            index = 1;

            timer2.Stop();
            // The interval is reset here because unchecking the speed buttons in code raises no
            // Click, so their own reset branches do not run.
            timer2.Interval = TimeSpan.FromMilliseconds(1000);

            Mode2ToggleButton.IsChecked = false;//直接取消讀檔

            //復位velociy舊設定
            tenfold.IsChecked = false;
            twentyfold.IsChecked = false;
            fullfold.IsChecked = false;
            //---

            for (int i = 0; i < (DataContext as Presenter).SerialCurve.Count; i++)
            {
                (DataContext as Presenter).SerialCurve[i].Clear();
                Series_Name[i].Text = "";
                Series_Value[i].Text = "";
                Series_Modbus[i].SelectedIndex = 0;
                Series_Canbus[i].SelectedIndex = -1;
                Series_Channel[i].SelectedIndex = -1;
                Series_Register[i].SelectedIndex = -1;
                index = 1;
            }

            GC.Collect();//垃圾回收
            GC.WaitForPendingFinalizers();
        }
        #endregion Cancel

        #region VelocityOfProgress

        /// <summary>
        /// Use ten fold speed to read csv file.
        /// </summary>
        private void tenfold_Click(object sender, RoutedEventArgs e)
        {
            // Each speed button sets timer2's interval; 100 ms here means ten rows per second
            // against the normal 1000 ms, and the other two buttons are unchecked so one speed
            // applies at a time.
            ToggleButton temp = (ToggleButton)sender; 
            if (temp.IsChecked == true)
            {
                twentyfold.IsChecked = false;
                fullfold.IsChecked = false;
                timer2.Interval = TimeSpan.FromMilliseconds(100);//設定timer更新畫面的間隔時間
            }
            else
            {
                // Unchecking the active speed returns to one row per second.
                timer2.Interval = TimeSpan.FromMilliseconds(1000);//復位
            }
        }
        /// <summary>
        /// Use twenty fold speed to read csv file.
        /// </summary>
        private void twentyfold_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton temp = (ToggleButton)sender;
            if (temp.IsChecked == true)
            {
                tenfold.IsChecked = false;
                fullfold.IsChecked = false;
                // 50 ms gives twenty rows per second.
                timer2.Interval = TimeSpan.FromMilliseconds(50);//設定timer更新畫面的間隔時間
            }
            else
            {
                timer2.Interval = TimeSpan.FromMilliseconds(1000);//復位
            }
        }
        /// <summary>
        /// Use fast speed to read csv file.
        /// </summary>
        private void fullfold_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton temp = (ToggleButton)sender;
            if (temp.IsChecked == true)
            {
                tenfold.IsChecked = false;
                twentyfold.IsChecked = false;
                // 10 ms asks for a hundred rows per second.
                timer2.Interval = TimeSpan.FromMilliseconds(10);//設定timer更新畫面的間隔時間
            }
            else
            {
                timer2.Interval = TimeSpan.FromMilliseconds(1000);//復位
            }
        }
        #endregion VelocityOfProgress

        #endregion modeFunction

        #region 監視器Y座標範圍函式

        /// <summary>
        /// 計算Y軸最大值、最小值。
        /// </summary>
        public float[] Calculate(ObservableCollection<KeyValuePair<DateTime,float>> temp,int mode)
        {
            // Returns {min, max} of one curve over the window chosen by mode, counting the last
            // point before the window as well as every point in it.
            float[] solution = new float[2];//-->return值
            float min;
            float max;
            List<float> undated = new List<float>();//不更新時間區間值
            List<float> allvalue = new List<float>();//所有符合條件數值

            //當選定時間區間時，於X軸指定時間點範圍(過去)查詢其中符合條件的值並以陣列簡略表示。
            //陣列的第一個位置是符合條件的最初「座標點」(其餘為後到時間)之「索引值」。
            int index;
            // Finds the last point older than the start of the chosen window. The window ends at
            // the X axis maximum, the latest poll or, during replay, the latest row drawn. The
            // range combo's modes 4 and 5 (30 and 60 minutes) share the last branch.
            DateTime end = chart_Xaxis.Maximum.Value;
            // Trace for mode 0: points at 0, 10, 20 and 50 s with end at 50 s give a start of 20
            // s; the points before it are at 0 and 10 s, the last is at 10 s with index 1, so the
            // range is taken over 10, 20 and 50 s.
            if (mode== 0)
            {
                //此mode為：顯示區間(30秒)
                index = temp.IndexOf(temp.Where(x => DateTime.Compare(x.Key, end.AddSeconds(-30)) < 0).LastOrDefault());
            }
            else if(mode == 1)
            {
                //此mode為：顯示區間(60秒)
                index = temp.IndexOf(temp.Where(x => DateTime.Compare(x.Key, end.AddMinutes(-1)) < 0).LastOrDefault());
            }
            else if(mode == 2)
            {
                //此mode為：顯示區間(5分鐘)
                index = temp.IndexOf(temp.Where(x => DateTime.Compare(x.Key, end.AddMinutes(-5)) < 0).LastOrDefault());
            }
            else
            {
                //此mode為：顯示區間(10分鐘、30分鐘、60分鐘)
                index = temp.IndexOf(temp.Where(x => DateTime.Compare(x.Key, end.AddMinutes(mode == 4 ? -30 : mode == 5 ? -60 : -10)) < 0).LastOrDefault());
            }

            //條件成立並且所有點均在區間數值內
            if (index != -1)
            {
                // index is -1 when no point is older than the window start, since LastOrDefault
                // then yields a default pair that is not in the collection, unless a point has
                // DateTime.MinValue and value 0; the else branch then uses the whole curve.
                foreach (var v in temp.Skip(index).Take(temp.Count - index + 1))
                {
                    //此部份紀錄特定時間顯示區間內的值
                    undated.Add(v.Value);
                    allvalue.Add(v.Value);
                }
                //取得在顯示時間區間內的最小值與最大值。
                min = undated.Min();
                max = undated.Max();
            }
            else
            {
                //取得顯示時間區間外的最小值與最大值
                min = temp.Min(x => x.Value);
                max = temp.Max(x => x.Value);
            }

            // solution[0] is the minimum and solution[1] the maximum; Update_Yaxis_range reads
            // them in that order.
            solution[0] = min;
            solution[1] = max;
            return solution;
        }

        /// <summary>
        /// 更新示波器y軸
        /// </summary>
        public void Update_Yaxis_range()
        {
            // Collects one min and one max from each visible, non-empty curve; SeriesN's IsVisible
            // gates SerialCurve[N].
            List<float> allvalue_min = new List<float>();
            List<float> allvalue_max = new List<float>();

            //condition1
            if (Series0.IsVisible)
            {
                // A curve whose toggle collapsed it has IsVisible false and does not affect the Y
                // range, even if it holds data.
                if ((DataContext as Presenter).SerialCurve[0].Count != 0)
                {
                    // Xrange's index is passed as Calculate's mode, so both axes use the same
                    // window length.
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[0], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition2
            if (Series1.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[1].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[1], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition3
            if (Series2.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[2].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[2], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition4
            if (Series3.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[3].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[3], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition5
            if (Series4.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[4].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[4], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition6
            if (Series5.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[5].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[5], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition7
            if (Series6.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[6].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[6], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition8
            if (Series7.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[7].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[7], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition9
            if (Series8.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[8].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[8], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition10
            if (Series9.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[9].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[9], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition11
            if (Series10.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[10].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[10], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition12
            if (Series11.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[11].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[11], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition13
            if (Series12.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[12].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[12], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition14
            if (Series13.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[13].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[13], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition15
            if (Series14.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[14].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[14], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            //condition16
            if (Series15.IsVisible)
            {
                if ((DataContext as Presenter).SerialCurve[15].Count != 0)
                {
                    float[] max_min_array = Calculate((DataContext as Presenter).SerialCurve[15], Xrange.SelectedIndex);
                    allvalue_min.Add(max_min_array[0]);
                    allvalue_max.Add(max_min_array[1]);
                }
            }
            // With no visible data the axis keeps its previous range.
            if (allvalue_max.Count != 0 && allvalue_min.Count != 0)
            {
                // The overall max and min across curves feed CalculateYrange, e.g. curves spanning
                // 10–20 and 15–40 give 40 and 10.
                CalculateYrange(allvalue_max.Max(), allvalue_min.Min());
            }
        }

        /// <summary>
        /// 計算Y軸範圍
        /// </summary>
        /// <param name="max_value">目前圖形中的所有數值中的最大值</param>
        /// <param name="min_value">目前圖形中的所有數值中的最小值</param>
        public void CalculateYrange(Single max_value, Single min_value)
        {
            // height scales with the primary screen width: 23 × 1920 / 81 ≈ 545.2 for a
            // 1920-pixel-wide screen, leaving numericRange ≈ 525.2.
            float height = 23 * screenWidth / 81;//前者為圖表原度，後者為解析度寬度
            float range = max_value - min_value;//最大值、最小值的值域
            float numericRange = height - 20;//(SeriesCurve最大值與最小值倍數差)
            bool multi = false;

            float multiple;//x倍數[1*10^x]
            // Two cases: a data range below numericRange gets a zoom factor counting down from 10,
            // a larger one gets a divisor counting up from 1, each stopping at the first value
            // whose scaled range fits numericRange.
            if (range < numericRange)//SeriesCurve的值域小於可視值域 
            {       
                //假設numericRangeY軸為5000時，小於可視範圍(2倍數)
                multiple = 10;

                // Example with numericRange 525.2 and range 100: 1000, 900, 800, 700 and 600
                // exceed it, 500 fits, so multiple is 5; a flat curve with range 0 keeps 10.
                while (range * multiple > (numericRange))
                {
                    //判斷隨機數字有幾位數
                    multiple = multiple - 1;
                }
                multi = false;
            }
            else
            {
                multiple = 1;
                // Example with range 1000: 1000 / 1 exceeds 525.2 and 1000 / 2 = 500 fits, so
                // multiple is 2; the loop runs once for each step the divisor takes.
                while (range / multiple > (numericRange))
                {
                    multiple = multiple + 1;
                }
                multi = true;
            }

            // Half the height is the base half-span of the axis, about 272.6 in the 1920 example.
            float Max_Yaxis = height / 2;//軸上的最大值

            // The axis is centred on the midpoint of the data's max and min.
            float tempmax_value = (max_value + min_value) / 2;//SeriesCurve最大值、最小值1/2的值

            //EX：假設numericRange為-10 ~ 10，則每3個值為一單位(三倍數)

            //依SeriesCurve的最大值、最小值為依據更新Y軸區間範圍
            double newY_min;
            // Range 100 with multiple 5: half-span 272.6 / 5 ≈ 54.5, so data from 0 to 100
            // (midpoint 50) gets about −4.5 to 104.5; range 1000 with multiple 2 gets a half-span
            // of about 545.2 around its midpoint.
            if (multi)
            {
                newY_min = tempmax_value - (Max_Yaxis * multiple);
            }
            else
            {
                newY_min = tempmax_value - (Max_Yaxis / multiple);
            }

            //處理新Y軸的最大值、最小值
            double newY_max = tempmax_value * 2 - newY_min;

            //Min一直變化,Max不變化
            if (newY_max < chart_Yaxis.Minimum)
            {
                // The order of the two assignments keeps Minimum no greater than Maximum at every
                // step: when the new range lies wholly below the current minimum, Minimum is
                // lowered first; otherwise Maximum is set first.
                chart_Yaxis.Minimum = (float)(newY_min);
                chart_Yaxis.Maximum = (float)(tempmax_value * 2 - newY_min);
            }
            else
            {
                chart_Yaxis.Maximum = (float)(tempmax_value * 2 - newY_min);
                chart_Yaxis.Minimum = (float)(newY_min);
            }
        }
        #endregion 監視器Y座標範圍函式

        /// <summary>
        /// 自訂：選擇「要顯示的座標軸」
        /// </summary>
        private void SeriesCurve_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag "0" to "15" picks the chart series: checked shows it, unchecked
            // collapses it, which also takes it out of Y scaling in Update_Yaxis_range; other tags
            // do nothing.
            ToggleButton btn = (ToggleButton)sender;
            if (btn.IsChecked == true)
            {
                switch (btn.Tag.ToString())
                {
                    case "0":
                        Series0.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "1":
                        Series1.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "2":
                        Series2.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "3":
                        Series3.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "4":
                        Series4.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "5":
                        Series5.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "6":
                        Series6.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "7":
                        Series7.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "8":
                        Series8.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "9":
                        Series9.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "10":
                        Series10.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "11":
                        Series11.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "12":
                        Series12.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "13":
                        Series13.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "14":
                        Series14.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case "15":
                        Series15.Visibility = System.Windows.Visibility.Visible;
                        break;
                    
                    default:
                        break;
                }
            }
            else
            {
                // Collapsing only hides the curve; OnTimerTick keeps adding points to its
                // SerialCurve, so checking the button again shows the history gathered meanwhile.
                switch (btn.Tag.ToString())
                {
                    case "0":
                        Series0.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "1":
                        Series1.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "2":
                        Series2.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "3":
                        Series3.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "4":
                        Series4.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "5":
                        Series5.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "6":
                        Series6.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "7":
                        Series7.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "8":
                        Series8.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "9":
                        Series9.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "10":
                        Series10.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "11":
                        Series11.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "12":
                        Series12.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "13":
                        Series13.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "14":
                        Series14.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    case "15":
                        Series15.Visibility = System.Windows.Visibility.Collapsed;
                        break;

                    default:
                        break;
                }
            }

        }
    }
}
