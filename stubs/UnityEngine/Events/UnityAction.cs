// Stand-in for the Unity engine's UnityEngine.Events namespace, which the game imports.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
