// Stand-in for the Sdkbox in-app purchase plug-in: only its Product type. Nothing here buys, so no
// purchase succeeds but through a test's own call of the game's onSuccess.
namespace Sdkbox
{
    public class Product
    {
        public string name;
        public string id;
    }
}
