/*
 * Moves its transform along a path of points at speed units a second, from the first point to the
 * last (the last to the first when reverse), and invokes eventMoveFinish at the end. The ease is
 * kept but the motion is even.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class SplineMove : MonoBehaviour
{
    public float speed = 1;
    public bool reverse;
    public Ease easeType = Ease.Linear;
    public UnityEvent eventMoveFinish = new UnityEvent();
    Vector3[] path = new Vector3[0];
    Vector3[] points;
    int index;
    bool isMoving;

    public void SetPath(Vector3[] _path)
    {
        path = _path;
    }

    public void ResetToStart()
    {
        points = (Vector3[])path.Clone();
        if (reverse)
            System.Array.Reverse(points);
        index = 1;
        if (points.Length > 0)
            transform.position = points[0];
    }

    public void StartMove()
    {
        if (points == null)
            ResetToStart();
        isMoving = true;
    }

    public void Stop()
    {
        isMoving = false;
    }

    void Update()
    {
        if (!isMoving)
            return;
        float step = speed * Time.deltaTime;
        while (index < points.Length)
        {
            Vector3 pos = transform.position;
            Vector3 dir = points[index] - pos;
            float dist = dir.magnitude;
            if (dist > step)
            {
                transform.position = pos + dir * (step / dist);
                return;
            }
            transform.position = points[index];
            step -= dist;
            index++;
        }
        isMoving = false;
        eventMoveFinish.Invoke();
    }
}
