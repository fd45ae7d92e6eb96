using System;



namespace Fentetor.Drivers
{

	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Exposes local and system time as separate properties, plus alarms keyed by process name.
	/// </summary>
	public abstract class RTC
	{

		/// <summary>
		/// Numbering starts at Sunday as zero, so Saturday is six.
		/// </summary>
		public enum DayOfWeek : short
		{ 
			Sunday = 0,
			Moday = 1,
			Tuesday = 2,
			Wednesday = 3,
			Thursday = 4,
			Friday = 5,
			Saturday = 6
		};


		/// <summary>
		/// Time/date structures contains all required information to set the time on the system
		/// </summary>
		public struct SystemTimeStruct
		{
		    /// <summary>
		    /// Every field is a short, so a value like 2024 fits but nothing beyond 32767.
		    /// </summary>
		    public short Year;

			public short Month;

			public DayOfWeek DayWeek;

			public short Day;

			public short Hour;

			public short Minute;

			public short Second;

			public short Millisecond;


	
		};


		/// <summary>
		/// Local time and system time are set separately; setting one is not shown to change the
		/// other.
		/// </summary>
		public abstract SystemTimeStruct LocalTime { get; set; }

		public abstract SystemTimeStruct SystemTime { get; set; }

	


		/// <summary>
		/// Creates an alarm to restart a given process
		/// </summary>
		/// <param name="Process">The name of the process to be restarted</param>
		/// <param name="Time">Alarm time</param>
		/// <returns>True on success, False otherwise</returns>
		public abstract bool Alarm( string Process, SystemTimeStruct Time);

		/// <summary>
		/// Delete an existing alarm
		/// </summary>
		/// <param name="Process">The name of the process owning the alarm</param>
		/// <returns>True if a matching alarm exists, False if there is no matching alarm</returns>
		public abstract bool DeleteAlarm(string Process);
	}
}
