/*
 * Scene component that holds the plane's inbound and outbound waypoints, the inbound waypoint
 * index that triggers the fog effect, and the two flight speeds; PlaneControl copies these values
 * once into its own fields.
 */
using UnityEngine;

namespace Proj_CarFactory.Plane
{
    public class MovePath : MonoBehaviour
    {
        [Header("进入的路点")]
        public Transform[] moveInPath;
        [Header("离开的路点")]
        public Transform[] moveOutPath;
        [Header("进入的路点的索引 降落台播放特效")]
        public int startFog = 1;
        /// <summary>
        /// The move states use this as a speed in units per second, because their tweens are speed
        /// based.
        /// </summary>
        [Header("飞入的速度")]
        public float inSpeed = 2.0f;
        [Header("飞出的速度")]
        public float outSpeed = 2.0f;
        
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
