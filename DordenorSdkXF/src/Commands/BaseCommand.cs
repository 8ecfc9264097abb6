/*
 * Parameterless command whose Execute logs a breadcrumb, runs Execute() synchronously and then
 * completes Completed.
 */
namespace Dordenor.Sdk.XF.Commands
{
    public abstract class BaseCommand : AbstractCommand
    {
        public abstract void Execute();

        public override void Execute(object parameter)
        {
            LogBreadcrumb();
            Execute();
            subject.OnCompleted();
        }
    }
}
