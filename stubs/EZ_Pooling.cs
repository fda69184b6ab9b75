// Stand-in for the EZ_Pooling plug-in: reuses despawned clones of a prefab instead of making new ones.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        private static readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<Transform, List<Transform>> idleOf = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);
        private static readonly HashSet<Transform> idle = new HashSet<Transform>(ReferenceEqualityComparer.Instance);

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            Transform clone = null;
            if (idleOf.TryGetValue(prefab, out List<Transform> list))
            {
                while (clone == null && list.Count > 0)
                {
                    clone = list[list.Count - 1];
                    list.RemoveAt(list.Count - 1);
                    idle.Remove(clone);
                    if (clone == null)
                    {
                        prefabOf.Remove(clone);
                    }
                }
            }
            if (clone == null)
            {
                clone = Object.Instantiate(prefab, position, rotation);
                prefabOf[clone] = prefab;
            }
            clone.position = position;
            clone.gameObject.SetActive(true);
            clone.gameObject.SendMessage("OnSpawned");
            return clone;
        }

        public static void Despawn(Transform t)
        {
            if (!prefabOf.TryGetValue(t, out Transform prefab))
            {
                t.gameObject.SetActive(false);
                return;
            }
            if (!idle.Add(t))
            {
                return;
            }
            t.gameObject.SendMessage("OnDespawned");
            t.gameObject.SetActive(false);
            if (!idleOf.TryGetValue(prefab, out List<Transform> list))
            {
                idleOf[prefab] = list = new List<Transform>();
            }
            list.Add(t);
        }

        internal static void HostReset()
        {
            prefabOf.Clear();
            idleOf.Clear();
            idle.Clear();
        }
    }
}
