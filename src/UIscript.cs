/*
 * Drives the level's HUD and end-of-level flow for the level in lvl, whose LevelSelected is
 * 1-based and indexes Levels at LevelSelected-1. Awake loads the stored power-up counts from
 * PlayerPrefs, sets the move budget and fits the camera to the grid. Update handles pause input,
 * starts ShowDialog once moves reach zero, and reveals in-play stars. ShowDialog waits for grid
 * filling to end, then shows the over or complete panel, saves unlock progress and the best stars,
 * and grants a reward. Power-up buttons only set the DestroyPiece or DestroyMatch flags, which are
 * read through the properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIscript : MonoBehaviour
{
    public Text moveText, scoreText, matchColorText, hammertext, levelText, targetScore, ScoreText, AddMoveText, starsText;
    public GameObject CompletePanel, OverPanel, PausePanel, Star1, Star2, Star3;
    public Image fillBar, targetBar;
    public Grid grid;
    public int stars;
    public bool flag;
    /// <summary>
    /// Remember which in-play star icons are already shown, so each one is activated at most once.
    /// </summary>
    bool star1, star2, star3;
    [SerializeField]
    bool iscomplete, isover;
    [SerializeField]
    int move;
    int userscore;
    public LEVELS lvl;
    public int TotalHammer, TotalColor, TotalMoves;
    [SerializeField]
    bool destroyPiece, destroyMatch;

    public bool ISComplete
    {
        get { return iscomplete; }
    }

    public bool ISOver
    {
        get { return isover; }
    }

    /// <summary>
    /// The setters of MOVE, Userscore and the TOTAL properties keep their label in step with the
    /// value; writing the backing field directly skips the label.
    /// </summary>
    public int MOVE
    {
        get { return move; }
        set
        {
            move = value;
            moveText.text = move.ToString();
        }
    }

    public int Userscore
    {
        get { return userscore; }
        set
        {
            userscore = value;
            ScoreText.text = userscore.ToString();
        }
    }

    public Image FillBar
    {
        get { return fillBar; }
        set { fillBar = value; }
    }

    public int TOTALHAMMER
    {
        get { return TotalHammer; }
        set
        {
            TotalHammer = value;
            hammertext.text = TotalHammer.ToString();
        }
    }

    public int TOTALCOLOR
    {
        get { return TotalColor; }
        set
        {
            TotalColor = value;
            matchColorText.text = TotalColor.ToString();
        }
    }

    public int TOTALMOVES
    {
        get { return TotalMoves; }
        set
        {
            TotalMoves = value;
            AddMoveText.text = TotalMoves.ToString();
        }
    }

    public bool DestroyPiece
    {
        get { return destroyPiece; }
        set { destroyPiece = value; }
    }

    public bool DestroyMatch
    {
        get { return destroyMatch; }
        set { destroyMatch = value; }
    }

    void Awake()
    {
        if (PlayerPrefs.HasKey("TotalMoves")) // add move 5
        {
            TOTALMOVES = PlayerPrefs.GetInt("TotalMoves");
        }

        if (PlayerPrefs.HasKey("ColorMatch")) // destroy color
        {
            TOTALCOLOR = PlayerPrefs.GetInt("ColorMatch");
        }

        if (PlayerPrefs.HasKey("TotalHammer")) // destroy single tile
        {
            TotalHammer = PlayerPrefs.GetInt("TotalHammer");
        }
        // The labels are written here so that counts with no stored key still show their inspector
        // values.
        levelText.text = lvl.LevelSelected.ToString();
        hammertext.text = TotalHammer.ToString();
        matchColorText.text = TotalColor.ToString();
        AddMoveText.text = TotalMoves.ToString();
        CameraSize(lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN);

        if (lvl.Levels[lvl.LevelSelected - 1].SCORECHECK)
        {
            targetScore.text ="Target: "+ lvl.Levels[lvl.LevelSelected-1].Target_SCORE.ToString();
        }

        if (lvl.Levels[lvl.LevelSelected-1].MOVECHECK)
        {
            move = lvl.Levels[lvl.LevelSelected - 1].TOTALMOVE;
            moveText.text = move.ToString();
        }

        fillBar.fillAmount = 0.0f;
        targetBar.fillAmount = 5.0f/7.0f;
    }

    void Start()
    {
        AdsManager.DisplayBanner();

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Fits the orthographic camera to the grid. Column counts 4 to 7 pick a size, and any other
    /// count leaves the size unchanged. The vertical offset depends on the grid's shape: 7x7 gives
    /// 2.8, 6x6 gives 2.4, 5 rows by 7 columns gives 0.8+2.9-0 = 3.7, and 7 rows by 5 columns gives
    /// 2.7-0.9-0.8 = 1.0.
    /// </summary>
    void CameraSize(int columnsize)
    {
        switch (columnsize)
        {
            case 7:
                Camera.main.orthographicSize = 6.4f;
                break;
            case 6:
                Camera.main.orthographicSize = 5.51f;
                break;
            case 5:
                Camera.main.orthographicSize = 4.6f;
                break;
            case 4:
                Camera.main.orthographicSize = 3.7f;
                break;
        }

        float camPos = 0.0f;
        if (lvl.Levels[lvl.LevelSelected - 1].GRIDROW == lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN)
        {
            camPos = 2.8f - (7 - lvl.Levels[lvl.LevelSelected - 1].GRIDROW) * 0.4f;

        }
        else if (lvl.Levels[lvl.LevelSelected - 1].GRIDROW < lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN)
        {
            float camHelper = (7 - lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN) * 0.4f;
            camPos = (lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN - lvl.Levels[lvl.LevelSelected - 1].GRIDROW) * 0.4f + 2.9f - camHelper;
        }

        else if (lvl.Levels[lvl.LevelSelected - 1].GRIDROW > lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN)
        {
            float camHelper = (7 - lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN) * 0.4f;
            camPos = 2.7f - (lvl.Levels[lvl.LevelSelected - 1].GRIDROW - lvl.Levels[lvl.LevelSelected - 1].GRIDCOLUMN) * 0.45f - camHelper;
        }
       
            // pixelHeight and pixelWidth are ints, so the ratio is an integer quotient; for
            // example, 1920/1080 adds 1 to camPos.
            Camera.main.transform.position = new Vector3(0, (Camera.main.pixelHeight / Camera.main.pixelWidth) + camPos, -10);
    }

    void Update()
    {
        // Escape toggles pause only while neither end panel is up, and the current timeScale
        // decides which way it goes.
        if (Input.GetKeyDown(KeyCode.Escape) == true && iscomplete == false && isover == false)
        {
            if (Time.timeScale == 1.0f)
            {
                showPaused();
            }
            else if (Time.timeScale == 0.0f)
            {
                hidePaused();
            }
        }

        // flag makes ShowDialog start only once when the move count reaches zero; nothing here
        // resets it.
        if (flag == false && MOVE == 0)
        {
            flag = true;
            StartCoroutine(ShowDialog(0));
        }
        ShowGamePlayStars(Userscore);
    }

    /// <summary>
    /// Status 0 is the out-of-moves check, and status 1 goes straight to completion. Returning at
    /// once when a panel is already up keeps the end flow from running twice.
    /// </summary>
    IEnumerator ShowDialog(int status)
    {
        if (iscomplete == true || isover == true)
        {
            yield return null;
        }
        else
        {
            // The score is compared only after the grid has stopped filling.
            yield return new WaitUntil(() => grid.IsFilling == false);
            switch (status)
            {
                case 0:
                case 1:
                    if (status == 0 && Userscore < lvl.Levels[lvl.LevelSelected - 1].Target_SCORE)
                    {
                        OverPanel.SetActive(true);
                        AdsManager.DisplayInt();
                        isover = true;
                        yield break;
                    }

                    CompletePanel.SetActive(true);

                    // Unlock progress only moves forward and stops once the stored value reaches
                    // 300. For example, finishing level 4 with UnlockBtn at 3 stores 5.
                    if (PlayerPrefs.GetInt("UnlockBtn") < (lvl.LevelSelected + 1) && PlayerPrefs.GetInt("UnlockBtn") < 300)
                    {
                        PlayerPrefs.SetInt("UnlockBtn", (lvl.LevelSelected + 1));
                    }
                    stars = ShowStars(Userscore);
                    starsText.text ="Star: "+ stars;

                    // The best star count per level is kept: a missing key is written, and
                    // otherwise only a higher count replaces it.
                    if (!PlayerPrefs.HasKey("Level" + lvl.LevelSelected + "Star"))
                    {
                        PlayerPrefs.SetInt("Level"+ lvl.LevelSelected + "Star", stars);
                    }
                    else if (stars > PlayerPrefs.GetInt("Level" + lvl.LevelSelected + "Star"))
                    {
                        PlayerPrefs.SetInt("Level" + lvl.LevelSelected + "Star", stars);
                    }

                    Reward(Userscore);
                    AdsManager.DisplayInt();
                    iscomplete = true;
                    yield break;
            }
        }
    }

    public void Next()
    {
        
        // Levels run from 1 to 300, and after 300 it wraps to 1. The scene is reloaded so that
        // Awake sets up the new level.
        if(lvl.LevelSelected < 300)
        {
            lvl.LevelSelected += 1;
        }
        else
        {
            lvl.LevelSelected = 1;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Pausing freezes time with timeScale 0; hidePaused and Resume undo it.
    /// </summary>
    void showPaused()
    {
        Time.timeScale = 0.0f;
        PausePanel.SetActive(true);
        AdsManager.DisplayInt();
    }

    void hidePaused()
    {
        Time.timeScale = 1.0f;
        PausePanel.SetActive(false);
    }

    public void Resume()
    {
        Time.timeScale = 1.0f;
        PausePanel.SetActive(false);
    }

    public void Menu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Spends one stored add-move to grant 5 moves and saves the new count. With none stored,
    /// nothing happens.
    /// </summary>
    public void AddMoves()
    {
        if (TOTALMOVES == 0)
        {
            return;
        }
        MOVE = MOVE + 5;
        TOTALMOVES = TOTALMOVES - 1;
        PlayerPrefs.SetInt("TotalMoves", TOTALMOVES);
    }

    /// <summary>
    /// Hammer and MatchColorDestroy only arm a mode and leave the stored counts unchanged; arming
    /// one clears the other in PowerUps.
    /// </summary>
    public void Hammer()
    {
        if (TOTALHAMMER == 0)
        {
            return;
        }
        
        PowerUps(1);
    }

    public void MatchColorDestroy()
    {
        if (TOTALCOLOR == 0)
        {
            return;
        }
        PowerUps(2);
    }

    void PowerUps(int power)
    {
        switch(power)
        {
            case 1:
                destroyPiece = true;
                destroyMatch = false;
                break;
            case 2:
                destroyMatch = true;
                destroyPiece = false;
                break;
        }
        
    }

    /// <summary>
    /// Stars on completion for target T are 3 at T*1.4 or more, 2 at T*1.2 or more, and otherwise
    /// 1. For example, T = 1000 gives 3 stars at 1400 and 2 at 1200. Children 5, 6 and 7 of
    /// CompletePanel are activated, one per star earned.
    /// </summary>
    public int ShowStars(int score)
    {
        CompletePanel.transform.GetChild(5).transform.gameObject.SetActive(true);
        int star =1;
        float target = lvl.Levels[lvl.LevelSelected - 1].Target_SCORE;
        if(score >= target + (target/2.5))
        {
            star = 3;
            CompletePanel.transform.GetChild(6).transform.gameObject.SetActive(true);
            CompletePanel.transform.GetChild(7).transform.gameObject.SetActive(true);
        }
        else if (score >= target + (target/5.0f))
        {
            star = 2;
            CompletePanel.transform.GetChild(6).transform.gameObject.SetActive(true);
        }

        return star;
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("MenuOn/Off");
    }

    /// <summary>
    /// Grants at most one power-up, by the highest threshold passed: above 30000 an add-move, above
    /// 25000 a color destroy, above 20000 a hammer. Each is saved at once, and a score of 20000 or
    /// less gives nothing.
    /// </summary>
    void Reward(int score)
    {
        int totalStars = 0;
        for (int i = 1; i <= 300; i++)
        {
            totalStars = totalStars+PlayerPrefs.GetInt("Level"+i+"Star");
        }

        if(score > 30000)
        {
            TOTALMOVES += 1;
            PlayerPrefs.SetInt("TotalMoves", TOTALMOVES);
        }
        else if(score > 25000)
        {
            TOTALCOLOR += 1;
            PlayerPrefs.SetInt("ColorMatch", TOTALCOLOR);
        }
        else if(score > 20000)
        {
            TOTALHAMMER += 1;
            PlayerPrefs.SetInt("TotalHammer", TOTALHAMMER);
        }
    }

    /// <summary>
    /// Runs every frame from Update with the same thresholds as ShowStars. The else-if chain
    /// reveals at most one star per frame, so a score past all thresholds shows the three stars
    /// over three frames.
    /// </summary>
    void ShowGamePlayStars(int score)
    {
        float target = lvl.Levels[lvl.LevelSelected - 1].Target_SCORE;
        if (score >= target && !star1)
        {
            Star1.SetActive(true);
            star1 = true;
        }
        else if (score >= target + (target / 5.0f) && !star2)
        {
            Star2.SetActive(true);
            star2 = true;
        }
        else if (score >= target + (target / 2.5) && !star3)
        {
            Star3.SetActive(true);
            star3 = true;
        }
    }
}
