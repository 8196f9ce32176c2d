/*
 * Runs the startup dialog that picks what the shared Presenter works on: a new project file, an
 * existing project file, or the default-value file for monitoring. Each branch that gets a file
 * sets the Presenter's project path and name, rebuilds its tree and closes the dialog with a true
 * result. A new project copies the map from DefaultValue.bin in the working directory into the
 * Presenter's device map. Opening a project replaces the whole device, rebuilds device and DTM_N
 * nodes from its model list, and hands the map to the port. Both routes turn file bytes into
 * objects through DeserializeFromBytes.
 */
using FENVELIX.ViewModels;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace FENVELIX.Views
{
    /// <summary>
    /// LoadProject.xaml 的交互逻辑
    /// </summary>
    public partial class LoadProject : Window
    {        
        /// <summary>
        /// The view model is passed as object, but every handler here casts it with "as Presenter",
        /// so the handlers expect a Presenter.
        /// </summary>
        public LoadProject(object viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            if (NewProjectRadioBtn.IsChecked == true)
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Title = (this.DataContext as Presenter).Rm.GetString("NewProject");
                sfd.InitialDirectory = "";
                sfd.Filter = "bin files (*.bin)|*.bin";
                sfd.RestoreDirectory = true;
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Creating and at once closing the stream leaves an empty file, truncating any
                    // existing file chosen, so the project exists on disk before anything is saved
                    // into it.
                    FileStream fs = new FileStream(sfd.FileName, FileMode.Create);
                    fs.Close();
                    (this.DataContext as Presenter).ProjectPath = Path.GetFullPath(sfd.FileName);
                    (this.DataContext as Presenter).ProjectName = System.IO.Path.GetFileNameWithoutExtension(sfd.FileName);
                    (this.DataContext as Presenter).InitTreeNode();
                    // Setting DialogResult closes the dialog with a true result for the caller,
                    // yet the code below still runs, so loading the defaults and any error box
                    // come after.
                    DialogResult = true;
                    //载入默认参数
                    try
                    {
                        using FileStream fs1 = new FileStream(Environment.CurrentDirectory + @"\DefaultValue.bin", FileMode.Open);
                        // This new Device is only a starting value; it is replaced by the
                        // deserialized one when the file has content.
                        Device device = new Device();
                        int index = 0; //当前读取位置
                        int Count = (int)fs1.Length;
                        byte[] bytes = new byte[fs1.Length];
                        // Read may return fewer bytes than asked, so the loop advances index and
                        // shrinks Count until Read returns 0; for a 10-byte file returning 6 then
                        // 4, index ends at 10, Count at 0, and the next Read of 0 breaks out; an
                        // empty file breaks on the first pass.
                        while (fs1.Length > 0)
                        {
                            int n = fs1.Read(bytes, index, Count);
                            if (n == 0)
                            {
                                break;
                            }
                            index += n;
                            Count -= n;
                        }
                        if (bytes.Length != 0)
                        {
                            device = (Device)DeserializeFromBytes(bytes);
                            // The first 4096 elements of the loaded map are copied into each of
                            // 3952 consecutive 4096-element blocks of the Presenter's map, block i
                            // starting at i * 4096 (block 2 at 8192); the target map must already
                            // hold all those blocks.
                            for (int i = 0; i < 3952; i++)
                            {
                                Array.Copy(device.map, 0, (this.DataContext as Presenter)._device.map, i * 4096, 4096);
                            }
                            (this.DataContext as Presenter).myPort.Map = (this.DataContext as Presenter)._device.map;
                        }
                        fs1.Close();
                    }
                    catch (Exception)
                    {
                        // Any failure here, from a missing file to bad content, only shows this
                        // message; the new project stays selected because its path and tree were
                        // set first.
                        MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ConfirmDefault"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            else if (OpenProjectRadioBtn.IsChecked == true)
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.Title = (this.DataContext as Presenter).Rm.GetString("OpenProject");
                ofd.InitialDirectory = "";
                ofd.Filter = "bin files (*.bin)|*.bin";
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The path, name and tree are set before the content is read, so a file that
                    // fails to load still leaves this project selected.
                    FileStream fs = new FileStream(ofd.FileName, FileMode.Open);
                    (this.DataContext as Presenter).ProjectPath = Path.GetFullPath(ofd.FileName);
                    (this.DataContext as Presenter).ProjectName = System.IO.Path.GetFileNameWithoutExtension(ofd.FileName);
                    (this.DataContext as Presenter).InitTreeNode();
                    DialogResult = true;

                    int index = 0; //当前读取位置
                    int Count = (int)fs.Length;
                    byte[] bytes = new byte[fs.Length];
                    while (fs.Length > 0)
                    {
                        int n = fs.Read(bytes, index, Count);
                        if (n == 0)
                        {
                            break;
                        }
                        index += n;
                        Count -= n;
                    }
                    fs.Close();
                    if (bytes.Length != 0)
                    {                        
                        try
                        {
                            (this.DataContext as Presenter)._device = (Device)DeserializeFromBytes(bytes);
                            // For each DTM in the model list a device node is added by ModBusID
                            // and Description, then a child node by CanBusID for each DTM_N in its
                            // m_list; other entries in m_list get no node.
                            for (int i = 0; i < (this.DataContext as Presenter)._device.dt_model.Count; i++)
                            {
                                (this.DataContext as Presenter).ConfigureDeviceNodes(((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).ModBusID, ((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).Description);
                                for (int j = 0; j < ((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list.Count; j++)
                                {
                                    if (((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j] is Models.DTM_N)
                                    {
                                        (this.DataContext as Presenter).ConfigureDTMNNodes(((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).ModBusID, ((Models.DTM)(this.DataContext as Presenter)._device.dt_model[i]).m_list[j].CanBusID);
                                    }                               
                                }
                            }
                            (this.DataContext as Presenter).myPort.Map = (this.DataContext as Presenter)._device.map;
                            // A null dt_Function is treated as an unusable project: the model list
                            // and nodes are cleared and the tree rebuilt, while the loaded device
                            // and the map given to the port stay in place.
                            if ((this.DataContext as Presenter)._device.dt_Function != null)
                            {
                                (this.DataContext as Presenter).SpecialCount = (this.DataContext as Presenter)._device.dt_Function;
                            }
                            else
                            {
                                (this.DataContext as Presenter)._device.dt_model.Clear();
                                (this.DataContext as Presenter).MyNodeList.Clear();
                                (this.DataContext as Presenter).InitTreeNode();
                                MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectError"), (this.DataContext as Presenter).Rm.GetString("Caveat"),MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                                                   
                        }
                        catch
                        {
                            // Any exception, including a root object that is not a Device, shows
                            // the same warning; nodes added before the failure stay in the tree.
                            MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ProjectError"), (this.DataContext as Presenter).Rm.GetString("Caveat"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        }                       
                    }                    
                }
            }
            else if (MonitorRadioBtn.IsChecked == true)
            {
                try
                {
                    // Monitor mode uses DefaultValue.bin itself as the project path; the file is
                    // opened only to confirm it can be opened and to get its name, and nothing is
                    // read from it.
                    FileStream fs = new FileStream(Environment.CurrentDirectory + @"\DefaultValue.bin", FileMode.Open);
                    (this.DataContext as Presenter).ProjectPath = Path.GetFullPath(fs.Name);
                    (this.DataContext as Presenter).ProjectName = Path.GetFileNameWithoutExtension(fs.Name);
                    (this.DataContext as Presenter).InitTreeNode();
                    DialogResult = true;
                    fs.Close();
                }
                catch (Exception)
                {
                    MessageBox.Show((this.DataContext as Presenter).Rm.GetString("Msg_ConfirmDefault"), (this.DataContext as Presenter).Rm.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }                      
        }

        /// <summary>
        /// Deserializes with ProjectBinder as the binder, which controls how type names in the
        /// stream are mapped to types; callers cast the result to Device, so another root type
        /// fails at their cast.
        /// </summary>
        public static object DeserializeFromBytes(byte[] bytes)
        {
            //创建指定的序列化方式
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ProjectBinder();
            //声明一个内存流为反序列化流
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                //调用反序列化的方法把字节流转化成对象
                return formatter.Deserialize(stream);
            }
        }
    }
}
