// Stand-in for Standard Assets' AutoMoveAndRotate: a part that turns on its own, which the game only
// enables and disables.
using UnityEngine;

public class AutoMoveAndRotate : MonoBehaviour { }
