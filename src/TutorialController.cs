/// <summary>
/// The tutorial GameViewController runs on a level's first play; the step handling is
/// TutorialStepController's.
/// </summary>
public class TutorialController : TutorialStepController
{
}
