/*
 * Animates the GamePiece on the same object to a grid cell, updating its grid coordinates first
 * and then sliding it linearly over the given time.
 */
using UnityEngine;
using System.Collections;

public class MoveablePiece : MonoBehaviour
{

    private GamePiece piece;
    private IEnumerator moveCoroutine;

    void Awake()
    {
        piece = GetComponent<GamePiece>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Move(int newx, int newy, float time)
    {
        // Stopping the running move keeps two coroutines from writing the position at once; the
        // new move starts from wherever the piece currently is.
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }
        moveCoroutine = MoveCoroutine(newx, newy, time);
        StartCoroutine(moveCoroutine);
    }
    private IEnumerator MoveCoroutine(int newx, int newy, float time)
    {
        // Coordinates change before the slide, so grid logic sees the piece at its destination at
        // once.
        piece.X = newx;
        piece.Y = newy;

        Vector3 startpos = transform.position;
        Vector3 endpos = piece.GridRef.GetWorldPosition(newx, newy);
        float t = 0;
        while (t <= time)
        {
            piece.transform.position = Vector3.Lerp(startpos, endpos, t / time);
            yield return 0;
            t += Time.deltaTime;
        }
        // The loop can end with t/time just under 1, so this snaps it exactly.
        piece.transform.position = endpos;
    }
}
