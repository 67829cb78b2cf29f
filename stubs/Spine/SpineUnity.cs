// Stand-in for spine-unity 3.x's namespace (Spine runtime): KataPlayer.cs imports it and uses nothing from it.
namespace Spine.Unity
{
}
