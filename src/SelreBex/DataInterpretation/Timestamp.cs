using System;
using System.Linq;

namespace SelreBex.DataInterpretation
{
	/// <summary>
	/// Time stamp object to hold all Time information of the
	/// received Transport out message.
	/// </summary>
	public class Timestamp
	{
		/// <summary>
		/// Start date of the GPS timescala.
		/// </summary>
		private static readonly DateTime UTC_START_TIME = new(1980, 1, 6, 0, 0, 0);
		/// <summary>
		/// All internal time arithmetic is in milliseconds. Example: one day is 24·60·60·1000 = 86
		/// 400 000.
		/// </summary>
		private static readonly decimal SECONDS_IN_MILLISECONDS = 1000m;
		private static readonly decimal MINUTE_IN_MILLISECONDS = 60m * SECONDS_IN_MILLISECONDS;
		private static readonly decimal HOURS_IN_MILLISECONDS = 60m * MINUTE_IN_MILLISECONDS;
		private static readonly decimal DAY_IN_MILLISECONDS = 24m * HOURS_IN_MILLISECONDS;

		private bool _isDateSettable;
		/// <summary>
		/// Is recording date set
		/// </summary>
		public bool IsRecordingDateSet { get; private set; } = false;
		/// <summary>
		/// Are leap seconds set
		/// </summary>
		public bool IsLeapSecondsSet { get; private set; } = false;
		/// <summary>
		/// Is the <see cref="GPSTimeSinceMidnight"/> available
		/// </summary>
		public bool IsTimeSinceMidnightSet { get; private set; } = false;

		/// <summary>
		///  UTC base Time stamp
		/// </summary>
		public DateTime UTCTimeStamp { get; private set; }
		/// <summary>
		/// GPS base Time stamp
		/// </summary>
		public DateTime GPSTimeStamp { get; private set; }

		/// <summary>
		/// Leap seconds difference between UTC and GPS timescale
		/// </summary>
		public decimal LeapSeconds { get; private set; }
		/// <summary>
		/// Time in milli seconds since start of the GPS week
		/// </summary>
		public decimal INSTimeMsec { get; private set; }
		/// <summary>
		/// Calender week of th year for the INS time scala
		/// </summary>
		public decimal INSTimeWeek { get; private set; }
		/// <summary>
		/// Time in milli seconds since midnight of the GPS time stamp.
		/// </summary>
		public decimal GPSTimeSinceMidnight { get; }

		#region Constructors

		/// <summary>
		/// Constructor to set all required times for the UTC and GPS timescales 
		/// measured in seconds since start of week of INS-time (not available for the GNSSMessage)
		/// and the leap seconds difference between the UTC and GPS timescale.
		/// </summary>
		/// <param name="insTimeMsec">time in milli seconds since start of the GPS week</param>
		/// <param name="insTimeWeek">calender week of th year for the INS time scala</param>
		/// <param name="leapSeconds">
		/// number of seconds between GPS and UTC timescale.
		/// (not available for the GNSSMessage)
		/// </param>
		internal Timestamp(decimal insTimeMsec, decimal insTimeWeek, decimal leapSeconds)
		{
			this.INSTimeMsec = insTimeMsec;
			this.INSTimeWeek = insTimeWeek;
			this.LeapSeconds = leapSeconds;

			// Calculate UTC time stamp from the time since start of UTC epoche.
			this.UTCTimeStamp = UTC_START_TIME.AddDays((double)(INSTimeWeek * 7)).AddMilliseconds((double)INSTimeMsec);
			// Time shift to GPS timescala.
			this.GPSTimeStamp = this.UTCTimeStamp.AddSeconds((double)LeapSeconds);

			// Calculate current GPS time of day.
			this.GPSTimeSinceMidnight = GPSTimeStamp.Hour * HOURS_IN_MILLISECONDS +
										GPSTimeStamp.Minute * MINUTE_IN_MILLISECONDS +
										GPSTimeStamp.Second * SECONDS_IN_MILLISECONDS +
										GPSTimeStamp.Millisecond;

			// Mark day of the GPS is not settable
			_isDateSettable = false;

			// Mark all time units as set
			IsRecordingDateSet = IsLeapSecondsSet = IsTimeSinceMidnightSet= true;
		}

		/// <summary>
		/// Constructor to set the GPS time since midnight
		/// </summary>
		/// <param name="gpsTimeSinceMidnight">GPS Time since midnight</param>
		internal Timestamp(decimal gpsTimeSinceMidnight)
		{
			// Only the time of day is known. Date and leap seconds must be supplied through the
			// setters before the UTC and week values are filled.
			this.GPSTimeSinceMidnight = gpsTimeSinceMidnight;

			// Mark day of the GPS is settable
			_isDateSettable = true;

			// Mark only the time since midnight as set
			IsRecordingDateSet = IsLeapSecondsSet = false;
			IsTimeSinceMidnightSet = true;
		}
		#endregion

		/// <summary>
		/// Set recording date as <see cref="DateTime"/> (no time). 
		/// After that the full timestamp for all timescales is available.
		/// </summary>
		/// <param name="date">Recording date</param>
		public void SetRecordingDate(DateTime date)
		{
			// On a timestamp built from week and msec the date is ignored, and only the
			// recalculation below runs.
			if (_isDateSettable)
			{
				this.GPSTimeStamp = new DateTime(date.Year, date.Month, date.Day);
				// Add time since midnight
				int hours = (int)(GPSTimeSinceMidnight / HOURS_IN_MILLISECONDS);
				int minutes = (int)(GPSTimeSinceMidnight % HOURS_IN_MILLISECONDS / MINUTE_IN_MILLISECONDS);
				int seconds = (int)(GPSTimeSinceMidnight % HOURS_IN_MILLISECONDS % MINUTE_IN_MILLISECONDS / SECONDS_IN_MILLISECONDS);
				int milliseconds = (int)(GPSTimeSinceMidnight % HOURS_IN_MILLISECONDS % MINUTE_IN_MILLISECONDS % SECONDS_IN_MILLISECONDS);

				this.GPSTimeStamp = this.GPSTimeStamp.AddHours(hours).AddMinutes(minutes).AddSeconds(seconds).AddMilliseconds(milliseconds);

				this.IsRecordingDateSet = true;
			}

			setUTCTimeParts();
		}

		/// <summary>
		/// Set the count of leap seconds (<paramref name="leapSeconds"/>) between
		/// the GPS and UTC timescales
		/// </summary>
		/// <param name="leapSeconds">Number of leap seconds between UTC and GPS timescale.</param>
		public void SetLeapSeconds(decimal leapSeconds)
		{
			// Leap seconds are accepted only on a time-of-day timestamp.
			if (_isDateSettable)
			{
				this.LeapSeconds = leapSeconds;

				this.IsLeapSecondsSet = true;
			}

			setUTCTimeParts();
		}

		private void setUTCTimeParts()
		{
			// UTC and week values are derived only after both date and leap seconds are set, so
			// the two setters may be called in any order.
			if (IsRecordingDateSet & IsLeapSecondsSet & _isDateSettable)
			{
				// Time shift to UTC time scala.
				this.UTCTimeStamp = this.GPSTimeStamp.AddSeconds((double)-LeapSeconds);
				// Calculate INS time parts
				// Week and day offset
				int dayOffset = (int)this.UTCTimeStamp.DayOfWeek;

				// Example: Monday, time of day 3 618 000 and 18 leap seconds give 86 400 000 + 3
				// 618 000 − 18 000 = 90 000 000. Where the leap seconds reach back over midnight, the
				// UTC time of day is taken from the day before: Monday 5 000 with 18 leap seconds gives
				// Sunday 86 387 000.
				this.INSTimeMsec = dayOffset * DAY_IN_MILLISECONDS + // Day offset
								   (GPSTimeSinceMidnight - // Milliseconds since midnight
								   LeapSeconds * SECONDS_IN_MILLISECONDS + // Leaped seconds since last between GPS and UTC timescale
								   DAY_IN_MILLISECONDS) % DAY_IN_MILLISECONDS;

				// Calculate day span since start of GPS timescale UTC_START_TIME = 1980 - 01 - 06 
				var span = this.UTCTimeStamp.Subtract(UTC_START_TIME);
				// The whole number of weeks comes from truncation. Example: 14 days after the
				// start gives week 2.
				this.INSTimeWeek = (int)(span.TotalDays / 7);
			}
		}
	}
}
