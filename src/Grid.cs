using UnityEngine;
using System.Collections;

/// <summary>
/// Lays out the selected level's board, clears pieces for the power-ups that UIscript arms, and
/// refills the board step by step.
/// </summary>
public class Grid : MonoBehaviour
{
    public LEVELS lvl;
    public UIscript ui;
    public GameObject piecePrefab;
    public float fillTime = 0.1f;

    int xDim, yDim;
    GamePiece[,] pieces;

    /// <summary>
    /// True from the first refill step until the board is full again; UIscript waits on it.
    /// </summary>
    public bool IsFilling { get; private set; }

    void Awake()
    {
        xDim = lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN;
        yDim = lvl.Levels[lvl.LevelSelected - 1].GRIDROW;
        pieces = new GamePiece[xDim, yDim];
        for (int x = 0; x < xDim; x++)
        {
            for (int y = 0; y < yDim; y++)
            {
                SpawnPiece(x, y);
            }
        }
    }

    /// <summary>
    /// One unit a cell, columns left to right, row 0 at the top, centred on the grid.
    /// </summary>
    public Vector3 GetWorldPosition(int x, int y)
    {
        return transform.position + new Vector3(x - (xDim - 1) / 2.0f, (yDim - 1) / 2.0f - y, 0);
    }

    void SpawnPiece(int x, int y)
    {
        GameObject newPiece = Instantiate(piecePrefab, GetWorldPosition(x, y), Quaternion.identity);
        newPiece.transform.parent = transform;
        pieces[x, y] = newPiece.GetComponent<GamePiece>();
        pieces[x, y].X = x;
        pieces[x, y].Y = y;
        pieces[x, y].GridRef = this;
        newPiece.GetComponent<FruitPiece>().Type = (FruitPiece.FruitType)Random.Range(0, System.Enum.GetValues(typeof(FruitPiece.FruitType)).Length);
    }

    /// <summary>
    /// A tap: the armed power-up clears the piece (hammer) or every piece of its fruit (colour),
    /// uses one saved item and is disarmed; with neither armed, nothing happens.
    /// </summary>
    public void PressPiece(GamePiece piece)
    {
        if (ui.DestroyPiece)
        {
            ClearPiece(piece);
            ui.TOTALHAMMER -= 1;
            PlayerPrefs.SetInt("TotalHammer", ui.TOTALHAMMER);
            ui.DestroyPiece = false;
        }
        else if (ui.DestroyMatch)
        {
            FruitPiece.FruitType type = piece.GetComponent<FruitPiece>().Type;
            foreach (GamePiece other in pieces)
            {
                if (other != null && other.GetComponent<FruitPiece>().Type == type)
                {
                    ClearPiece(other);
                }
            }
            ui.TOTALCOLOR -= 1;
            PlayerPrefs.SetInt("ColorMatch", ui.TOTALCOLOR);
            ui.DestroyMatch = false;
        }
        else
        {
            return;
        }
        Refill();
    }

    public void ClearPiece(GamePiece piece)
    {
        pieces[piece.X, piece.Y] = null;
        Destroy(piece.gameObject);
    }

    public void Refill()
    {
        if (!IsFilling)
        {
            StartCoroutine(Fill());
        }
    }

    IEnumerator Fill()
    {
        IsFilling = true;
        while (FillStep())
        {
            yield return new WaitForSeconds(fillTime);
        }
        IsFilling = false;
    }

    /// <summary>
    /// Every piece with an empty cell below falls one row, and each empty top cell gets a new
    /// piece; returns false once nothing is left to do.
    /// </summary>
    bool FillStep()
    {
        bool changed = false;
        for (int y = yDim - 2; y >= 0; y--)
        {
            for (int x = 0; x < xDim; x++)
            {
                if (pieces[x, y] != null && pieces[x, y + 1] == null)
                {
                    pieces[x, y + 1] = pieces[x, y];
                    pieces[x, y] = null;
                    pieces[x, y + 1].GetComponent<MoveablePiece>().Move(x, y + 1, fillTime);
                    changed = true;
                }
            }
        }
        for (int x = 0; x < xDim; x++)
        {
            if (pieces[x, 0] == null)
            {
                SpawnPiece(x, 0);
                changed = true;
            }
        }
        return changed;
    }
}
