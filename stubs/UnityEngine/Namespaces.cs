// Stand-in for Unity namespaces that the project names only in `using` lines (no Unity here): a
// namespace exists in C# only when it holds a type, hence one placeholder each.
namespace UnityEngine.SceneManagement { static class Placeholder { } }
namespace UnityEngine.U2D { static class Placeholder { } }
namespace UnityEngine.Serialization { static class Placeholder { } }
namespace UnityEngine.UI.Extensions { static class Placeholder { } }
