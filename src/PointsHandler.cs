/*
 * ShowPointsAt converts a world position to a main-camera screen position and spawns pointsPrefab
 * there. It then parents the object to parentCanvas, keeping that position, and sets its Point
 * text.
 */
using UnityEngine;

public class PointsHandler : MonoBehaviour
{

    public Canvas parentCanvas;
    public GameObject pointsPrefab;

	// Use this for initialization
	void Start ()
    {

    }

    public void ShowPointsAt (Vector3 pos, int points)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        GameObject pointObject = Instantiate(pointsPrefab);
        pointObject.transform.position = screenPos;
        pointObject.transform.SetParent(parentCanvas.transform);

        Point point = pointObject.GetComponent<Point>();
        point.SetPoint(points);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
