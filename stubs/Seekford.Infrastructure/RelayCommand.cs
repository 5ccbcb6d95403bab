// Stand-in for Seekford.Infrastructure.Commanding.RelayCommand, which no registry serves: a command
// from an action and a can-execute test, handed on to MvvmLightLibs' WPF relay command.
using System;

namespace Seekford.Infrastructure.Commanding
{
    public class RelayCommand : GalaSoft.MvvmLight.CommandWpf.RelayCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(execute, canExecute)
        {
        }
    }
}
