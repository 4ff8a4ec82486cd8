/*
 * Measures elapsed time from a timestamp source chosen once in the static constructor. The
 * performance counter is used when it reports more than 1000 counts per second; otherwise
 * DateTime.Now ticks are used and Frequency becomes TimeSpan.TicksPerSecond, which keeps the
 * conversions consistent. Start records a timestamp, Stop folds the running span into an
 * accumulated total, and Reset clears everything.
 */
namespace SmsSyncLib.Diagnostics
{
    using System;

    public class Stopwatch
    {
        // Fields
        private long elapsed;
        public static readonly long Frequency;
        public static readonly bool IsHighResolution;
        private bool isRunning;
        private long start;

        // Methods
        static Stopwatch()
        {
            if (NativeMethods.QueryPerformanceFrequency(out Frequency) == 0)
            {
                IsHighResolution = false;
                Frequency = TimeSpan.TicksPerSecond;
            }
            else if (Frequency > 0x3e8L)
            {
                IsHighResolution = true;
            }
            else
            {
                Frequency = TimeSpan.TicksPerSecond;
            }
        }
        
        public static long GetTimestamp()
        {
            if (IsHighResolution)
            {
                long counter;
                NativeMethods.QueryPerformanceCounter(out counter);
                return counter;
            }
            return DateTime.Now.Ticks;
        }
        
        public void Reset()
        {
            this.elapsed = 0L;
            this.isRunning = false;
            this.start = 0L;
        }
        
        public void Start()
        {
            if (!this.isRunning)
            {
                // Start while running is ignored and keeps the first start time; after Stop the
                // accumulated total is kept and timing resumes on top of it.
                this.start = Stopwatch.GetTimestamp();
                this.isRunning = true;
            }
        }
        
        public static Stopwatch StartNew()
        {
            Stopwatch timer = new Stopwatch();
            timer.Start();
            return timer;
        }

        public void Stop()
        {
            if (this.isRunning)
            {
                this.elapsed = this.ElapsedTicks;
                this.isRunning = false;
            }
        }
        
        // Properties
        public TimeSpan Elapsed
        {
            get
            {
                // Built from whole milliseconds, so any part below a millisecond is dropped.
                return new TimeSpan(this.ElapsedMilliseconds * TimeSpan.TicksPerMillisecond);
            }
        }
        
        public long ElapsedMilliseconds
        {
            get
            {
                // Computed in decimal and rounded with Math.Round's default to-even rule:
                // 25,000,000 ticks at 10,000,000 per second give 2500 ms.
                return (long) Math.Round((decimal) this.ElapsedTicks / Frequency * 1000M);
            }
        }
        
        public long ElapsedTicks
        {
            get
            {
                if (!this.isRunning)
                {
                    return this.elapsed;
                }
                // While running, this is the stored total plus the span since Start: 500 stored,
                // started at 1000 and now at 1300 gives 800.
                return ((this.elapsed + Stopwatch.GetTimestamp()) - this.start);
            }
        }
        
        public bool IsRunning
        {
            get
            {
                return this.isRunning;
            }
        }
    }
}
