using System.ComponentModel;
using System.Windows;

namespace FENVELIX.Views
{
    /// <summary>The Parameter Arrangement dialog; like the dialogs beside it, closing only hides it so it can be shown again.</summary>
    public partial class ParameterArrangement : Window
    {
        public ParameterArrangement(object dataContext)
        {
            InitializeComponent();
            this.DataContext = dataContext;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }
    }
}
