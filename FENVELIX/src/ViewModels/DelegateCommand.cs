using System;
using System.Windows.Input;

namespace FENVELIX.ViewModels
{
    /// <summary>A command that always runs its action, without the command parameter.</summary>
    public class DelegateCommand : DelegateCommand2
    {
        public DelegateCommand(Action action) : base(parameter => action()) { }
    }

    /// <summary>A command that runs its action with the command parameter.</summary>
    public class DelegateCommand2 : ICommand
    {
        private readonly Action<object> _action;

        public DelegateCommand2(Action<object> action) { _action = action; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _action(parameter);
    }
}
