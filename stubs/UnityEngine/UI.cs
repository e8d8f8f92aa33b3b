// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events).
namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public abstract class UnityEvent<T0>
	{
	}
}
