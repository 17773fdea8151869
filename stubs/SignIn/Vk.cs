// Stand-in for the VK SDK namespace (Vk): imported by the game's achievements code, nothing in it is used.
namespace Vk
{
	/// <summary>Placeholder so the namespace exists.</summary>
	public static class VkPlaceholder
	{
	}
}
