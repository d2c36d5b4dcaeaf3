/*
 * Turns the positions of pathpoints into a Bezier curve sampled at evenly spaced parameters and
 * stores it in patharray, which PlayerMove reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewCurver : MonoBehaviour {
    public Transform[] pathpoints;

    public Vector3[] patharray;


    public void Setpoints()
    {
        Vector3[] positions = new Vector3[pathpoints.Length];

        for (int i = 0; i < pathpoints.Length; i++)
        {
            positions[i] = pathpoints[i].position;
        }

        patharray = MakeSmoothCurve(positions , 10f);
    }


    public Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve , float smoothness)
{
       
    List<Vector3> points;
    List<Vector3> curvedPoints;
    int pointsLength = 0;
    int curvedLength = 0;

    if(smoothness < 1.0f) smoothness = 1.0f;

    pointsLength = arrayToCurve.Length;

    // n points at smoothness 10 give curvedLength 10n-1 and 10n samples, with t = i/(10n-1)
    // running from 0 to 1.
    curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
    curvedPoints = new List<Vector3>(curvedLength);
        
    float t = 0.0f;
    for(int pointInTimeOnCurve = 0;pointInTimeOnCurve < curvedLength+1;pointInTimeOnCurve++){
    t = Mathf.InverseLerp(0,curvedLength,pointInTimeOnCurve);

    // Copied fresh for each sample because the passes below overwrite the list; afterwards
    // points[0] is the curve point at t, and the curve touches only the first and last control
    // points.
    points = new List<Vector3>(arrayToCurve);

    for(int j = pointsLength - 1; j > 0; j--){
    for(int i = 0; i < j; i++){
    points[i] = (1-t)*points[i] + t*points[i+1];
    }
    }

    curvedPoints.Add(points[0]);
        
    }

    return(curvedPoints.ToArray());
}
}
