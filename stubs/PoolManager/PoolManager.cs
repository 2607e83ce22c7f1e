// Stand-in for PoolManager (PathologicalGames): named spawn pools that clone or reuse instances of their prefabs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        // The spawn pools of the scene by poolName (a pool registers on Awake and leaves on OnDestroy).
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            EngineHost.Reset += () => Pools.Clear();
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();

        private class Instance
        {
            public Transform prefab;
            public Transform item;
            public bool spawned;
        }

        private readonly List<Instance> instances = new List<Instance>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
                PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform prefab = prefabs.Find(p => p != null && p.name == prefabName);
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }

            instances.RemoveAll(i => i.item == null);
            Instance instance = instances.Find(i => i.prefab == prefab && !i.spawned);
            if (instance == null)
            {
                GameObject clone = (GameObject)Instantiate(prefab.gameObject, pos, rot);
                clone.name = prefab.name + (instances.FindAll(i => i.prefab == prefab).Count + 1).ToString("000");
                instance = new Instance { prefab = prefab, item = clone.transform };
                instances.Add(instance);
            }

            instance.spawned = true;
            Transform item = instance.item;
            item.parent = transform;
            item.position = pos;
            item.rotation = rot;
            item.gameObject.SetActive(true);
            item.gameObject.SendMessage("OnSpawned", null, SendMessageOptions.DontRequireReceiver);
            return item;
        }

        public void Despawn(Transform item)
        {
            Instance instance = instances.Find(i => i.item == item);
            if (instance == null || !instance.spawned) return;
            instance.spawned = false;
            item.gameObject.SendMessage("OnDespawned", null, SendMessageOptions.DontRequireReceiver);
            item.parent = transform;
            item.gameObject.SetActive(false);
        }

        public void Despawn(Transform item, float seconds)
        {
            StartCoroutine(DespawnAfter(item, seconds));
        }

        private IEnumerator DespawnAfter(Transform item, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (item != null) Despawn(item);
        }
    }
}
