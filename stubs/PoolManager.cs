// Stand-in for the PathologicalGames pool manager plug-in: a working replacement. A pool is made on
// first use of its name. Spawn reuses a despawned copy of the prefab or instantiates a new one,
// activates it and sends it OnSpawned; Despawn deactivates it and sends OnDespawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

	public static class PoolManager {
		public static readonly SpawnPools Pools = new SpawnPools();
	}

	public class SpawnPools {
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName] {
			get {
				if (!pools.ContainsKey(poolName)) pools[poolName] = new SpawnPool();
				return pools[poolName];
			}
		}

		internal void Clear() {
			pools.Clear();
		}
	}

	public class SpawnPool {
		readonly List<KeyValuePair<Transform, Transform>> despawned = new List<KeyValuePair<Transform, Transform>>();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

		public Transform Spawn(Transform prefab) {
			despawned.RemoveAll(item => !item.Value);
			int i = despawned.FindIndex(item => item.Key == prefab);
			Transform instance;
			if (i >= 0) {
				instance = despawned[i].Value;
				despawned.RemoveAt(i);
			} else {
				instance = (Transform)Object.Instantiate(prefab);
				prefabOf[instance] = prefab;
			}
			instance.gameObject.SetActive(true);
			instance.gameObject.Send("OnSpawned", null, false);
			return instance;
		}

		public void Despawn(Transform instance) {
			instance.gameObject.SetActive(false);
			instance.gameObject.Send("OnDespawned", null, false);
			despawned.Add(new KeyValuePair<Transform, Transform>(prefabOf[instance], instance));
		}
	}
}
