using System;

namespace SmsSyncLib.WindowsMobile.PocketOutlook
{
	/// <summary>
	/// Represents a recurrence pattern for a meeting, task or appointment.
	/// </summary>
	public class Recurrence
	{
		/// <summary>
		/// Called after DayOfMonth Property is changed
		/// </summary>
		public event EventHandler DayOfMonthChanged;
		/// <summary>
		/// called after DayOfWeekMask Property is changed
		/// </summary>
		public event EventHandler DaysOfWeekMaskChanged;
		/// <summary>
		/// called after Instance Property is changed
		/// </summary>
		public event EventHandler InstanceChanged;
		/// <summary>
		/// called after Interval Property is changed
		/// </summary>
		public event EventHandler IntervalChanged;
		/// <summary>
		/// called after MonthOfYear Property is changed
		/// </summary>
		public event EventHandler MonthOfYearChanged;
		/// <summary>
		/// called after NoEndDate Property is changed
		/// </summary>
		public event EventHandler NoEndDateChanged;
		/// <summary>
		/// called after Occurrences Property is changed
		/// </summary>
		public event EventHandler OccurrencesChanged;
		/// <summary>
		/// called after PatternEndDate Property is changed
		/// </summary>
		public event EventHandler PatternEndDateChanged;
		/// <summary>
		/// called after PatternStartDate Property is changed
		/// </summary>
		public event EventHandler PatternStartDateChanged;
		/// <summary>
		/// called after RecurrenceType Property is changed
		/// </summary>
		public event EventHandler RecurrenceTypeChanged;


		/// <summary>
		/// Clear goes through this item rather than through the pattern object.
		/// </summary>
		internal PimItem parent;
		internal IRecurrencePattern recurrencePattern;

		internal Recurrence(PimItem item, IRecurrencePattern recurrence)
		{
			this.parent = item;
			this.recurrencePattern = recurrence;
		}

		/// <summary>
		/// Clears the recurrence pattern, returning the recurrence to unspecified values.
		/// </summary>
		public void Clear()
		{
			// The clear resets every pattern value, so all ten change events fire in this order,
			// whether or not each value changed. Handlers run after the clear has been applied.
			parent.ClearRecurrencePattern();
			if (RecurrenceTypeChanged != null)
				RecurrenceTypeChanged(this,new EventArgs());
			if (OccurrencesChanged != null)
				OccurrencesChanged(this,new EventArgs());
			if (IntervalChanged != null)
				IntervalChanged(this,new EventArgs());
			if (DaysOfWeekMaskChanged != null)
				DaysOfWeekMaskChanged(this,new EventArgs());
			if  (DayOfMonthChanged != null)
				DayOfMonthChanged(this,new EventArgs());
			if (MonthOfYearChanged != null)
				MonthOfYearChanged(this,new EventArgs());
			if (InstanceChanged != null)
				InstanceChanged(this,new EventArgs());
			if  (PatternStartDateChanged != null)
				PatternStartDateChanged(this,new EventArgs());
			if (PatternEndDateChanged != null)
				PatternEndDateChanged(this,new EventArgs());
			if(NoEndDateChanged != null)
				NoEndDateChanged(this,new EventArgs());
		}

		/// <summary>
		/// The COM pattern is released once and then nulled, so repeat calls do nothing.
		/// </summary>
		internal void Dispose()
		{
			if (this.recurrencePattern != null)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(this.recurrencePattern);
				this.recurrencePattern = null;
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets or sets the day of month on which the recurring item occurs.
		/// </summary>
		public int DayOfMonth
		{
			get
			{
				// RecurrenceType is read from the pattern on every access, so this check follows
				// the current type.
				switch (RecurrenceType)
				{
					case RecurrenceType.Monthly:
					case RecurrenceType.Yearly:
						int dayOfMonth;
						recurrencePattern.get_DayOfMonth(out dayOfMonth);
						return dayOfMonth;
					default:
						throw new NotSupportedException(
							"DayOfMonth can only be read on Monthly and Yearly recurrence patterns. Change the RecurrenceType property first.");
				}
			}
			set
			{
				// The range is checked before the type, so 0 throws ArgumentOutOfRangeException
				// even on a Daily pattern. 31 is accepted whatever the month length.
				if (value < 1 || value > 31)
				{
					throw new ArgumentOutOfRangeException("DayOfMonth must be between 1 and 31");
				}
				switch (RecurrenceType)
				{
					case RecurrenceType.Monthly:
					case RecurrenceType.Yearly:
						recurrencePattern.put_DayOfMonth(value);
						// The event fires only after the put returns. If the pattern call throws,
						// no event is raised.
						if(DayOfMonthChanged != null)
							DayOfMonthChanged(this,EventArgs.Empty);
						break;
					default:
						throw new NotSupportedException(
							"DayOfMonth can only be set on Monthly and Yearly recurrence patterns. Change the RecurrenceType property first.");
				}
			}
		}

		/// <summary>
		/// Gets or sets the days of the week on which the recurring item occurs.
		/// </summary>
		/// <remarks>
		/// When you create or modify a recurring item, you can set the DayOfWeekMask property to a value of the DayOfWeekMask enumeration to specify the days of the week on which the recurring item occurs. The property can be set to a single value or a bitwise combination of any of the allowed values.
		/// </remarks>
		public DaysOfWeek DaysOfWeekMask
		{
			get
			{
				// Only MonthByNumber, YearByNumber and Weekly patterns carry a day mask. Every
				// other type throws NotSupportedException.
				switch (RecurrenceType)
				{
					case RecurrenceType.MonthByNumber:
					case RecurrenceType.YearByNumber:
					case RecurrenceType.Weekly:
						DaysOfWeek daysOfWeek;
						recurrencePattern.get_DayOfWeekMask(out daysOfWeek);
						return daysOfWeek;
					default:
						throw new NotSupportedException(
							"DayOfWeek can only be read on MonthByNumber, YearByNumber, and Weekly recurrence patterns. Change the RecurrenceType property first.");
				}
			}
			set
			{

				switch (RecurrenceType)
				{
					case RecurrenceType.MonthByNumber:
					case RecurrenceType.YearByNumber:
					case RecurrenceType.Weekly:
						// The value may be a bitwise OR of several days.
						recurrencePattern.put_DayOfWeekMask(value);
						if (DaysOfWeekMaskChanged != null)
							DaysOfWeekMaskChanged(this, EventArgs.Empty);
						break;
					default:
						throw new NotSupportedException(
							"DayOfWeek can only be set on MonthByNumber, YearByNumber, and Weekly recurrence patterns. Change the RecurrenceType property first.");
				}
			}
		}

		/// <summary>
		/// Gets or sets which instance of a particular day the recurring item occurs.
		/// </summary>
		public WeekOfMonth Instance
		{
			get
			{
				// Readable only on the two ByNumber types, where it works with DaysOfWeekMask to
				// pick a weekday within the month.
				switch (RecurrenceType)
				{
					case RecurrenceType.MonthByNumber:
					case RecurrenceType.YearByNumber:
						WeekOfMonth weekOfMonth;
						recurrencePattern.get_Instance(out weekOfMonth);
						return weekOfMonth;
					default:
						throw new NotSupportedException(
							"Instance can only be read on MonthByNumber and YearByNumber recurrence patterns. Change the RecurrenceType property first.");
				}
			}
			set
			{
				switch (RecurrenceType)
				{
					case RecurrenceType.MonthByNumber:
					case RecurrenceType.YearByNumber:
						recurrencePattern.put_Instance(value);
						if (InstanceChanged != null)
							InstanceChanged(this, EventArgs.Empty);
						break;
					default:
						throw new NotSupportedException(
							"Instance can only be set on MonthByNumber and YearByNumber recurrence patterns. Change the RecurrenceType property first.");
				}
			}
		}

		/// <summary>
		/// Gets or sets the frequency with which the recurring item occurs as a numeric value that, for example, specifies weeks, months, or years.
		/// </summary>
		public int Interval
		{
			get
			{
				int interval;
				// Yearly and YearByNumber are excluded here, so reading or setting the interval on
				// them throws.
				switch (RecurrenceType)
				{
					case RecurrenceType.Daily:
					case RecurrenceType.Monthly:
					case RecurrenceType.MonthByNumber:
					case RecurrenceType.Weekly:
						recurrencePattern.get_Interval(out interval);
						return interval;
					default:
						throw new NotSupportedException(
							"Interval can only be read on Daily, Monthly, MonthNth and Weekly recurrence patterns. Change the RecurrenceType property first.");
				}
			}
			set
			{
				// Accepts 1 to 999 inclusive, checked before the type, as DayOfMonth does.
				if (value < 1 || value > 999)
				{
					throw new ArgumentOutOfRangeException("Interval must be between 1 and 999");
				}
				switch (RecurrenceType)
				{
					case RecurrenceType.Daily:
					case RecurrenceType.Monthly:
					case RecurrenceType.MonthByNumber:
					case RecurrenceType.Weekly:
						recurrencePattern.put_Interval(value);
						if(IntervalChanged != null)
							IntervalChanged(this,EventArgs.Empty);
						break;
					default:
						throw new NotSupportedException(
							"Interval can only be set on Daily, Monthly, MonthByNumber and Weekly recurrence patterns. Change the RecurrenceType property first.");
				}
			}
		}

		/// <summary>
		/// Gets or sets which month in a year the recurring item occurs.
		/// </summary>
		public Month MonthOfYear
		{
			get
			{
				// Only Yearly and YearByNumber patterns carry a month.
				switch (RecurrenceType)
				{
					case RecurrenceType.Yearly:
					case RecurrenceType.YearByNumber:
						Month month;
						recurrencePattern.get_MonthOfYear(out month);
						return month;
					default:
						throw new NotSupportedException(
							"MonthOfYear can only be read on Yearly and YearByNumber recurrence patterns. Change the RecurrenceType property first.");
				}
			}
			set
			{
				switch (RecurrenceType)
				{
					case RecurrenceType.Yearly:
					case RecurrenceType.YearByNumber:
						recurrencePattern.put_MonthOfYear(value);
						if(MonthOfYearChanged != null)
							MonthOfYearChanged(this,EventArgs.Empty);
						break;
					default:
						throw new NotSupportedException(
							"MonthOfYear can only be set on Yearly and YearByNumber recurrence patterns. Change the RecurrenceType property first.");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the recurring item has a possible ending instance in time; that is, whether the recurrence never ends.
		/// </summary>
		public bool NoEndDate
		{
			get
			{
				bool noEndDate;
				// No type guard applies, so this works on every recurrence type.
				recurrencePattern.get_NoEndDateTime(out noEndDate);
				return noEndDate;
			}
			set
			{
				recurrencePattern.put_NoEndDateTime(value);
				if (NoEndDateChanged != null)
					NoEndDateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the total number of instances of the recurring item that will ever occur in the recurrence pattern.
		/// </summary>
		public int Occurrences
		{
			get
			{
				int occurrences;
				recurrencePattern.get_Occurrences(out occurrences);
				return occurrences;
			}
			set
			{
				// The value goes to the pattern with no type or range check here.
				recurrencePattern.put_Occurrences(value);
				if(OccurrencesChanged != null)
					OccurrencesChanged(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the last occurrence in the recurrence pattern.
		/// </summary>
		public DateTime PatternEndDate
		{
			get
			{
				DateTime endDateTime;
				this.recurrencePattern.get_PatternEndDateTime(out endDateTime);
				return endDateTime;
			}
			set
			{
				// There is no type check, and no comparison with PatternStartDate.
				this.recurrencePattern.put_PatternEndDateTime(value);
				if (PatternEndDateChanged != null)
					PatternEndDateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the first occurrence in the recurrence pattern.
		/// </summary>
		public DateTime PatternStartDate
		{
			get
			{
				DateTime startDate;
				this.recurrencePattern.get_PatternStartDateTime(out startDate);
				return startDate;
			}
			set
			{
				this.recurrencePattern.put_PatternStartDateTime(value);
				if (PatternStartDateChanged != null)
					PatternStartDateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the value that specifies when the recurring item occurs.
		/// </summary>
		public RecurrenceType RecurrenceType
		{
			get
			{
				RecurrenceType recurrenceType;
				this.recurrencePattern.get_RecurrenceType(out recurrenceType);
				return recurrenceType;
			}
			set
			{
				// Set this first, because the other setters check the current type and throw
				// NotSupportedException otherwise. For a yearly weekday pattern, set YearByNumber,
				// then MonthOfYear, DaysOfWeekMask and Instance. Only RecurrenceTypeChanged fires
				// here, even when dependent values change.
				this.recurrencePattern.put_RecurrenceType(value);
				if (RecurrenceTypeChanged != null)
					RecurrenceTypeChanged(this, EventArgs.Empty);
			}
		}
	}
}
