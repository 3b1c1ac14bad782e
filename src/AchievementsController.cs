using UnityEngine;

/// <summary>
/// Hands gameplay progress to the markup's achievements: each combo is reported, with its size as
/// the progress, to the achievement that Market.Achievements names. Init must run after TemplateRoot
/// has built the tree.
/// </summary>
public class AchievementsController : MimelixMonoBehaviour
{
    public static AchievementsController Instance;

    [Header("Config")]
    public string URLAchievementCombo = "Achievement.Combo";

    private TemplateMarketAchievements Achievements;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        Achievements = TemplateRoot.Instance.FindTemplate<TemplateMarketAchievements>();
    }

    public void SetParameterCombo(int combo)
    {
        Achievements.Report(URLAchievementCombo, combo);
    }
}
