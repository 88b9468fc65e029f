/*
 * Draws straight segments through the listed transforms' positions, each raised by offset, with no
 * curve interpolation. Update rebuilds the LineRenderer only when it sees a points list it has not
 * stored before. Fewer than two points leaves the line unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BezierCurveMultiplePointLineRenderer : MonoBehaviour
{
    public int vertexCount = 12;
    public List<Transform> points;
    public LineRenderer lineRenderer;
    /// <summary>
    /// Lifts every vertex 1.5 units on y.
    /// </summary>
    Vector3 offset = new Vector3 (0, 1.5f, 0);
    List<Transform> originalPoints;
    bool doPointsChange;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (points == null || lineRenderer == null)
            return;

        if (points.Count <= 1)
            return;

        // This compares list references. Assigning a new list triggers a redraw, but adding to the
        // same list or moving its transforms does not.
        if(originalPoints != points)
        {
            doPointsChange = true;
            originalPoints = points;

        }
        if(doPointsChange)
        {
            List<Vector3> pointList = new List<Vector3>();

            foreach(var point in points)
            {
                var bezierPoint = point.position+offset;

                pointList.Add(bezierPoint);
            }

            lineRenderer.positionCount = pointList.Count;
            lineRenderer.SetPositions(pointList.ToArray());

            doPointsChange = false;
        }


    }

    private void OnDrawGizmos()
    {
    }
}
