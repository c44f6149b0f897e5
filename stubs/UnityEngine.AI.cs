// Stand-in for Unity's navigation namespace (UnityEngine.AI): the game imports it and calls nothing in it.
namespace UnityEngine.AI
{
    internal static class Navigation { }
}
