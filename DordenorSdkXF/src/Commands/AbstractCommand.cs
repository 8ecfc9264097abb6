/*
 * Base for commands that can always execute unless overridden and that publish completion through
 * the Completed observable. Subclasses call LogBreadcrumb to record a debug-level "command.call"
 * breadcrumb tagged with the concrete command type.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Windows.Input;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Sentry.Utilities;

namespace Dordenor.Sdk.XF.Commands
{
    public abstract class AbstractCommand : ICommand, IObservableCommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// A plain Subject: once OnCompleted has been called, later subscribers receive completion
        /// at once, and further executions signal nothing new.
        /// </summary>
        protected ISubject<bool> subject = new Subject<bool>();

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void LogBreadcrumb()
        {
            var message = new Breadcrumb("command.call")
            {
                Level = BreadcrumbLevel.Debug,
                Data = new Dictionary<string, string>
                {
                    { "type", GetType().ToString() }
                }
            };
            BreadcrumbUtil.LogBreadcrumb(message);
        }

        public IObservable<bool> Completed => subject;
    }
}
