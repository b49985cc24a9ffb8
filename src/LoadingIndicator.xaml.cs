/*
 * Draws a ring of dots and turns it while the control is visible. OnLoaded places the dots once,
 * and a timer rotates Spinner from the moment the control becomes visible until it is hidden or
 * unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using TalsaRo.InAppBrowser.Annotations;

namespace TalsaRo.InAppBrowser
{
  public partial class LoadingIndicator : UserControl
  {
    public static readonly DependencyProperty FillProperty =
      DependencyProperty.Register(
        "Fill",
        typeof(Brush),
        typeof(LoadingIndicator)
      );
        
    readonly DispatcherTimer _animationTimer;

    [UsedImplicitly]
    public Brush Fill
    {
      get { return (Brush)GetValue(FillProperty); }
      set { SetValue(FillProperty, value); }
    }

    public LoadingIndicator()
    {
      InitializeComponent();

      // Ticks every 75 ms at ContextIdle priority, below input and layout.
      _animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher)
      {
        Interval = new TimeSpan(0, 0, 0, 0, 75)
      };

      Fill = new SolidColorBrush(Colors.Black);
    }

    private void AnimationTick(object sender, EventArgs e)
    {
      // Each tick turns the ring 36 degrees, one tenth of a turn, so 324 wraps to 0.
      Spinner.Angle = (Spinner.Angle + 36) % 360;
    }

    private void Start()
    {
      _animationTimer.Tick += AnimationTick;
      _animationTimer.Start();
    }

    private void Stop()
    {
      _animationTimer.Stop();
      // Removing the handler that Start added keeps each Start and Stop pair balanced.
      _animationTimer.Tick -= AnimationTick;
    }

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if ((bool)e.NewValue)
      {
        Start();
      }
      else
      {
        Stop();
      }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      double offset = Math.PI;
      double step = Math.PI * 2 / 10.0;

      // Slots are 36 degrees apart on a circle of radius 50 centred at 50,50, and the offset of pi
      // puts slot 0 at 50,0. Nine of the ten slots get a dot, which leaves one gap.
      void SetPosition(Ellipse ellipse, double slot)
      {
        ellipse.SetValue(Canvas.LeftProperty, 50 + Math.Sin(offset + slot * step) * 50);
        ellipse.SetValue(Canvas.TopProperty, 50 + Math.Cos(offset + slot * step) * 50);
      }

      SetPosition(C0, 0);
      SetPosition(C1, 1);
      SetPosition(C2, 2);
      SetPosition(C3, 3);
      SetPosition(C4, 4);
      SetPosition(C5, 5);
      SetPosition(C6, 6);
      SetPosition(C7, 7);
      SetPosition(C8, 8);
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
      Stop();
    }
  }
}
