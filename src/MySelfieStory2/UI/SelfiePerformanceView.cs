/*
 * Shows a performance value as an arrow angle and a bar colour, driven by a view model's
 * onPerformanceUpdated event. Init draws the model's starting value at once and subscribes to the
 * event; Terminate unsubscribes, and Init calls it first when a model is replaced. With a positive
 * performanceUpdateSpeed, each event only sets a target and Update moves the shown value toward
 * it. Otherwise each event is drawn immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfiePerformanceView : RectObject
	{
		public Image barImage;
		public RectTransform arrowTransform;
		public SubstrateLabelView hintLabel;

		/// <summary>
		/// Units of performance per second of unscaled time; zero or below turns the easing off.
		/// </summary>
		public float performanceUpdateSpeed;
		public float arrowMinAngle = 90f;
		public float arrowMaxAngle = 90f;

		public Color lowColor;
		public Color mediumColor;
		public Color highColor;

		private float currentPerformance;
		private float targetPerformance;

	    public SelfiePerformanceViewModel ViewModel { get; private set; }

		public void Init(SelfiePerformanceViewModel viewModel)
		{
		    if (ViewModel != null)
		    {
		        Terminate();
		    }

		    ViewModel = viewModel;

		    // Target and current both start at the model's value, so Update has nothing to animate
		    // until the first event arrives.
		    targetPerformance = ViewModel.Performance;
			UpdatePerformance(ViewModel.Performance);

			if (hintLabel != null)
			{
				hintLabel.SetLabelText(ViewModel.HintText);
			}

		    ViewModel.onPerformanceUpdated += PerformanceUpdatedHandler;
		}

		public void Terminate()
		{
		    if (ViewModel != null)
		    {
		        ViewModel.onPerformanceUpdated -= PerformanceUpdatedHandler;
		    }

		    ViewModel = null;
		}

	    private void PerformanceUpdatedHandler(float performance)
	    {
	        if (performanceUpdateSpeed > 0)
	        {
	            targetPerformance = performance;
	        }
            else
	        {
	            UpdatePerformance(performance);
	        }
	    }

		private void UpdatePerformance(float performance)
		{
			Vector3 initialRotation = arrowTransform.localEulerAngles;
			arrowTransform.localEulerAngles = new Vector3(initialRotation.x, initialRotation.y, 
				Mathf.Lerp(arrowMinAngle, arrowMaxAngle, performance));

			// Colour bands: 0 gives lowColor, 0.125 is halfway from low to medium, 0.25 to 0.5
			// stays medium, 0.75 is halfway from medium to high, and 1 gives highColor. Color.Lerp
			// clamps its factor, so values outside 0..1 stay at the end colours.
			if (performance <= 0.25f)
			{
				barImage.color = Color.Lerp(lowColor, mediumColor, performance * 4);
			}
			else if (performance <= 0.5f)
			{
				barImage.color = mediumColor;
			}
			else
			{
				barImage.color = Color.Lerp(mediumColor, highColor, (performance - 0.5f) * 2);
			}

			currentPerformance = performance;
		}

		void Update()
		{
			if (performanceUpdateSpeed <= 0)
			    return;

			if (currentPerformance != targetPerformance)
			{
				// Sign makes the step a fixed speed × frame time whatever the distance. For
				// example, speed 0.5 and a 0.02 s frame move the value by 0.01 toward the target.
				float deltaPerf = Mathf.Sign(targetPerformance - currentPerformance);
				float increment = deltaPerf * performanceUpdateSpeed * Time.unscaledDeltaTime;

				// The clamp keeps the result between the current value and the target, so it eases
				// down as well as up and stops on the target.
				float currentPerf = Mathf.Clamp(increment + currentPerformance,
					Mathf.Min(currentPerformance, targetPerformance), Mathf.Max(currentPerformance, targetPerformance));
				UpdatePerformance(currentPerf);
			}
		}
	}
}
