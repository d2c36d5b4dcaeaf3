/*
 * Holds per-level settings edited in the Unity inspector and carries the chosen level number
 * between scenes. Each Level keeps its serialized fields private and exposes them through
 * read-only properties; only the fruit check can also be set. LevelSelected reads the number that
 * MainMenu.Btn stores under the LevelBtn PlayerPrefs key and caches it in a static field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Runtime;

public class LEVELS : MonoBehaviour
{

    
    /// <summary>
    /// Serializable so the inspector can show and save a list of these; fruit targets and solid
    /// cells are lists of nested serializable entries.
    /// </summary>
    [Serializable]
    public class Level
    {
        [SerializeField]
        string LevelNo;
        [SerializeField]
        int GridColumn;
        [SerializeField]
        int GridRow;
        [SerializeField]
        bool ScoreCheck;
        [SerializeField]
        bool MoveCheck;
        [SerializeField]
        int TotalMove;
        [SerializeField]
        float Target_Score;
        [SerializeField]
        bool FruitCheck;
        [Serializable]
        public class FruitsData
        {
            public FruitPiece.FruitType Type;
            public int Target;
        }
        public List<FruitsData> Fruits;
        [SerializeField]
        bool hasSolid;
        [Serializable]
        public class SolidPieces
        {
            public int colPos;
            public int rowPos;
        }
        public List<SolidPieces> SolidPiece;


        public int GRIDCOLUMN { get { return GridColumn; } }
        public int GRIDROW { get { return GridRow; } }
        public bool SCORECHECK { get { return ScoreCheck; } }
        public bool MOVECHECK { get { return MoveCheck; } }
        public int TOTALMOVE { get { return TotalMove; } }
        public float Target_SCORE { get { return Target_Score; } }
        public bool FruitCHECK { get { return FruitCheck; } set { FruitCheck = value; } }
        public bool HASSOLID { get { return hasSolid; } }

        public int FruitCount { get { return Fruits.Count; } }
    }
    public List<LEVELS.Level> lev;
    /// <summary>
    /// Static, so the value survives scene loads; 30 is returned until a level number has been
    /// stored.
    /// </summary>
    private static int levelselected = 30;
    public int LevelSelected
    {
        get
        {
            // The key is deleted after reading so it is used only once: after Btn(5), the first
            // read returns 5 and later reads return the cached 5 until another button writes the
            // key again.
            if (PlayerPrefs.HasKey("LevelBtn"))
            {
                levelselected = PlayerPrefs.GetInt("LevelBtn");
                PlayerPrefs.DeleteKey("LevelBtn");
            }
            return levelselected;
        }
        set
        {
            levelselected = value;
        }
    }

    public void Start()
    {
        


    }

    public List<LEVELS.Level> Levels;

}
