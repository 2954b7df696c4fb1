// Stand-in for the game engine's UI text component: holds the text it would show.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
