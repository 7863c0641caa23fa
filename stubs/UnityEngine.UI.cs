// Stand-in for the engine's UI module (UnityEngine.UI) and for the UnityScript runtime namespaces
// that the scripts import but never call: only the members the scripts use, nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }

	public class Image : Behaviour { public Color color = new Color(1, 1, 1, 1); }

	public class Toggle : Behaviour { public bool isOn = true; }
}

namespace Boo.Lang.Runtime { public static class ImportOnly { } }

namespace UnityScript.Lang { public static class ImportOnly { } }
