/*
 * Carries overall and per-task progress counters and timing for a progress event. The constructor
 * records StartTime and subscribes a handler to OnProgress. That handler stores the last seen
 * positions and stamps LastChanged, so Elapsed runs from StartTime to the latest OnProgress
 * invocation.
 */
using System;

namespace QuavaVex.Helpers
{
    public class ProgressEventArgs : EventArgs
    {
        // Overall progress
        public string Header;
        public string OverallTask;
        public int OverallPosition;
        public int OverallMax;
        private TimeSpan avg_diff = new TimeSpan();
        int last_overall_pos;
        int last_progress_pos;

        // Progress of current task
        public string CurrentTask;
        public int ProgressPosition;
        public int ProgressMax;
        public decimal PercentDone;

        // Dates
        public DateTime StartTime;
        public DateTime LastChanged;
        public DateTime EstimatedChanged;
        /// <summary>
        /// LastChanged is set only in the OnProgress handler, so until the first invocation it is
        /// DateTime.MinValue and Elapsed is negative.
        /// </summary>
        public TimeSpan Elapsed => LastChanged - StartTime;
        public TimeSpan Estimated => new TimeSpan();

        public ProgressChanged OnProgress;

        public ProgressEventArgs()
        {
            StartTime = DateTime.Now;
            last_overall_pos = 0;
            OverallPosition = 0;
            last_progress_pos = 0;
            ProgressPosition = 0;

            OnProgress += new ProgressChanged((object s, ProgressEventArgs e) =>
            {
                if (last_overall_pos != OverallPosition)
                {
                    last_overall_pos = OverallPosition;
                }

                if (last_progress_pos != ProgressPosition)
                {
                    last_progress_pos = ProgressPosition;
                }

                LastChanged = DateTime.Now;
            });
        }
    }
}
