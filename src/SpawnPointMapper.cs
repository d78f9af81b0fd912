/*
 * Rebuilds a grid of spawn points under a parent and registers their poppers with the
 * PopController, replacing whatever points and poppers were there before.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnPointMapper : MonoBehaviour {

    public Vector3 startPos;
    public GameObject spawnPointParent;
    public GameObject spawnPointObject;
    public PopController popController;

    public int count = 6;
    public int countPerRow = 3;
    
    public float xOffset = 3f;
    public float zOffset = 3f;

    public void MapSpawnPoints()
    {
        // Children are copied to a list first so destroying them does not disturb the enumeration;
        // DestroyImmediate removes them at once rather than at the end of the frame.
        List<Transform> children = spawnPointParent.transform.Cast<Transform>().ToList();
        foreach (Transform child in children)
        {
            GameObject.DestroyImmediate(child.gameObject);
        }

        popController.poppers.Clear();

        for (int i = 0; i < count; ++i)
        {
            GameObject spawnPoint = GameObject.Instantiate<GameObject>(spawnPointObject);
            spawnPoint.transform.SetParent(spawnPointParent.transform);
            // The grid fills row by row. Example: with 3 per row, index 4 lands at column 1, row
            // 1, one xOffset and one zOffset away from startPos.
            int xIndex = i % countPerRow;
            int zIndex = i / countPerRow;
            spawnPoint.transform.localPosition = new Vector3(startPos.x + (xOffset * xIndex), startPos.y, startPos.z + (zOffset * zIndex));

            Popper popper = spawnPoint.GetComponent<Popper>();
            if (popper != null)
            {
                // Only spawn points that carry a Popper are registered, in creation order.
                popController.poppers.Add(popper);
            }
        }
    }
}
