/*
 * Commands for the model-code settings view edit the station chosen by SelectedStation: its DTM
 * entry in _device.dt_model, the units in that entry's m_list, the DTCollection2 and DTCollection3
 * grid lists, and the project tree whose root InitTreeNode creates. For the station and its DTM_N
 * units they also change the register map and values on myPort. Each station owns 65536 shorts of
 * the map at (station - 1) * 65536, split into 16 slots of 4096 indexed by CAN id. Edit_DTM_N and
 * Edit_DTM_IO only record a unit and set ReviseCanbusRequest; the next Add_DTM_N or Add_DTM_IO
 * then replaces that unit and clears the flag.
 */
using FENVELIX.Models;
using DtmGenApiDotNet;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FENVELIX.ViewModels
{
    public partial class Presenter : ObservableObject
    {
        #region 修改DTM_R
        /// <summary>
        /// Each read of the property builds a new DelegateCommand2. The parameter is a list of six
        /// items: the station number as text, then channel count, model code, transmit type,
        /// extended type A and extended type B, matching the casts below. Keeping the station
        /// number only rewrites the DTM fields. A new number that no other station uses also
        /// renames the tree node and moves the map block. A number already taken by another station
        /// is refused.
        /// </summary>
        public ICommand Edit2_DTM_R
        {
            get
            {
                return new DelegateCommand2(obj =>
                {
                    // 查看DTM_R内容是否合法
                    var Edit_DTM_R = obj as List<object>;
                    // The station address must be an integer from 1 to 247 with no spaces. When it
                    // fails, a warning is shown and nothing is changed.
                    if ((int.TryParse((String)Edit_DTM_R[0], out int num) && (int.Parse((String)Edit_DTM_R[0]) <= 247) && (int.Parse((String)Edit_DTM_R[0]) >= 1)) && (!((String)Edit_DTM_R[0]).Contains(" ")))
                    {
                        // The 0 is overwritten at once by FindIndex, which returns -1 when no
                        // entry has ModBusID equal to SelectedStation; every later step indexes
                        // and casts dt_model[lastmatched], so the selected station must exist in
                        // dt_model and be a DTM.
                        int lastmatched = 0;
                        lastmatched = _device.dt_model.FindIndex(x => x.ModBusID == SelectedStation);
                        // Same number as the current station: only the DTM fields, the tree node
                        // and the channel periods are touched, and the map block stays where it
                        // is.
                        if (SelectedStation == int.Parse((String)Edit_DTM_R[0]))
                        {
                            // modelcode 中有用的参数为modbus，ChannelNumber，ModelCode
                            ((DTM)_device.dt_model[lastmatched]).ChannelNumber = (int)Edit_DTM_R[1];
                            ((DTM)_device.dt_model[lastmatched]).ModelCode = (String)Edit_DTM_R[2];
                            ((DTM)_device.dt_model[lastmatched]).TransmitType = (int)Edit_DTM_R[3];
                            ((DTM)_device.dt_model[lastmatched]).ExtendTypeA = (int)Edit_DTM_R[4];
                            ((DTM)_device.dt_model[lastmatched]).ExtendTypeB = (int)Edit_DTM_R[5];
                            // Appending the same reference and then removing its first occurrence,
                            // still at lastmatched, moves the edited DTM to the end of dt_model,
                            // e.g. [A, B, C] with B edited becomes [A, C, B]; lastmatched is not
                            // used to index the list after this pair.
                            _device.dt_model.Add(_device.dt_model[lastmatched]);
                            _device.dt_model.Remove(_device.dt_model[lastmatched]);
                            // 记录DRM_R图框的修改结果
                            DtmR_ModelCode = (String)Edit_DTM_R[2];
                            // The station node is looked up by its ContentId, the station number
                            // as text, then taken out of PROJECT_ROOT_NODE and inserted back as
                            // the same object with its children intact.
                            MyNodeViewModel node1 = GetItem(SelectedStation.ToString());
                            Remove("PROJECT_ROOT_NODE", SelectedStation.ToString());
                            Insert("PROJECT_ROOT_NODE", node1);
                            // ModbusAddress takes the station as two uppercase hex digits, e.g. 10
                            // gives "0A" and 247 gives "F7"; it is set ahead of the selector and
                            // period writes that follow.
                            myPort.ModbusAddress = string.Format("{0:X2}", SelectedStation);
                            // DTM_Selector is 0 here, whereas the DTM_N commands set it to the
                            // unit's CAN id, 1 to 15.
                            myPort.Enum["DTM_Selector"].ValueInt16 = 0;
                            // 是否更改前4个通道的传输时间
                            if ((int)Edit_DTM_R[4] == 1)
                            {
                                // Each pass selects one channel with Channel_Selector and then
                                // writes OUT1_period, so the selector write must come first;
                                // ExtendTypeA equal to 1 gives channels 0 to 3 a value of 20, any
                                // other value gives 5.
                                for (short i = 0; i < 4; i++)
                                {
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 20;
                                }
                            }
                            else
                            {
                                for (short i = 0; i < 4; i++)
                                { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 5;
                                }
                            }
                            // 是否更改后4个通道的传输时间
                            if ((int)Edit_DTM_R[5] == 1)
                            {
                                // Same pattern for channels 4 to 7, driven by ExtendTypeB: 1 gives
                                // 20, anything else gives 5.
                                for (short i = 4; i < 8; i++)
                                {
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 20;
                                }
                            }
                            else
                            {
                                for (short i = 4; i < 8; i++)
                                { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 5;
                                }
                            }
                            // Channel_Selector is put back to 0 so it does not stay on channel 7
                            // after the loops.
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            MessageBox.Show(Rm.GetString("Msg_SuccessfullyModified"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (_device.dt_model.Find(x => x.ModBusID == int.Parse((String)Edit_DTM_R[0])) == null)
                        { // 并且修改的Station #不能之前项目中的地址重复
                            //修改Property Station#
                            _device.dt_model[lastmatched].ModBusID = int.Parse((String)Edit_DTM_R[0]);
                            ((DTM)_device.dt_model[lastmatched]).ChannelNumber = (int)Edit_DTM_R[1];
                            ((DTM)_device.dt_model[lastmatched]).ModelCode = (String)Edit_DTM_R[2];
                            ((DTM)_device.dt_model[lastmatched]).TransmitType = (int)Edit_DTM_R[3];
                            ((DTM)_device.dt_model[lastmatched]).ExtendTypeA = (int)Edit_DTM_R[4];
                            ((DTM)_device.dt_model[lastmatched]).ExtendTypeB = (int)Edit_DTM_R[5];
                            // Same move-to-end step as in the branch above, done after ModBusID
                            // has already been changed.
                            _device.dt_model.Add(_device.dt_model[lastmatched]);
                            _device.dt_model.Remove(_device.dt_model[lastmatched]);
                            // 记录DRM_R图框的修改结果
                            DtmR_ModelCode = (String)Edit_DTM_R[2];
                            //修改节点SelectedStation -> Edit_DTM_R[0]
                            MyNodeViewModel node1 = GetItem(SelectedStation.ToString());
                            // The node is detached first and edited while out of the tree: its
                            // ContentId, its Name and the ContentIds of its first two children
                            // take the new number, e.g. "DEVICE#3" becomes "DEVICE#12"; the node
                            // must have at least two children.
                            Remove("PROJECT_ROOT_NODE", SelectedStation.ToString());
                            node1.ContentId = (String)Edit_DTM_R[0];
                            node1.Name = "Station #" + (String)Edit_DTM_R[0];
                            node1.Nodes[0].ContentId = "DEVICE#" + (String)Edit_DTM_R[0];
                            node1.Nodes[1].ContentId = "Parameter#" + (String)Edit_DTM_R[0];
                            // Each child of the Parameter node has the text between the first '#'
                            // and the first '-' of its ContentId replaced, e.g.
                            // "SettingParameter#3-5" becomes "SettingParameter#12-5" when station
                            // 3 becomes 12. Its Name has the text between the first space and the
                            // first '-' replaced the same way. Each ContentId must hold a '#'
                            // before a '-', and each Name a space before a '-'.
                            for (int i = 0; i < node1.Nodes[1].Nodes.Count(); i++)
                            {
                                int start = node1.Nodes[1].Nodes[i].ContentId.IndexOf("#");
                                int endl = node1.Nodes[1].Nodes[i].ContentId.IndexOf("-");
                                int start1 = node1.Nodes[1].Nodes[i].Name.IndexOf(" ");
                                int endl1 = node1.Nodes[1].Nodes[i].Name.IndexOf("-");
                                node1.Nodes[1].Nodes[i].ContentId = node1.Nodes[1].Nodes[i].ContentId.Remove(start + 1, endl - start - 1);
                                node1.Nodes[1].Nodes[i].ContentId = node1.Nodes[1].Nodes[i].ContentId.Insert(start + 1, (String)Edit_DTM_R[0]);
                                node1.Nodes[1].Nodes[i].Name = node1.Nodes[1].Nodes[i].Name.Remove(start1 + 1, endl1 - start1 - 1);
                                node1.Nodes[1].Nodes[i].Name = node1.Nodes[1].Nodes[i].Name.Insert(start1 + 1, (String)Edit_DTM_R[0]);
                            }
                            Insert("PROJECT_ROOT_NODE", node1);
                            //修改数据结构Map内容
                            short[] i_map = new short[65536];
                            Array.Copy(myPort.Map, (SelectedStation - 1) * 65536, i_map, 0, 65536);
                            SelectedStation = int.Parse((String)Edit_DTM_R[0]);
                            myPort.SetMapMember((SelectedStation - 1) * 65536, i_map);

                            // SelectedStation now holds the new number, so the address and channel
                            // writes go to the renamed station.
                            myPort.ModbusAddress = string.Format("{0:X2}", SelectedStation);
                            myPort.Enum["DTM_Selector"].ValueInt16 = 0;
                            // 是否更改前4个通道的传输时间
                            if ((int)Edit_DTM_R[4] == 1)
                            {
                                for (short i = 0; i < 4; i++)
                                {
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 20;
                                }
                            }
                            else
                            {
                                for (short i = 0; i < 4; i++)
                                { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 5;
                                }
                            }
                            // 是否更改后4个通道的传输时间
                            if ((int)Edit_DTM_R[5] == 1)
                            {
                                for (short i = 4; i < 8; i++)
                                {
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 20;
                                }
                            }
                            else
                            {
                                for (short i = 4; i < 8; i++)
                                { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                    myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                    myPort.Float["OUT1_period"].ValueDouble = 5;
                                }
                            }
                            myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                            MessageBox.Show(Rm.GetString("Msg_SuccessfullyModified"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            // Reached when another entry already uses the requested number;
                            // nothing has been changed at this point.
                            MessageBox.Show(Rm.GetString("Msg_ModificationFailed1") + int.Parse((String)Edit_DTM_R[0]) + Rm.GetString("Msg_Repeat"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Rm.GetString("Msg_ValidStation1"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                });
            }
        }
        #endregion
        #region 添加和删除 DTM_N
        /// <summary>
        /// Grid source for the DTM_N units of the selected station; replacing the whole collection
        /// raises DTCollection2 so bindings see the new instance, while Add and Remove on it notify
        /// through ObservableCollection.
        /// </summary>
        public ObservableCollection<DTM_N> DTCollection2
        {
            get
            {
                return _DTCollection2;
            }
            set
            {
                _DTCollection2 = value;
                RaisePropertyChangedEvent("DTCollection2");
            }
        }
        /// <summary>
        /// The parameter list holds the CAN id as text, the model code and three integers passed to
        /// the DTM_N constructor in order; the fourth and fifth items also choose the periods of
        /// channels 0 to 3 and 4 to 7. The same command either adds a unit or, after Edit_DTM_N,
        /// replaces the unit being edited.
        /// </summary>
        public ICommand Add_DTM_N
        {
            get
            {
                return new DelegateCommand2(obj =>

                {
                    var Add_N1 = obj as List<object>;
                    bool num = int.TryParse((String)Add_N1[0], out int canbus1);
                    int lastmatched = _device.dt_model.FindIndex(x => x.ModBusID == SelectedStation);
                    // Accepted ids are 1 to 15. int.TryParse alone allows surrounding spaces,
                    // which the Contains check rejects, so " 3" fails while "3" passes.
                    if (num && (int.Parse((String)Add_N1[0]) > 0 && int.Parse((String)Add_N1[0]) < 16) && (!((String)Add_N1[0]).Contains(" ")))
                    {
                        int canbus = int.Parse((String)Add_N1[0]);
                        // ReviseCanbusRequest is set by Edit_DTM_N and Edit_DTM_IO. When Edit_DTM_N
                        // set it (DTMIO_originalType cleared), this command replaces the edited unit
                        // instead of adding one.
                        if (ReviseCanbusRequest == false || DTMIO_originalType != null)
                        {
                            // Only DTM_N entries are counted, since DTM_IO units share m_list; the
                            // limit below refuses the eighth, so a station holds at most seven
                            // DTM_N units.
                            int canCount = ((DTM)_device.dt_model[lastmatched]).m_list.Count;
                            int numberN = 0;
                            for (int i = 0; i < canCount; i++)
                            {
                                if (((DTM)_device.dt_model[lastmatched]).m_list[i] is DTM_N)
                                {
                                    numberN++;
                                }
                            }
                            if (numberN < 7)
                            {
                                // The CAN id must be unused by other DTM_N units of this station;
                                // DTM_IO entries with the same id do not block it.
                                if (((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == canbus) & (x is DTM_N)) == null)
                                {
                                    ((DTM)_device.dt_model[lastmatched]).m_list.Add(new DTM_N(canbus, (String)Add_N1[1], (int)Add_N1[2], (int)Add_N1[3], (int)Add_N1[4]));
                                    // 添加其中的DTM_N部分固件  100+0x A002`0x 1002`0x 0100<-

                                    //---------------------------------------针对固件进行修改
                                    Array.Copy(DefaultMap, 0, _device.map, (SelectedStation - 1) * 65536 + canbus * 4096, 4096);
                                    // The unit's 4096-short slot starts at (station - 1) * 65536 +
                                    // canbus * 4096, e.g. station 2 and CAN id 3 give 65536 +
                                    // 12288 = 77824; DefaultMap is copied into _device.map there
                                    // and also handed to myPort, so both start from the same
                                    // defaults.
                                    myPort.SetMapMember((SelectedStation - 1) * 65536 + canbus * 4096, DefaultMap);

                                    // A second DTM_N is created for the grid, so the grid row and
                                    // the m_list entry are separate objects that these commands
                                    // update side by side.
                                    DTCollection2.Add(new DTM_N(canbus, (String)Add_N1[1], (int)Add_N1[2], (int)Add_N1[3], (int)Add_N1[4]));
                                    ConfigureDTMNNodes(SelectedStation, canbus);
                                    myPort.ModbusAddress = string.Format("{0:X2}", SelectedStation);
                                    // DTM_Selector takes the CAN id ahead of the period writes;
                                    // the fourth item controls channels 0 to 3 and the fifth
                                    // channels 4 to 7, with 1 giving 20 and any other value 5.
                                    myPort.Enum["DTM_Selector"].ValueInt16 = (short)canbus;
                                    if ((int)Add_N1[3] == 1)
                                    {
                                        for (short i = 0; i < 4; i++)
                                        {
                                            myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                            myPort.Float["OUT1_period"].ValueDouble = 20;
                                        }
                                    }
                                    else
                                    {
                                        for (short i = 0; i < 4; i++)
                                        { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                            myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                            myPort.Float["OUT1_period"].ValueDouble = 5;
                                        }
                                    }
                                    // 是否更改后4个通道的传输时间
                                    if ((int)Add_N1[4] == 1)
                                    {
                                        for (short i = 4; i < 8; i++)
                                        {
                                            myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                            myPort.Float["OUT1_period"].ValueDouble = 20;
                                        }
                                    }
                                    else
                                    {
                                        for (short i = 4; i < 8; i++)
                                        { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                            myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                            myPort.Float["OUT1_period"].ValueDouble = 5;
                                        }
                                    }
                                    myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                    MessageBox.Show(Rm.GetString("Msg_AddedSuccess1") + " " + SelectedStation + "-" + canbus, Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                                else
                                {
                                    // Reached when another DTM_N of this station has the same id;
                                    // nothing has been changed.
                                    MessageBox.Show(Rm.GetString("Msg_AddFailure1") + " " + canbus + " " + Rm.GetString("Msg_Repeat"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                            else
                            {
                                // Reached when seven DTM_N units already exist on this station.
                                MessageBox.Show(Rm.GetString("Msg_AddFailure2"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            // ReviseCanBus寻找的是地址没有被更换的情况
                            if ((canbus == DTMN_originalCanbus) | (((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == canbus) & (x is DTM_N)) == null))
                            {
                                // Replace path, taken when the id is unchanged or free among DTM_N
                                // units. The old entry is found by DTMN_originalCanbus, removed,
                                // and a new DTM_N appended, so the unit moves to the end of
                                // m_list. The grid row is swapped the same way, and Single
                                // requires exactly one row with the old id.
                                int originalVectorposition = ((DTM)_device.dt_model[lastmatched]).m_list.FindIndex(x => (x.CanBusID == DTMN_originalCanbus) & (x is DTM_N));
                                ((DTM)_device.dt_model[lastmatched]).m_list.Remove(((DTM)_device.dt_model[lastmatched]).m_list[originalVectorposition]);
                                ((DTM)_device.dt_model[lastmatched]).m_list.Add(new DTM_N(canbus, (String)Add_N1[1], (int)Add_N1[2], (int)Add_N1[3], (int)Add_N1[4]));
                                DTCollection2.Remove(DTCollection2.Where(x => x.CanBusID == DTMN_originalCanbus).Single());
                                DTCollection2.Add(new DTM_N(canbus, (String)Add_N1[1], (int)Add_N1[2], (int)Add_N1[3], (int)Add_N1[4]));

                                //重新配置设备树，需要有对应配置DTMN的节点函数ConfigureDTMNNodes
                                Remove("Parameter#" + SelectedStation, "SettingParameter#" + SelectedStation + "-" + DTMN_originalCanbus);
                                // The old SettingParameter node, named from the station and the
                                // old id, is removed just before this call with the new id.
                                ConfigureDTMNNodes(SelectedStation, canbus);

                                //修改固件，可以完整保留修改前数值
                                short[] s_map = new short[4096];
                                // The old slot is copied out of myPort.Map and written into the
                                // new slot, so the unit keeps its register values when its id
                                // changes; with an unchanged id the slot is written back onto
                                // itself.
                                Array.Copy(myPort.Map, (SelectedStation - 1) * 65536 + DTMN_originalCanbus * 4096, s_map, 0, 4096);
                                myPort.SetMapMember((SelectedStation - 1) * 65536 + canbus * 4096, s_map);

                                myPort.ModbusAddress = string.Format("{0:X2}", SelectedStation);
                                // Same selector and period writes as the add path, now for the new
                                // id.
                                myPort.Enum["DTM_Selector"].ValueInt16 = (short)canbus;
                                if ((int)Add_N1[3] == 1)
                                {
                                    for (short i = 0; i < 4; i++)
                                    {
                                        myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                        myPort.Float["OUT1_period"].ValueDouble = 20;
                                    }
                                }
                                else
                                {
                                    for (short i = 0; i < 4; i++)
                                    { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                        myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                        myPort.Float["OUT1_period"].ValueDouble = 5;
                                    }
                                }
                                // 是否更改后4个通道的传输时间
                                if ((int)Add_N1[4] == 1)
                                {
                                    for (short i = 4; i < 8; i++)
                                    {
                                        myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                        myPort.Float["OUT1_period"].ValueDouble = 20;
                                    }
                                }
                                else
                                {
                                    for (short i = 4; i < 8; i++)
                                    { // 添加完单元后，对于的CAN channel 分配默认为5ms
                                        myPort.Enum["Channel_Selector"].ValueInt16 = i;
                                        myPort.Float["OUT1_period"].ValueDouble = 5;
                                    }
                                }
                                myPort.Enum["Channel_Selector"].ValueInt16 = 0;
                                MessageBox.Show(Rm.GetString("Msg_SuccessfullyModified"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                // Reached when the new id is already used by a different DTM_N of
                                // this station.
                                MessageBox.Show(Rm.GetString("Msg_ModificationFailed2") + " " + canbus + " " + Rm.GetString("Msg_Repeat"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        // Any id text outside 1 to 15 or holding a space ends here, in add and
                        // replace mode alike.
                        MessageBox.Show(Rm.GetString("Msg_ValidStation2"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    // The flag is cleared after every outcome, failures included, so replace mode
                    // covers one Add call only; the next Add adds a new unit unless Edit_DTM_N or
                    // Edit_DTM_IO runs again first.
                    ReviseCanbusRequest = false;
                });
            }
        }//添加 DTM_N 部分工具
        /// <summary>
        /// The parameter is the CAN id as an int. The unit is removed from m_list, from the grid
        /// and from the tree under Parameter#station.
        /// </summary>
        public ICommand Delete_DTM_N
        {
            get
            {
                return new DelegateCommand2(obj =>
                {
                    int lastmatched = _device.dt_model.FindIndex(x => x.ModBusID == SelectedStation);
                    DTM_M findList = ((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == (int)obj) & (x is DTM_N));
                    ((DTM)_device.dt_model[lastmatched]).m_list.Remove(findList);
                    // Single throws unless exactly one grid row has this id.
                    DTCollection2.Remove(DTCollection2.Where(x => x.CanBusID == (int)obj).Single());
                    // 从项目树Parameter中移除对应的节点
                    Remove("Parameter#" + SelectedStation, "SettingParameter#" + SelectedStation + "-" + obj.ToString());
                    MessageBox.Show("DTM_N " + SelectedStation + "-" + obj.ToString() + " " + Rm.GetString("Msg_SuccessfullyRemoved"));
                });
            }
        }
        /// <summary>
        /// Only loads the chosen unit into the Modelcodesetting2 fields and records its id; nothing
        /// is changed until Add_DTM_N runs with the replace flag set.
        /// </summary>
        public ICommand Edit_DTM_N
        {
            get
            {
                return new DelegateCommand2(obj =>
                {
                    DTM_N find_1 = DTCollection2.Where(x => x.CanBusID == (int)obj).Single();
                    Modelcodesetting2_canbus = find_1.CanBusID.ToString();
                    Modelcodesetting2_channel = find_1.ChannelNumber;
                    Modelcodesetting2_extendA = find_1.ExtendTypeA;
                    Modelcodesetting2_extendB = find_1.ExtendTypeB;
                    DTMN_originalCanbus = find_1.CanBusID;
                    // A null DTMIO_originalType marks the pending edit as a DTM_N edit: Add_DTM_N
                    // then replaces, while Add_DTM_IO stays in add mode.
                    DTMIO_originalType = null;
                    ReviseCanbusRequest = true;
                });
            }
        }
        #endregion

        #region 模块修改
        /// <summary>
        /// Grid source for the DTM_IO units of the selected station, raising DTCollection3 when the
        /// collection itself is replaced.
        /// </summary>
        public ObservableCollection<DTM_IO> DTCollection3
        {
            get
            {
                return _DTCollection3;
            }
            set
            {
                _DTCollection3 = value;
                RaisePropertyChangedEvent("DTCollection3");
            }
        }//这个作用是将数值显示到datagrid上
        /// <summary>
        /// The parameter list holds the CAN id as text, the model code and one integer for the
        /// DTM_IO constructor. Unlike Add_DTM_N, only m_list and the grid change: no map slot, tree
        /// node or myPort value is written.
        /// </summary>
        public ICommand Add_DTM_IO
        {
            get
            {
                return new DelegateCommand2(path =>
                {
                    var Add_IO1 = path as List<object>;
                    bool num = int.TryParse((String)Add_IO1[0], out int canbus1);
                    int lastmatched = _device.dt_model.FindIndex(x => x.ModBusID == SelectedStation);
                    // Same 1 to 15 id rule as in Add_DTM_N.
                    if (num && (int.Parse((String)Add_IO1[0]) > 0 && int.Parse((String)Add_IO1[0]) < 16) && (!((String)Add_IO1[0]).Contains(" ")))
                    {
                        int canbus = int.Parse((String)Add_IO1[0]);
                        // Add mode unless the pending edit came from Edit_DTM_IO, which leaves
                        // DTMIO_originalType non-null.
                        if (ReviseCanbusRequest == false || DTMIO_originalType == null)
                        {
                            int canCount = ((DTM)_device.dt_model[lastmatched]).m_list.Count;
                            int numberDTM_IO = 0;
                            for (int i = 0; i < canCount; i++)
                            {
                                if (((DTM)_device.dt_model[lastmatched]).m_list[i] is DTM_IO)
                                {
                                    numberDTM_IO++;
                                }
                            }
                            // At most eight DTM_IO units per station; DTM_N entries are not
                            // counted.
                            if (numberDTM_IO < 8)
                            {
                                // The two characters at positions 4 and 5 of the model code form
                                // the type used in the duplicate checks, so the code must be at
                                // least six characters long; e.g. if those characters are "DO",
                                // IO_type is "DO".
                                String IO_type = ((String)Add_IO1[1]).Substring(4, 2);
                                // A unit is refused when an IO unit at the same CAN id already has
                                // a model code containing the same type pair; units of different
                                // types may share an id.
                                if (((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == canbus) & (x is DTM_IO) & (x.ModelCode.Contains(IO_type))) == null)
                                {
                                    ((DTM)_device.dt_model[lastmatched]).m_list.Add(new DTM_IO(canbus, (String)Add_IO1[1], (int)Add_IO1[2]));
                                    DTCollection3.Add(new DTM_IO(canbus, (String)Add_IO1[1], (int)Add_IO1[2]));

                                    MessageBox.Show(Rm.GetString("Msg_AddedSuccess2") + " " + SelectedStation + "-" + canbus, Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                                else
                                {
                                    MessageBox.Show(Rm.GetString("Msg_AddFailure1") + " " + canbus + "  " + IO_type + " " + Rm.GetString("Msg_UnitRepeat"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                            else
                            {
                                MessageBox.Show(Rm.GetString("Msg_AddFailure3"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            //项目数据结构上只修改对应的DTM_IO部分
                            String IO_type = ((String)Add_IO1[1]).Substring(4, 2);
                            // The replacement is accepted when the id is unchanged, or when no IO
                            // unit at the new id has a model code containing the new type pair;
                            // the last clause covers a DO unit replaced by a DO unit on its old id
                            // when no unit there contains the whole new code.
                            if ((canbus == DTMIO_originalCanbus | (((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == canbus) & (x is DTM_IO) & (x.ModelCode.Contains(IO_type))) == null)) |
                                (((IO_type.Contains("DO") && (DTMIO_originalType.Contains("DO"))))
                                && ((canbus == DTMIO_originalCanbus) && (((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == canbus) & (x is DTM_IO) & (x.ModelCode.Contains((String)Add_IO1[1]))) == null)
                                )))
                            {
                                // The original is matched by its old id and exact model code,
                                // removed, and a new DTM_IO appended, so it moves to the end of
                                // m_list; the grid row is swapped likewise, and Single needs
                                // exactly one row matching both.
                                int originalVectorposition = ((DTM)_device.dt_model[lastmatched]).m_list.FindIndex(x => (x.CanBusID == DTMIO_originalCanbus) & (x is DTM_IO) & (x.ModelCode == DTMIO_originalType));
                                ((DTM)_device.dt_model[lastmatched]).m_list.Remove(((DTM)_device.dt_model[lastmatched]).m_list[originalVectorposition]);
                                ((DTM)_device.dt_model[lastmatched]).m_list.Add(new DTM_IO(canbus, (String)Add_IO1[1], (int)Add_IO1[2]));
                                DTCollection3.Remove(DTCollection3.Where(x => (x.CanBusID == DTMIO_originalCanbus) & (x.ModelCode == DTMIO_originalType)).Single());
                                DTCollection3.Add(new DTM_IO(canbus, (String)Add_IO1[1], (int)Add_IO1[2]));

                                MessageBox.Show(Rm.GetString("Msg_SuccessfullyModified"), Rm.GetString("Message"), MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                MessageBox.Show(Rm.GetString("Msg_ModificationFailed2") + " " + canbus + " " + IO_type + " " + Rm.GetString("Msg_UnitRepeat"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(Rm.GetString("Msg_ValidStation2"), Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    // Cleared after every outcome, so replace mode lasts for one Add call.
                    ReviseCanbusRequest = false;
                });
            }
        }//添加 DTM_IO
        /// <summary>
        /// The parameter list holds the CAN id as an int and the exact model code; both must match,
        /// because several IO units can share an id. Only m_list and the grid change.
        /// </summary>
        public ICommand Delete_DTM_IO
        {
            get
            {
                return new DelegateCommand2(path =>
                {
                    var Delete_3 = path as List<object>;
                    int lastmatched = _device.dt_model.FindIndex(x => x.ModBusID == SelectedStation);
                    //移除项目树中的单元
                    DTM_M findList = ((DTM)_device.dt_model[lastmatched]).m_list.Find(x => (x.CanBusID == (int)Delete_3[0]) & (x is DTM_IO) & (x.ModelCode == (String)Delete_3[1]));
                    ((DTM)_device.dt_model[lastmatched]).m_list.Remove(findList);
                    DTCollection3.Remove(DTCollection3.Where(x => (x.CanBusID == (int)Delete_3[0]) & (x.ModelCode == (String)Delete_3[1])).Single());
                    MessageBox.Show(Rm.GetString("Station ") + " " + SelectedStation + "-" + (int)Delete_3[0] + " " + (String)Delete_3[1] + " ，" + Rm.GetString("Msg_SuccessfullyRemoved"));
                });
            }
        }
        /// <summary>
        /// Loads the chosen unit into the Modelcodesetting3 fields and records its id and exact
        /// model code, which Add_DTM_IO uses to find the entry it replaces.
        /// </summary>
        public ICommand Edit_DTM_IO
        {
            get
            {
                return new DelegateCommand2(path =>
                {
                    var Edit3_temp = path as List<object>;
                    DTM_IO find_1 = DTCollection3.Where(x => (x.CanBusID == (int)Edit3_temp[0]) & (x.ModelCode == (String)Edit3_temp[1])).Single();
                    Modelcodesetting3_canbus = find_1.CanBusID.ToString();
                    Modelcodesetting3_modelcode = find_1.Modelcode2;
                    DTMIO_originalType = find_1.ModelCode;
                    DTMIO_originalCanbus = find_1.CanBusID;
                    // The flag is shared with the DTM_N commands; DTMIO_originalType tells which
                    // Edit set it, so only the Add of the same kind replaces a unit.
                    ReviseCanbusRequest = true;
                });
            }
        }
        #endregion
        /// <summary>
        /// Builds the top of the project tree: a root node with ContentId PROJECT_ROOT_NODE, the
        /// project name as text and the project path as tooltip, then the online-monitoring and
        /// add-unit nodes under it. The root must be in MyNodeList before the two Insert calls,
        /// since they find their parent by that ContentId; Edit2_DTM_R also takes station nodes out
        /// of this root and inserts them back.
        /// </summary>
        public void InitTreeNode()
        {
            #region 创建项目树上第2个节点
            ToolTip tooltip = new ToolTip();
            tooltip.Content = ProjectPath;
            MyNodeViewModel node4 = new MyNodeViewModel();
            node4.ContentId = "PROJECT_ROOT_NODE";
            node4.Name = ProjectName;
            node4.ContextMenu.Visibility = Visibility.Collapsed;
            node4.ToolTip = tooltip;
            MyNodeList.Add(node4);
            #endregion

            #region 创建项目树上第3个节点
            // node4 is reused for a fresh node; the root added above keeps the earlier instance.
            node4 = new MyNodeViewModel();
            node4.ContentId = "MONITOR_ROOT_NODE";
            node4.Name = Rm.GetString("OnlineMonitoring");
            node4.ContextMenu.Visibility = Visibility.Collapsed;
            node4.ToolTip.Visibility = Visibility.Collapsed;
            Insert("PROJECT_ROOT_NODE", node4);
            #endregion

            #region 创建项目树上第4个节点
            node4 = new MyNodeViewModel();
            node4.ContentId = "DEVICE_ROOT_NODE";
            node4.Name = Rm.GetString("AddUnit");
            node4.ContextMenu.Visibility = Visibility.Collapsed;
            node4.ToolTip.Visibility = Visibility.Collapsed;
            Insert("PROJECT_ROOT_NODE", node4);
            #endregion
        }
    }
}
