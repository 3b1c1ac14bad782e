/*
 * Shows the current and best scores as text when enabled. Each label is shifted sideways from its
 * start position by an amount chosen from the size of its number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreController_UI : MonoBehaviour
{

    public Text scoreOutputText;
    public Text bestOutputText;
    
    public Transform scoreLabel;
    public Transform bestLabel;

    /// <summary>
    /// Entries are checked in array order and the first whose ValueMoreCurrent is below the value
    /// wins, so larger thresholds must come first.
    /// </summary>
    public OffsetFont[] OptionsOffsets;

    private Vector3 mStartPositionBest;
    private Vector3 mStartPositionScore;

    void Awake()
    {
        // Start positions are captured once, so each offset is applied from them instead of piling
        // up.
        mStartPositionBest = bestLabel.localPosition;
        mStartPositionScore = scoreLabel.localPosition;
    }
    void OnEnable()
    {
        int tScoreBest = GUIWrapper.Instance.ParameterBestScoreForDisplaying.ValueAsInteger;
        int tScore = GUIWrapper.Instance.ParameterScore.ValueAsInteger;
        SetScoreBest(tScoreBest, tScore);
    }
    void SetScoreBest(int best,int score)
    {
        scoreOutputText.text = score.ToString();
        bestOutputText.text = best.ToString();

        SetOffset(best, mStartPositionBest, true , bestLabel);
        SetOffset(score, mStartPositionScore, false , scoreLabel);

    }

    /// <summary>
    /// Shifts right when plusOrMinus is true, otherwise left. For example, entries {999: 30, 99:
    /// 15} and value 150 shift by 15. A value matching no entry returns the label to its start, and
    /// an empty array leaves it untouched.
    /// </summary>
    void SetOffset(int value, Vector3 position, bool plusOrMinus, Transform trs)
    {
        for (int i = 0; i < OptionsOffsets.Length; i++)
        {
            if (value > OptionsOffsets[i].ValueMoreCurrent)
            {
                float currpos = 0f;
                if (plusOrMinus)
                    currpos = position.x + OptionsOffsets[i].OffsetNumbers;
                else
                    currpos = position.x - OptionsOffsets[i].OffsetNumbers;
                trs.localPosition = new Vector3(currpos, position.y, position.z);
                break;
            }
            else
            {
                trs.localPosition = new Vector3(position.x, position.y, position.z);
            }
        }
    }
}

[System.Serializable]
public class OffsetFont
{
    public int ValueMoreCurrent;
    public float OffsetNumbers;
}
