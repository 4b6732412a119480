using System;
using System.Windows.Input;

namespace mvvm_base.Commands {
    /// <summary>
    /// Command that runs a parameterless method; it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand {
        private readonly Action execute;

        public DelegateCommand(Action execute) {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public void Execute(object parameter) {
            execute();
        }
    }
}
