/*
 * Parameterless async command: Execute logs a breadcrumb and returns to its caller at the first
 * await, and Completed fires only after ExecuteAsync's task finishes.
 */
using System.Threading.Tasks;

namespace Dordenor.Sdk.XF.Commands
{
    public abstract class AsyncCommand : AbstractCommand, IObservableCommand
    {
        public abstract Task ExecuteAsync();

        public override async void Execute(object parameter)
        {
            LogBreadcrumb();
            await ExecuteAsync();
            subject.OnCompleted();
        }
    }
}
