// Stand-in for 2D Toolkit's camera (tk2d library): a marker component; there is no rendering.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}
