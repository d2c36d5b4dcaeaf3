/*
 * Flies this object along a path and then hits a game piece. StartBirdThrow stores the points and
 * starts MoveCoroutine, which moves through each consecutive pair in turn, snaps to the last
 * point, calls BirdHit if the piece is not null, and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThrowBird : MonoBehaviour
{
    public Transform targetposition;
    public Vector3[] pointsarray;
    public float time=2.0f;
    public float speed=100;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void StartBirdThrow(Transform target, GamePiece piece, Vector3[] points)
    {
        targetposition = target;
        pointsarray = points;
        StartCoroutine(MoveCoroutine(piece));
    }
    IEnumerator MoveCoroutine(GamePiece piece)
    {

        int i = 0;
        // With n points there are n-1 legs. A single point skips the loop, but the array needs at
        // least one point for the final snap.
        while (i < pointsarray.Length-1)
        {
            yield return MoveObject.use.Translation( transform, pointsarray[i], pointsarray[i+1], speed, MoveObject.MoveType.Speed);
            i++;
        }
        transform.position = pointsarray[pointsarray.Length-1];
        if (piece != null)
        { 
            piece.BirdHit();
        }
        Destroy(gameObject);
    }

   
}
