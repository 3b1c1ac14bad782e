/*
 * Keeps CoinsCount equal to the player's crown parameter. Init reads the current value and
 * subscribes to its change event, each change re-reads the value and ignores the passed parameter,
 * and OnDestroy unsubscribes.
 */
using UnityEngine;

public class CrownCoinsController : RokittMonoBehaviour
{
    public static CrownCoinsController Instance;

    public int CoinsCount = 0;

    public void Init()
    {
        GUIWrapper.Instance.ParameterCrowns.OnChange += GetCrownToCoins;
        // Starts from the crowns already owned.
        CoinsCount = GUIWrapper.Instance.ParameterCrowns.ValueAsInteger;
    }

    public void GetCrownToCoins(IParameter par)
    {
        CoinsCount = GUIWrapper.Instance.ParameterCrowns.ValueAsInteger;
    }

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
    }
    void OnDestroy()
    {
        GUIWrapper.Instance.ParameterCrowns.OnChange -= GetCrownToCoins;
    }
}
