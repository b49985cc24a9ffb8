using System;
using System.Windows.Input;

namespace TalsaRo.InAppBrowser.StyleableWindow
{
  /// <summary>
  /// Bound buttons ask CanExecute again whenever CommandManager suggests it, so they follow the
  /// state that the can-execute test reads. A parameter that is not a T cannot execute.
  /// </summary>
  public class DelegateCommand<T> : ICommand
  {
    private readonly Action<T> _execute;
    private readonly Predicate<T> _canExecute;

    public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
    {
      _execute = execute;
      _canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public bool CanExecute(object parameter)
    {
      return parameter is T value && _canExecute(value);
    }

    public void Execute(object parameter)
    {
      _execute((T)parameter);
    }
  }
}
