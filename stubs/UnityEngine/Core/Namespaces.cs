// Stand-in for the UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Assertions namespaces:
// src/ names them in usings only, so each holds one of its real types, empty.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.Assertions
{
	public static class Assert { }
}
