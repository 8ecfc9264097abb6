/*
 * Typed async command: parameters that are not a T, including null, make CanExecute return false
 * and make Execute skip the call.
 */
using System.Threading.Tasks;

namespace Dordenor.Sdk.XF.Commands
{
    public abstract class AsyncCommand<T> : AbstractCommand, IObservableCommand
    {
        public abstract Task ExecuteAsync(T parameter);

        public override bool CanExecute(object parameter)
        {
            var doExecute = false;
            if (parameter is T)
            {
                doExecute = CanExecute((T)parameter);
            }

            return doExecute;
        }

        /// <summary>
        /// Callers regain control at the first await; Completed fires after the task finishes, or
        /// at once when the parameter was skipped.
        /// </summary>
        public override async void Execute(object parameter)
        {
            if (parameter is T)
            {
                LogBreadcrumb();
                await ExecuteAsync((T)parameter);
            }

            subject.OnCompleted();
        }

        public virtual bool CanExecute(T parameter)
        {
            return true;
        }
    }
}
