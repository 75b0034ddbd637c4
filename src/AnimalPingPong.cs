/*
 * Moves this object back and forth along PathPoints in order, snapping to the first point at start
 * and turning around at either end.
 */
using UnityEngine;

public class AnimalPingPong : MonoBehaviour {
    int index = 0;
    public GameObject[] PathPoints;
    public float speed = 10;
    int direction = 1;
	void Start ()
    {
        transform.position = PathPoints[index].transform.position;
	}
	
	void Update ()
    {
        transform.position = Vector3.MoveTowards(transform.position, PathPoints[index].transform.position, speed * Time.deltaTime);

        if (Vector3.Distance(transform.position, PathPoints[index].transform.position) <= 0.1f)
            GetNextPoint();
	}

    void GetNextPoint()
    {
        // Direction flips only at the two ends; with three points the index runs 0, 1, 2, 1, 0, 1
        // and so on.
        if (index <= 0)
            direction = 1;
        else if(index>=PathPoints.Length-1)
            direction = -1;

        index += direction;
    }
}
