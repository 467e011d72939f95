// Stand-in for Prism's Prism.Commands.DelegateCommand (Prism.Core is not served by the package feed): not Prism code.
// A command that runs the given action; the view models bind their buttons to it.

using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
