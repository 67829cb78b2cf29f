// Stand-in for Unity's UnityEngine.UI namespace (Unity engine): Player.cs imports it and uses nothing from it.
namespace UnityEngine.UI
{
}
