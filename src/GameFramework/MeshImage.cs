using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// An image drawn clipped to the shape of its mask.
    /// </summary>
    public class MeshImage : MonoBehaviour
    {
        public MeshMask mask;
    }
}
