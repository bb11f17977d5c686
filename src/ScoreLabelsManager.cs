/*
 * For each score the train reports, spawns a floating label and a coin at the scoring object. The
 * displayed total rises only when that coin reaches the score icon, so the counter trails the
 * game's score while coins are in flight. Both kinds of object are tracked until their animation
 * ends, so ShowCoins and HideCoins can toggle the ones still moving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreLabelsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; it is null whenever no manager exists.
    /// </summary>
    public static ScoreLabelsManager instance;

    public Image scoreIcon;
    public Text scoreLabel;
    public GameObject coinObject;
    public GameObject labelObject;

    /// <summary>
    /// Shared counter that gives a label and its coin the same number in their object names.
    /// </summary>
    private int coinNum;

    private List<ScoreLabel> labels = new List<ScoreLabel>();
    private List<ScoreCoin> coins = new List<ScoreCoin>();

    private int mScore;
    public int score
    {
        get { return mScore; }
        set
        {
            mScore = value;
            scoreLabel.text = mScore.ToString();
        }
    }


    private void Awake()
    {
        instance = this;
    }


    void Start()
    {
        Train.instance.OnScoreAdd += OnScoreAdd;
        // Starts the counter at the game's current score before any coin arrives.
        score = Game.instance.score;

        if(Profile.difficultyType == DifficultyType.Kids)
        {
            Sprite sprite = Resources.Load<Sprite>(@"UI/Level/candy_icon");
            scoreIcon.sprite = sprite;

            sprite = Resources.Load<Sprite>(@"UI/Level/candy_label_icon");
            // Changes the sprite on the coin template itself, so every coin cloned afterwards uses
            // it.
            coinObject.GetComponent<Image>().sprite = sprite; 
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void OnScoreAdd(Transform target, int value)
    {
        // A zero score spawns nothing.
        if (value == 0) return;

        GameObject labelObj = Instantiate(labelObject);
        labelObj.name = "Label" + coinNum;

        labelObj.transform.SetParent(transform, false);
        labelObj.SetActive(true);

        ScoreLabel label = labelObj.GetComponent<ScoreLabel>();
        label.target = target;
        label.score = value;
        label.OnMoveComplete += LabelMoveComplete;
        labels.Add(label);
        
        GameObject coinObj = Instantiate(coinObject);
        coinObj.name = "Coin" + coinNum;

        coinNum++;
        coinObj.transform.SetParent(transform, false);

        coinObj.SetActive(true);

        ScoreCoin coin = coinObj.GetComponent<ScoreCoin>();
        coin.target = target;
        // The icon's world position is captured now, as a Vector3 value, so the coin flies to this
        // point even if the icon moves later.
        coin.moveTarget = scoreIcon.transform.position;
        coin.score = value;
        coin.OnMoveComplete += CoinMoveComplete;
        coins.Add(coin);
    }

    private void CoinMoveComplete(ScoreCoin coin)
    {
        // Adding through the property also refreshes the text.
        score += coin.score;
        coin.OnMoveComplete -= CoinMoveComplete;
        coins.Remove(coin);
        Destroy(coin.gameObject);
    }

    private void LabelMoveComplete(ScoreLabel label)
    {
        label.OnMoveComplete -= LabelMoveComplete;
        labels.Remove(label);
        Destroy(label.gameObject);
    }

    public void ShowCoins()
    {
        foreach(ScoreCoin coin in coins)
        {
            coin.gameObject.SetActive(true);
        }

        foreach(ScoreLabel label in labels)
        {
            label.gameObject.SetActive(true);
        }
    }

    public void HideCoins()
    {
        foreach (ScoreCoin coin in coins)
        {
            coin.gameObject.SetActive(false);
        }

        foreach (ScoreLabel label in labels)
        {
            label.gameObject.SetActive(false);
        }
    }
}
