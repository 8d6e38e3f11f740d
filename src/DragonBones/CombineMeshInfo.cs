/*
 * Struct pairing a proxy slot with CombineInstance and slot lists; copies of it share those same
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones {
    public struct CombineMeshInfo {
        public UnitySlot proxySlot;
        public List<CombineInstance> combines;
        public List<UnitySlot> slots;
    }
}
