namespace RalmeNex.MySelfieStory2.Analytics
{
	/// <summary>
	/// Tutorial steps reported to analytics; the backends get the step's number.
	/// </summary>
	public enum ETutorialStep
	{
		TakeShot_Step2,
		PhotoDetails_Step3,
		PhotoDetails_Step3_1,
		PhotoDetails_Step5,
		PhotoDetails_Step5_1,
		PhotoDetails_Step5_2,
		PhotoDetails_Step6,
		PhotoDetails_Step6_2,
		PhotoDetails_Step7_1,
		MainMenu_Step1
	}
}
