/*
 * Reduces a stream of samples to one maximum and minimum per block: Add keeps running extremes
 * and, once NotificationCount samples have arrived, raises MaximumCalculated with the pair and
 * starts a new block.
 */
using System;

namespace VoiceRecorder.Audio
{
    public enum RecordingState
    {
        Stopped,
        Monitoring,
        Recording,
        RequestedStop
    }

    public class MaxSampleEventArgs : EventArgs
    {
        public MaxSampleEventArgs(float maxSampleArg, float minSampleArg)
        {
            MaxSample = maxSampleArg;
            MinSample = minSampleArg;
        }

        public float MaxSample { get; private set; }
        public float MinSample { get; private set; }
    }

    /// <summary>
    /// Collects samples (-1..1) and reports the highest and lowest of every NotificationCount
    /// samples through MaximumCalculated.
    /// </summary>
    public class SampleAggregator
    {
        private float maxValue;
        private float minValue;
        private int count;

        public event EventHandler<MaxSampleEventArgs> MaximumCalculated;

        public int NotificationCount { get; set; }

        public void Add(float valueArg)
        {
            // The first sample of a block sets both extremes, so no value from the previous block
            // carries over.
            if (count == 0)
            {
                maxValue = valueArg;
                minValue = valueArg;
            }
            else
            {
                maxValue = Math.Max(maxValue, valueArg);
                minValue = Math.Min(minValue, valueArg);
            }
            count++;
            // With NotificationCount 3 and samples 0.2, -0.5, 0.1, the event carries max 0.2 and
            // min -0.5. While NotificationCount is zero or less, no event is raised and the
            // extremes keep accumulating.
            if (count >= NotificationCount && NotificationCount > 0)
            {
                MaximumCalculated?.Invoke(this, new MaxSampleEventArgs(maxValue, minValue));
                count = 0;
            }
        }
    }
}
