using System;

namespace MellaRa
{
    /// <summary>
    /// Measures elapsed time; both readings are live while it runs.
    /// </summary>
    public class StopWatch
    {
        private System.Diagnostics.Stopwatch _watch = new System.Diagnostics.Stopwatch();

        public void Start() { _watch.Start(); }

        public void Stop() { _watch.Stop(); }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public long GetElapsedTime() { return _watch.ElapsedMilliseconds; }

        public double GetElapsedTimeSecs() { return _watch.Elapsed.TotalSeconds; }
    }
}
