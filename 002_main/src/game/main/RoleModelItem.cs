/*
 * Plain record holding a default model, prefab, prefab flag and extra string.
 */
using UnityEngine;
using game.main;

namespace game.main {
	public class RoleModelItem {
		public DefaultRoleModel defaultObj;
		public GameObject prefab;
		public bool isPrefab;
		public string extraData;
	}
}
