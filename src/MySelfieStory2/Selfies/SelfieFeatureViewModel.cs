/*
 * Abstract base for a timed selfie feature. It holds the selfie id, the title, an active flag and
 * the remaining time. Subclasses set these through protected setters in Refresh and UpdateValues,
 * and the callbacks fire only when a value actually changes.
 */
using RalmeNex.Localization;
using System;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public abstract class SelfieFeatureViewModel
	{
		protected SelfieFeatureViewModel()
		{
		}
		
		public string SelfieId{get; protected set;}
		public string Title{get; protected set;}
		
		public Action<bool> onActiveStateUpdated;
		public bool IsActive
		{
			get
			{
				return isActive;
			}
			
			protected set
			{
				if (value != isActive)
				{
					isActive = value;
					if (onActiveStateUpdated != null)
						onActiveStateUpdated(isActive);
				}
			}
		}
		
		
		public Action<TimeSpan> onElapsedTimeUpdated;
		/// <summary>
		/// The subclasses in this project fill this with their finish time minus the current UTC
		/// time, despite the name.
		/// </summary>
		public TimeSpan ElapsedTime
		{
			get
			{
				return elapsedTime;
			}
			
			protected set
			{
				if (value != elapsedTime)
				{
					elapsedTime = value;
					if (onElapsedTimeUpdated != null)
						onElapsedTimeUpdated(elapsedTime);
				}
			}
		}
		
		/// <summary>
		/// Implementations reload their source data for the given selfie and then recompute
		/// IsActive and ElapsedTime.
		/// </summary>
		public abstract void Refresh(string selfieId);
		public abstract void UpdateValues();
		
		protected bool isActive = false;
		protected TimeSpan elapsedTime;
	}
}
