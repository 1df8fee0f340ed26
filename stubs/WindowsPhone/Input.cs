// Stands in for the Windows Phone runtime (System.Windows.Input): touch frames that the phone in
// stubs/PhoneConsole reports, with positions in whole-screen coordinates.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Windows.Input
{
    public enum TouchAction
    {
        Down,
        Up
    }

    public class TouchPoint
    {
        internal TouchPoint(TouchAction action, Point position)
        {
            Action = action;
            Position = position;
        }

        public TouchAction Action { get; private set; }
        public Point Position { get; private set; }
    }

    public class TouchPointCollection : Collection<TouchPoint>
    {
        internal TouchPointCollection(IList<TouchPoint> points)
            : base(points)
        {
        }
    }

    public class TouchFrameEventArgs : EventArgs
    {
        private readonly TouchPoint[] points;

        internal TouchFrameEventArgs(params TouchPoint[] points)
        {
            this.points = points;
        }

        /// <summary>
        /// The screen has no layout here, so every element is the whole screen and positions are
        /// the same whatever they are taken relative to.
        /// </summary>
        public TouchPointCollection GetTouchPoints(UIElement relativeTo)
        {
            return new TouchPointCollection(points);
        }
    }

    public delegate void TouchFrameEventHandler(object sender, TouchFrameEventArgs e);

    public static class Touch
    {
        public static event TouchFrameEventHandler FrameReported;

        internal static void ReportFrame(TouchFrameEventArgs e)
        {
            if (FrameReported != null)
            {
                FrameReported(null, e);
            }
        }
    }
}
