/*
 * A WPF command tied to one step menu entry: executing it first awaits the ExecuteAsyncCommand
 * delegate with the entry's function and selectability, then, for StgSingleDisplay only, raises
 * ExecuteCommandWithObject with the command parameter.
 */
using SiCommonPortalInterface;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SiCommonPortalController
{
  public class SiCPortalStepMenuCommand : ICommand
  {
    public event EventHandler CanExecuteChanged;
    public SiEPortalStepMenuItemFunction Type { get; set; }

    public bool? IsSelectable { get; set; }

    public Func<SiEPortalStepMenuItemFunction, bool?, Task> ExecuteAsyncCommand;
    public event Action<SiEPortalStepMenuItemFunction, bool?, object> ExecuteCommandWithObject;

    protected virtual async Task executeAsyncCommand()
    {
      if (ExecuteAsyncCommand != null)
        await ExecuteAsyncCommand(Type, IsSelectable);
    }

    public bool CanExecute(object parameter)
    {
      // Always true, and CanExecuteChanged is never raised here, so bound controls stay enabled.
      return true;
    }

    public async void Execute(object parameter)
    {
      if (ExecuteAsyncCommand != null)
        await executeAsyncCommand();

      // Runs only after the awaited delegate finishes, so handlers see any selection change it
      // made.
      switch (Type)
      {
        case SiEPortalStepMenuItemFunction.StgSingleDisplay:

          ExecuteCommandWithObject?.Invoke(Type, IsSelectable, parameter);

          break;

        default:
          break;
      }
    }
  }
}
