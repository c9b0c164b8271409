// Engine stand-in: namespaces the scripts import that need only exist.
namespace UnityEngine { }
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Networking { }
namespace UnityEngine.Events { internal class EventsPlaceholder { } }
namespace UnityEngine.Rendering { internal class RenderingPlaceholder { } }
namespace UnityScript { }
namespace UnityScript.Lang { internal class LangPlaceholder { } }
