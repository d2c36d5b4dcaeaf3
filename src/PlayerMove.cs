/*
 * Builds the curve from newcurver at Start and walks this object along it through MoveObject.use.
 * Each segment between samples is a Speed-mode move lasting its length divided by speed and easing
 * at both ends; the last point is then set directly.
 */
using UnityEngine;
using System.Collections;

public class PlayerMove : MonoBehaviour {

    public Transform targetposition;

    public Vector3[] pointsarray;

    public NewCurver newcurver;

    public float time = 2f , speed = 100f;

    void Start()
    {
        newcurver.Setpoints();
        pointsarray = newcurver.patharray;
        StartCoroutine(MoveCoroutine());
    }


    IEnumerator MoveCoroutine()
    {
        for(int i = 0;i < (pointsarray.Length - 1);i ++)
        {
            yield return MoveObject.use.Translation(transform , pointsarray[i],pointsarray[i + 1],speed , MoveObject.MoveType.Speed);
        }
        transform.position = pointsarray[pointsarray.Length -1];
    }
}
