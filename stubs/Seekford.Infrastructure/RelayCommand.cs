// Stand-in for Seekford.Infrastructure.Commanding.RelayCommand, which no registry serves: a command
// from an action and a can-execute test, handed on to MvvmLightLibs' WPF relay command. The command
// keeps its delegates alive: the callers pass lambdas over local variables, whose closures nothing
// else holds, and MvvmLight would otherwise hold them weakly and lose them to the garbage collector.
using System;

namespace Seekford.Infrastructure.Commanding
{
    public class RelayCommand : GalaSoft.MvvmLight.CommandWpf.RelayCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(execute, canExecute, keepTargetAlive: true)
        {
        }
    }
}
