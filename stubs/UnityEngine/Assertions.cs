// Stand-in for UnityEngine.Assertions (engine): the namespace the game imports; nothing of it is called.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
