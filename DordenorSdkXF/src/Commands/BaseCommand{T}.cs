/*
 * Typed command that ignores parameters that are not a T, including null; for those, the object
 * overload of CanExecute returns false.
 */
namespace Dordenor.Sdk.XF.Commands
{
    public abstract class BaseCommand<T> : AbstractCommand
    {
        public abstract void Execute(T parameter);

        public override bool CanExecute(object parameter)
        {
            var doExecute = false;
            if (parameter is T)
            {
                doExecute = CanExecute((T)parameter);
            }

            return doExecute;
        }

        public override void Execute(object parameter)
        {
            if (parameter is T)
            {
                LogBreadcrumb();
                Execute((T)parameter);
            }

            // Completion is signalled even when a wrongly typed parameter skipped the call.
            subject.OnCompleted();
        }

        public virtual bool CanExecute(T parameter)
        {
            return true;
        }
    }
}
