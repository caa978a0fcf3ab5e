/*
 * Holds the time of one sample, which can arrive in two forms. The first constructor takes a
 * GPS-epoch week, milliseconds into that week and leap seconds, and derives every value at once.
 * The second has only milliseconds since midnight; SetRecordingDate and SetLeapSeconds fill in the
 * rest and may be called in either order. Once both have been called, setUTCTimeParts derives the
 * UTC time, week and milliseconds. On a timestamp built by the first constructor, both setters
 * change nothing. All time-of-day values are kept in milliseconds.
 */
using System;

namespace AlteFen.DataInterpretation
{
    public class Timestamp
    {
        /// <summary>
        /// Only the since-midnight constructor sets this flag to true.
        /// </summary>
        private bool _isDateSettable = false;

        public bool IsRecordingDateSet { get; private set; }
        public bool IsLeapSecondsSet { get; private set; }
        public bool IsTimeSinceMidnightSet { get; private set; }

        public DateTime UTCTimeStamp {get;private set;}
        public DateTime GPSTimeStamp { get; private set; }
        public decimal LeapSeconds { get; private set; }
        public decimal INSTimeMsec { get; private set; }
        public decimal INSTimeWeek { get; private set; }
        public decimal GPSTimeSinceMidnight { get; }

        /// <summary>
        /// This is the start of GPS time, and week numbers count from it.
        /// </summary>
        private static readonly DateTime UTC_START_TIME = new DateTime(1980, 1, 6, 0, 0, 0);
        private static readonly decimal SECONDS_IN_MILLISECONDS = new decimal(1000);
        private static readonly decimal MINUTE_IN_MILLISECONDS = (new decimal(60)) * SECONDS_IN_MILLISECONDS;
        private static readonly decimal HOURS_IN_MILLISECONDS = (new decimal(60)) * MINUTE_IN_MILLISECONDS;
        private static readonly decimal DAY_IN_MILLISECONDS = (new decimal(24)) * HOURS_IN_MILLISECONDS;

        internal Timestamp(decimal insTimeMsec, decimal insTimeWeek, decimal leapSeconds)
        {
            this.INSTimeMsec = insTimeMsec;
            this.INSTimeWeek = insTimeWeek;
            this.LeapSeconds = leapSeconds;
            // For example, INSTimeWeek 1, INSTimeMsec 3,600,000 and LeapSeconds 18 give
            // UTCTimeStamp 1980-01-13 01:00:00. GPSTimeStamp is then 01:00:18, and
            // GPSTimeSinceMidnight is 3,618,000.
            this.UTCTimeStamp = UTC_START_TIME.AddDays((double)(this.INSTimeWeek * (new decimal(7)))).AddMilliseconds((double)this.INSTimeMsec);
            this.GPSTimeStamp = this.UTCTimeStamp.AddSeconds((double)this.LeapSeconds);
            this.GPSTimeSinceMidnight = (new decimal(GPSTimeStamp.Hour)) * HOURS_IN_MILLISECONDS
                                        + (new decimal(GPSTimeStamp.Minute)) * MINUTE_IN_MILLISECONDS
                                        + (new decimal(GPSTimeStamp.Second)) * SECONDS_IN_MILLISECONDS
                                        + (new decimal(GPSTimeStamp.Millisecond));
            this._isDateSettable = false;
            this.IsRecordingDateSet = true;
            this.IsLeapSecondsSet = true;
            this.IsTimeSinceMidnightSet = true;
        }

        /// <summary>
        /// The date and leap seconds stay unknown until the setters supply them.
        /// </summary>
        internal Timestamp(decimal gpsTimeSinceMidnight)
        {
            this.GPSTimeSinceMidnight = gpsTimeSinceMidnight;
            this._isDateSettable = true;
            this.IsRecordingDateSet = false;
            this.IsLeapSecondsSet = false;
            this.IsTimeSinceMidnightSet = true;
        }

        public void SetRecordingDate(DateTime date)
        {
            if(_isDateSettable)
            {
                // The time since midnight is split into hours, minutes, seconds and milliseconds
                // on top of the given day. For example, 3,618,000 gives 1 hour, 0 minutes, 18
                // seconds and 0 ms. The int casts drop any fraction of a millisecond.
                GPSTimeStamp = (new DateTime(date.Year, date.Month, date.Day)).AddHours((int)(GPSTimeSinceMidnight / HOURS_IN_MILLISECONDS))
                                                                                .AddMinutes((int)(GPSTimeSinceMidnight % HOURS_IN_MILLISECONDS / MINUTE_IN_MILLISECONDS))
                                                                                .AddSeconds((int)(GPSTimeSinceMidnight % HOURS_IN_MILLISECONDS % MINUTE_IN_MILLISECONDS / SECONDS_IN_MILLISECONDS))
                                                                                .AddMilliseconds((int)(GPSTimeSinceMidnight % HOURS_IN_MILLISECONDS % MINUTE_IN_MILLISECONDS % SECONDS_IN_MILLISECONDS));
                
                 IsRecordingDateSet = true;
            }
            setUTCTimeParts();
        }

        public void SetLeapSeconds(decimal leapSeconds)
        {
            if(_isDateSettable)
            {
                LeapSeconds = leapSeconds;
                IsLeapSecondsSet = true;
            }
            // The UTC parts are recomputed on every call once both values are known, so setting
            // either value again updates them.
            setUTCTimeParts();
        }

        private void setUTCTimeParts()
        {
            if (IsRecordingDateSet & IsLeapSecondsSet & _isDateSettable)
            {
                UTCTimeStamp = GPSTimeStamp.AddSeconds((double)(-LeapSeconds));

                var day = UTCTimeStamp.DayOfWeek;

                // The day of the week counts from Sunday, which matches the start of the GPS week.
                // Where the leap seconds reach back over midnight, the UTC time of day is taken
                // from the day before.
                INSTimeMsec = ((decimal)day) * DAY_IN_MILLISECONDS + (GPSTimeSinceMidnight - LeapSeconds * SECONDS_IN_MILLISECONDS + DAY_IN_MILLISECONDS) % DAY_IN_MILLISECONDS;
                // Whole days since the epoch are divided by seven using integer division, so 13
                // days gives week 1.
                INSTimeWeek = (decimal)((int)UTCTimeStamp.Subtract(UTC_START_TIME).TotalDays / 7);
            }
        }
    }
}
