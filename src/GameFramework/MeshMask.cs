using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// Marks a frame whose shape clips the MeshImages linked to it.
    /// </summary>
    public class MeshMask : MonoBehaviour
    {
    }
}
