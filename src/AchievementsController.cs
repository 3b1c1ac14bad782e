using UnityEngine;

/// <summary>
/// Hands gameplay progress to the markup's achievements: each combo is written into a parameter
/// that the markup watches to report achievements. Init must run after TemplateRoot has built the tree.
/// </summary>
public class AchievementsController : MimelixMonoBehaviour
{
    public static AchievementsController Instance;

    [Header("Config")]
    public string URLParameterCombo = "Parameter.Achievements.Combo";

    private TemplateUtParameter ParameterCombo;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        ParameterCombo = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLParameterCombo);
    }

    public void SetParameterCombo(int combo)
    {
        ParameterCombo.Value = combo;
    }
}
