/*
 * Reads a map's layout from its child transforms by fixed index. It caches the border corner
 * positions and the enemy spawn points, then posts a CREATE_ENEMY notification with this map as
 * both sender and parameter. Any enemies and coffins held in its lists are deactivated when the
 * map is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class O_Map : MonoBehaviour {
    public int coffinCount;
    public EnemyType enemyType;
    public int enemyCount;

    public Transform[] createEnemyZoneList;
    private Transform createEnemyZone;

    private Transform mapBorder;
    public Vector3 borderTopLeft, borderBottomRight;

    public Transform nowMapCenterPivot;
    public Transform nowMapTopLeft, nowMapBottomRight;

    public List<GameObject> enemyList;
    public List<GameObject> coffinList;

    /// <summary>
    /// Children must be in this order: 0 center pivot, 1 and 2 corners, 3 spawn zone parent, 4
    /// border; a missing child index throws.
    /// </summary>
    public void Init() {
        nowMapCenterPivot = transform.GetChild(0);

        nowMapTopLeft = transform.GetChild(1);
        nowMapBottomRight = transform.GetChild(2);

        createEnemyZone = transform.GetChild(3);
        mapBorder = transform.GetChild(4);

        borderTopLeft = mapBorder.GetChild(0).position;
        borderBottomRight = mapBorder.GetChild(1).position;

        createEnemyZoneList = new Transform[createEnemyZone.childCount];
        for (int i = 0; i < createEnemyZoneList.Length; ++i) {
            createEnemyZoneList[i] = createEnemyZone.GetChild(i);
        }
        // Posted last, so handlers can read the filled spawn list and border positions.
        M_EventManager.Instance.PostNotification(ZennoVia.EnumList.EVENT_TYPE.CREATE_ENEMY, this, this);
    }

    /// <summary>
    /// Objects are only deactivated; the lists keep their entries.
    /// </summary>
    void OnDisable() {
        foreach (var enemy in enemyList) {
            enemy.SetActive(false);
        }
        foreach (var coffin in coffinList) {
            coffin.SetActive(false);
        }
    }
}
