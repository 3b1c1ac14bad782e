/*
 * Lays out the score and best-score texts side by side inside this RectTransform, sizing each from
 * the glyph widths of its digits. Awake caches glyph info for the ten digits. SetScoreBest, called
 * from OnEnable with the GUI values, measures each string and widens its box to at least a
 * minimum. It then scales both texts down when their combined width exceeds the container. The
 * labels always get the inverse of the text scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreOutputController : MimelixMonoBehaviour
{

    public Text scoreOutputText;
    public Text bestOutputText;

    public Transform scoreLabel;
    public Transform bestLabel;

    /// <summary>
    /// The array index is the digit, so IntToChar and CharToInt map 0–9 back and forth.
    /// </summary>
    private char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
    private CharacterInfo[] digitsInfo;

    public float minLengthScore = 100;
    public float minLengthBest = 260;

    public float scaleFont = 0.5f;

    public float distanceBetweenScoreBest = 100;

    [Range(1, 10)]
    public float lengthScale = 1;

    private RectTransform rectTransform;

    public string scoreSet;
    public string bestSet;

    void Awake()
    {
        if (scoreOutputText != null)
        {
            // Glyph info is gathered only when a score text is assigned. A digit the font cannot
            // report keeps a default entry and is logged.
            digitsInfo = new CharacterInfo[10];
            for (int i = 0; i < 10; i++)
            {
                CharacterInfo info;

                if (scoreOutputText.font.GetCharacterInfo(IntToChar(i), out info))
                {
                    digitsInfo[i] = info;
                }
                else
                {
                    Debug.LogError("Can't find digit " + i);
                }
            }
        }

        rectTransform = GetComponent<RectTransform>();
    }

    char IntToChar(int charInt)
    {
        return digits[charInt];
    }
    int CharToInt(char intChar)
    {
        for (int i = 0; i < digits.Length; i++)
        {
            if (intChar.CompareTo(digits[i]) == 0)
            {
                return i;
            }
        }

        // A non-digit returns -1 and adds no width.
        return -1;
    }

    /// <summary>
    /// For example, take lengthScale 1, minimums 100 and 260, scaleFont 0.5, a gap of 100 and a
    /// 300-wide container. A score of width 60 gives lenScore 100 and fixScoreLen 100. A best of
    /// width 200 gives lenBest 260 and fixBestLen 260. The total is 460, so the scale is about
    /// 1.53, the texts get about 0.33 and the total becomes 300.
    /// </summary>
    public void SetScoreBest(string score,string best)
    {
        char[] cS = score.ToCharArray();

        float totalWidthS = 0;

        foreach (char c in cS)
        {
            int digit = CharToInt(c);

            if (digit >= 0)
            {
                totalWidthS += digitsInfo[digit].glyphWidth * lengthScale;
            }
        }
        
        // Each box is at least its minimum width, so short numbers keep a stable slot.
        float lenScore = totalWidthS > minLengthScore ? totalWidthS : minLengthScore;

        scoreOutputText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lenScore);

        scoreOutputText.text = score;

        char[] cB = best.ToCharArray();

        float totalWidthB = 0;

        foreach (char c in cB)
        {
            int digit = CharToInt(c);

            if (digit >= 0)
            {
                totalWidthB += digitsInfo[digit].glyphWidth * lengthScale;
            }
        }

        float lenBest = totalWidthB > minLengthBest ? totalWidthB : minLengthBest;

        bestOutputText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lenBest);

        bestOutputText.text = best;

        // посчитать количество фиксированных символов счета и лучшего

        float fixScoreLen = lenScore * scaleFont;

        float fixBestLen = lenBest * scaleFont;

        // The minimums are applied again after multiplying by scaleFont, so neither slot drops
        // below its minimum before the fit check.
        fixBestLen = fixBestLen > minLengthBest ? fixBestLen : minLengthBest;
        fixScoreLen = fixScoreLen > minLengthScore ? fixScoreLen : minLengthScore;

        // посчитать общую размерность

        float totalFixedLen = fixBestLen + fixScoreLen + distanceBetweenScoreBest;

        // определить нужнло ли резайзить

        float scaleForText = totalFixedLen / rectTransform.rect.width;
        if (scaleForText > 1)
        {
            scoreOutputText.transform.localScale = Vector3.one / scaleForText * scaleFont;
            bestOutputText.transform.localScale = Vector3.one / scaleForText * scaleFont;
            totalFixedLen = totalFixedLen / scaleForText;
            fixBestLen = fixBestLen / scaleForText;
            fixScoreLen = fixScoreLen / scaleForText;

            scoreLabel.localScale = Vector3.one * scaleForText / scaleFont;
            bestLabel.localScale = Vector3.one * scaleForText / scaleFont;
        }
        else
        {
            scoreOutputText.transform.localScale = Vector3.one * scaleFont;
            bestOutputText.transform.localScale = Vector3.one * scaleFont;
            bestLabel.localScale = Vector3.one / scaleFont;
            scoreLabel.localScale = Vector3.one / scaleFont;
        }

        // Centres the pair: the score starts half the spare width from the left, and the best ends
        // the same distance from the right. In the example above both insets are 0, and best
        // starts at 300 minus about 170.
        scoreOutputText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
            (rectTransform.rect.width - totalFixedLen) * 0.5f, scoreOutputText.rectTransform.rect.width);

        bestOutputText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
             rectTransform.rect.width - (rectTransform.rect.width - totalFixedLen) * 0.5f - fixBestLen, bestOutputText.rectTransform.rect.width);
    }

    /// <summary>
    /// Refreshes both texts from the GUI parameters each time the object is shown.
    /// </summary>
    void OnEnable()
    {
        string bestTxt = GUIWrapper.Instance.ParameterBestScoreForDisplaying.ValueAsInteger.ToString();
        string scoreTxt = GUIWrapper.Instance.ParameterScore.ValueAsInteger.ToString();
        SetScoreBest(scoreTxt, bestTxt);
    }
}
