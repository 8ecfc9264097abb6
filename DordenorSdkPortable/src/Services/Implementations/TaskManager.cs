/*
 * Runs async callbacks once at a given time, keyed by string, using a one-second Rx interval timer
 * per scheduled task. Each schedule subscribes to the timer and skips ticks until the start time.
 * The first tick after that invokes the callback, and the subscription is stored in a concurrent
 * dictionary so it can be cancelled by disposing it. An entry removes itself after its task
 * finishes, and cancelling or disposing the manager disposes every pending subscription.
 */
namespace Dordenor.Sdk.Portable.Services.Implementations
{
  using System;
  using System.Collections.Concurrent;
  using System.Reactive;
  using System.Reactive.Linq;
  using System.Threading.Tasks;
  using Dordenor.Sdk.Abstractions.Services;

  public class TaskManager : ITaskManager, IDisposable
  {
    private readonly ConcurrentDictionary<string, IDisposable> tasks;
    private IObservable<long> runnerObservable;
    private bool isDisposed;

    public TaskManager()
    {
      this.tasks = new ConcurrentDictionary<string, IDisposable>();
      // The interval is cold, so each subscription gets its own timer starting from subscription;
      // a task runs at the first tick at or after its start time, at least one second after
      // scheduling.
      this.runnerObservable = Observable.Interval(TimeSpan.FromSeconds(1));
    }

    /// <summary>
    /// Replaces any pending task with this key. It returns false, and schedules nothing, only when
    /// removing the existing entry failed.
    /// </summary>
    public bool Schedule(string key, DateTimeOffset taskStartTime, Func<Task> task)
    {
      var cancelResult = this.Cancel(key);
      if (cancelResult)
      {
        this.ScheduleInternal(key, taskStartTime, task);
      }

      return cancelResult;
    }

    public string Schedule(DateTimeOffset taskStartTime, Func<Task> task)
    {
      var taskIdGuid = Guid.NewGuid().ToString();
      this.ScheduleInternal(taskIdGuid, taskStartTime, task);
      return taskIdGuid;
    }

    /// <summary>
    /// Returns true when the key is absent, so a missing key counts as cancelled.
    /// </summary>
    public bool Cancel(string key)
    {
      var result = true;
      if (this.tasks.TryGetValue(key, out _))
      {
        try
        {
          result = this.tasks.TryRemove(key, out var eventToRemove);
          if (result)
          {
            eventToRemove?.Dispose();
          }
        }
        catch (Exception)
        {
          result = false;
        }
      }

      return result;
    }

    public void CancelAll()
    {
      this.DisposeAllTasks();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!this.isDisposed)
      {
        if (disposing)
        {
          this.DisposeAllTasks();
        }

        this.isDisposed = true;
      }
    }

    private void DisposeAllTasks()
    {
      try
      {
        foreach (var task in this.tasks)
        {
          task.Value.Dispose();
        }

        this.tasks.Clear();
      }
      catch (Exception)
      {
      }
    }

    private void ScheduleInternal(string key, DateTimeOffset taskStartTime, Func<Task> task)
    {
      // The empty error handler swallows exceptions thrown by the task. The finally block removes
      // the key whether the task succeeded or failed.
      var subscription = this.runnerObservable.SkipUntil(taskStartTime).Take(1)
        .Select(x =>
          {
            return Observable.FromAsync(async () =>
            {
              try
              {
                await task.Invoke();
              }
              finally
              {
                this.tasks.TryRemove(key, out var eventToRemove);
              }
            });
          })
        .Concat()
        .Subscribe(_ => { }, _ => { });
      // If the key was already present, the new subscription is disposed, so the earlier task
      // wins.
      if (!this.tasks.TryAdd(key, subscription))
      {
        subscription.Dispose();
      }
    }
  }
}
