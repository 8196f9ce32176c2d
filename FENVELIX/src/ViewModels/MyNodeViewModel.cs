/*
 * A bindable node for a tree view, holding child nodes, identifying strings, a visibility flag and
 * a WPF context menu and tooltip per node. Only IsVisibility and Nodes raise change notifications.
 * Each node creates its own ContextMenu and ToolTip controls when it is built, so nodes must be
 * created on a WPF UI (STA) thread.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
namespace FENVELIX.ViewModels
{
    /// <summary>
    ///     ViewModel for our Tree Nodes
    /// </summary>
    public class MyNodeViewModel : ObservableObject
    {
        /// <summary>
        ///     Child Nodes for our Tree Node
        /// </summary>
        private ObservableCollection<MyNodeViewModel> nodes = new ObservableCollection<MyNodeViewModel>();
        private bool _nodeVisibility = true;
        public string Type
        {
            get;set;
        }
        public string ContentId
        {
            get;set;
        }
        public string Name
        {
            get;set;
        }
        public bool IsVisibility
        {
            get { return _nodeVisibility; }
            set { _nodeVisibility = value;RaisePropertyChangedEvent("IsVisibility"); }
        }

        public ObservableCollection<MyNodeViewModel> Nodes
        {
            get { return nodes; }
            set
            {
                // Assigning the same collection again raises nothing. Changes inside the
                // collection are reported by ObservableCollection itself.
                if (value != nodes)
                {
                    nodes = value;
                    RaisePropertyChangedEvent("Nodes");
                }
            }
        }
        public ContextMenu ContextMenu
        {
            get; set;
        }=new ContextMenu();
        public ToolTip ToolTip
        {
            get; set;
        } = new ToolTip();
    }
}
