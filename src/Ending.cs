/*
 * Keeps a top-three distance table in PlayerPrefs. Start loads it, and Show inserts a new score,
 * saves the table, and writes the current score and all three entries as "Nm" text. Awake hides
 * the new-record marker, and only a score above first place reveals it.
 */
using UnityEngine;
public class Ending : MonoBehaviour
{
    public static Ending Instance;
    public Transform NewRecord;
    public tk2dTextMesh nowScore;
    public tk2dTextMesh top1Score;
    public tk2dTextMesh top2Score;
    public tk2dTextMesh top3Score;
    int FirstScore;
    int ScendScore;
    int ThirdScore;
    void Awake() {
        Instance = this;
        NewRecord.gameObject.SetActive(false);
    }
    void Start() {
        GetScore();
    }
    public void Show(int score) {
        // A score must be strictly greater to take first, so a tie with first falls to the second
        // branch and shows no record.
        if (score > FirstScore) {
            ThirdScore = ScendScore;
            ScendScore = FirstScore;
            FirstScore = score;
            NewRecord.gameObject.SetActive(true);
        } else if (score >= ScendScore) {
            ThirdScore = ScendScore;
            ScendScore = score;
        } else if (score >= ThirdScore) {
            ThirdScore = score;
        }
        SetScore();
        
        nowScore.text = score + "m";
        top1Score.text = FirstScore + "m";
        top2Score.text = ScendScore + "m";
        top3Score.text = ThirdScore + "m";
    }
    void GetScore() {
        FirstScore = PlayerPrefs.GetInt("13783_1st", 0);
        ScendScore = PlayerPrefs.GetInt("13783_2nd", 0);
        ThirdScore = PlayerPrefs.GetInt("13783_3rd", 0);
    }
    void SetScore() {
        PlayerPrefs.SetInt("13783_1st", FirstScore);
        PlayerPrefs.SetInt("13783_2nd", ScendScore);
        PlayerPrefs.SetInt("13783_3rd", ThirdScore);
    }
}
