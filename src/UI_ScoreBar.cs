/*
 * Drives the in-level score bar. Init places three star markers and an optional portrait along the
 * bar in proportion to the level's star thresholds. UpdateScore then grows the fill and triggers
 * each marker the first time the score crosses it; it receives ScoreManager.OnScoreChange only
 * while the object is enabled. The portrait marks the best score among friends and the player, and
 * is shown only when that score beats the last threshold. Init must run before scores arrive,
 * because UpdateScore reads the lists and high score that Init sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UI_ScoreBar : MonoBehaviour {

    public static UI_ScoreBar instance;
	
	//VARS
    public Image fond;
    public Image fill;
    public Image star1;
    public Image star2;
    public Image star3;
    public Image portrait;
    public Sprite etoile_on;
    public Sprite etoile_off;
    /// <summary>
    /// Score that fills the bar completely: the last threshold, or the top score when that one is
    /// higher.
    /// </summary>
    private int highScore;
    /// <summary>
    /// Score from the previous update, starting at 0, so that a marker reacts only on the update
    /// that crosses it.
    /// </summary>
    private int previousScore;

    /// <summary>
    /// Markers in threshold order, with the portrait at index 3; usedScores holds the matching
    /// positions.
    /// </summary>
    List<Image> usedImages;
    List<int> usedScores;

    void Awake()
    {
        instance = this;
    }

    public void Init(LevelData _level)
    {
        DataManager dataM = DataManager.GetInstance();

        usedImages = new List<Image>();
        usedImages.Add(star1);
        usedImages.Add(star2);
        usedImages.Add(star3);
        usedImages.Add(portrait);

        float barWidth = fond.rectTransform.rect.width;
        usedScores = _level.StarsObjectiveValues.ToList();
        int levelStars = _level.GetCurrentStars();

        for (int i = 0; i < 3; i++)
        {
            if (levelStars > i)
            {
                usedImages[i].sprite = etoile_on;
            }
            else
            {
                usedImages[i].sprite = etoile_off;
            }
        }

        List<FriendData> friends = new List<FriendData>(dataM.Friends);
        FriendData playerFriend = new FriendData(dataM.PlayerData.FacebookId, dataM.PlayerData.Name, dataM.PlayerData.PictureURL);
        Dictionary<string, int> scores = new Dictionary<string, int>();
        // The player's score is keyed by the zero-padded level id (level 7 gives "0007_Score") so
        // it can be ranked with the friends.
        scores.Add(_level.LevelId.ToString("0000")+"_Score", _level.PersonnalScore);
        playerFriend.SetScores(scores);
        friends.Add(playerFriend);
        friends = friends.OrderByDescending(f => f.GetLevelScore(_level.LevelId)).ToList();

        FriendData bestFriend = friends.First();
        int friendScore = bestFriend.GetLevelScore(_level.LevelId);
        // Example: thresholds 1000, 2000 and 3000 with a best score of 4000 add a fourth position,
        // so the bar spans 4000. A best score of 3000 or less hides the portrait, and the bar
        // spans 3000.
        if (friendScore > usedScores.Last())
        {
            highScore = friendScore;
            portrait.gameObject.SetActive(true);
            usedScores.Add(friendScore);
            OnlineTextureLoader.GetInstance().GetTexture(bestFriend.pictureUrl, OnGetPicture);
        }
        else
        {
            highScore = usedScores.Last();
            portrait.gameObject.SetActive(false);
        }

        // With a 400-unit bar spanning 4000, each point is 0.1 units, so the 1000 star sits at x =
        // 100.
        float scoreUnit = barWidth / usedScores.Last();
        for (int i = 0; i < usedScores.Count; i++)
        {
            usedImages[i].rectTransform.anchoredPosition = new Vector2(usedScores[i] * scoreUnit, usedImages[i].rectTransform.anchoredPosition.y);
        }
        
        fill.fillAmount = 0f;
    }

    void OnGetPicture(Texture2D _picture)
    {
        if (portrait != null && _picture != null)
        {
            portrait.sprite = Sprite.Create(_picture, new Rect(0, 0, _picture.width, _picture.height), new Vector2(0.5f, 0.5f));
        }
    }
    
    void OnEnable()
    {
        ScoreManager.OnScoreChange += UpdateScore;
    }

    void OnDisable()
    {
        ScoreManager.OnScoreChange -= UpdateScore;
    }
	
	/// <summary>
	/// Met a jour le score visuellement.
	/// </summary>
	/// <param name="_score">Score.</param>
    public void UpdateScore(int _score)
    {
        // Ignores updates until Init has set a positive high score, which also avoids dividing by
        // zero.
        if (highScore > 0)
        {
            fill.fillAmount = (float)_score / highScore;

            for (int i = 0; i < usedScores.Count; i++)
            {
                if (previousScore < usedScores[i] && _score >= usedScores[i])
                {
                    // Only the three stars swap sprite; the portrait only plays the scale
                    // animation.
                    if(i < 3)
                        usedImages[i].sprite = etoile_on;
                    usedImages[i].GetComponent<Animator>().SetTrigger("Scale");
                }
            }

            previousScore = _score;
        }
    }
}
