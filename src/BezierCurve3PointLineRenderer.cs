/*
 * Draws a quadratic Bezier curve through a LineRenderer, in edit mode as well. point1 and point3
 * are the ends and point2 pulls the curve toward itself. Each Update resamples the whole curve by
 * lerping along both control legs and then between the two results. Gizmos show the two legs and
 * red chords between them.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BezierCurve3PointLineRenderer : MonoBehaviour
{
    public int vertexCount = 12;
    public Transform point1;
    public Transform point2;
    public Transform point3;

    public LineRenderer lineRenderer;

    void Update()
    {
        if (point1 == null || point2 == null || point3 == null || lineRenderer == null)
            return;
            
        List<Vector3> pointList = new List<Vector3>();

        // Sampling steps by 1/vertexCount while ratio stays at most 1, giving about vertexCount+1
        // points. For example, at ratio 0.5 the two leg midpoints are lerped halfway, which gives
        // 0.25·p1 + 0.5·p2 + 0.25·p3.
        for (float ratio = 0; ratio <= 1; ratio += 1.0f / vertexCount)
        {
            var tangentLineVertex1 = Vector3.Lerp(point1.position, point2.position, ratio);
            var tangentLineVertex2 = Vector3.Lerp(point2.position, point3.position, ratio);
            var bezierPoint = Vector3.Lerp(tangentLineVertex1, tangentLineVertex2, ratio);

            pointList.Add(bezierPoint);
        }

        lineRenderer.positionCount = pointList.Count;
        lineRenderer.SetPositions(pointList.ToArray());
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(point1.position, point2.position);

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(point2.position, point3.position);

        Gizmos.color = Color.red;
        // The chords start half a step in (1/24 when vertexCount is 12), so they fall between
        // curve samples. Their envelope outlines the curve.
        for (float ratio = 1.0f / (2.0f * vertexCount); ratio < 1; ratio += 1.0f / vertexCount)
        {
            Gizmos.DrawLine(Vector3.Lerp(point1.position, point2.position, ratio), Vector3.Lerp(point2.position, point3.position, ratio));
        }
    }
}
