/*
 * Tracks how many Bounce, Multiply and Destroyer perks the player holds and applies a chosen perk
 * to the board. Init copies the inspector counts into template parameters and hooks the shop's
 * bought notifiers to the Add methods. Each Call method spends one perk, mirrors the new count
 * into its parameter, gathers the pucks under the puck pool with GetPucks and sets the perk on
 * them. ResetPerks clears the perk again, optionally sparing one puck. SetPerkState reads the
 * pucks array, so GetPucks must run first.
 */
using UnityEngine;

public class PucksPerkController : RokittMonoBehaviour
{
    public static PucksPerkController Instance;

    [Header("Perks Count")]
    public int CountOfDestroyerPerk;
    public int CountOfMultiplyPerk;
    public int CountOfBouncePerk;

    [Header("Bounce Materials")]
    public PhysicsMaterial2D BounceMaterial;
    public PhysicsMaterial2D SuperBounceMaterial;

    [Header("Config")]
    public string URLParamBounceCount = "Parameter.Gameplay.Perk.BounceCount";
    public string URLParamDestroyerCount = "Parameter.Gameplay.Perk.DestroyerCount";
    public string URLParamMultiplyCount = "Parameter.Gameplay.Perk.MultiplyCount";
    public string URLNotifierBounceBought = "Notifier.Perk.Bounce.Bought";
    public string URLNotifierDestroyerBought = "Notifier.Perk.Destroyer.Bought";
    public string URLNotifierMultiplyBought = "Notifier.Perk.Multiply.Bought";

    public int MinCountOfPuxForDestroying = 2;

    /// <summary>
    /// Display copies of the three counts. They are written only by Init and when a perk is spent.
    /// </summary>
    private TemplateUtParameter ParamBouncePerk;
    private TemplateUtParameter ParamDestroyerPerk;
    private TemplateUtParameter ParamMultiplyPerk;

    /// <summary>
    /// Refilled by GetPucks before every state change, so pucks spawned since the previous call are
    /// included.
    /// </summary>
    private PuckGeneric[] pucks;
    private bool mIsSubscribedToShop;

    /// <summary>
    /// Needs every parameter and notifier template named by the URL fields to exist in
    /// TemplateRoot. Each run overwrites the parameters with the current counts.
    /// </summary>
    public void Init()
    {
        ParamBouncePerk = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLParamBounceCount);
        ParamBouncePerk.Value = CountOfBouncePerk;
        ParamDestroyerPerk = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLParamDestroyerCount);
        ParamDestroyerPerk.Value = CountOfDestroyerPerk;
        ParamMultiplyPerk = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(URLParamMultiplyCount);
        ParamMultiplyPerk.Value = CountOfMultiplyPerk;

        // The shop's perk items notify these when bought; Init runs again at each restart, so
        // the handlers are added once.
        if (mIsSubscribedToShop)
            return;
        mIsSubscribedToShop = true;
        TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(URLNotifierBounceBought).OnNotify += parameter => AddPerkBounce();
        TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(URLNotifierDestroyerBought).OnNotify += parameter => AddPerkDestroyer();
        TemplateRoot.Instance.FindTemplate<TemplateUtNotifier>(URLNotifierMultiplyBought).OnNotify += parameter => AddPerkMultiply();
    }

    [ContextMenu("CallBouncePerk")]
    public void CallBouncePerk()
    {
        // With no perk left, only CallShop runs, which logs a message, and nothing is spent or
        // applied. Otherwise, for example, a count of 1 becomes 0, the parameter shows 0 and every
        // puck gets Bounce; the next call then goes to CallShop.
        if (CountOfBouncePerk <= 0)
        {
            CallShop();
            return;
        }
        CountOfBouncePerk--;
        ParamBouncePerk.Value = CountOfBouncePerk;
        GetPucks();
        SetPerkState(PerkState.Bounce);
    }

    [ContextMenu("CallMultiplyPerk")]
    public void CallMultiplyPerk()
    {
        if (CountOfMultiplyPerk <= 0)
        {
            CallShop();
            return;
        }
        CountOfMultiplyPerk--;
        ParamMultiplyPerk.Value = CountOfMultiplyPerk;
        GetPucks();
        SetPerkState(PerkState.Multiply);
    }

    [ContextMenu("CallDestroyerPerk")]
    public void CallDestroyerPerk()
    {
        if (CountOfDestroyerPerk <= 0)
        {
            CallShop();
            return;
        }
        CountOfDestroyerPerk--;
        ParamDestroyerPerk.Value = CountOfDestroyerPerk;
        GetPucks();
        SetPerkState(PerkState.Destroying);
    }

    [ContextMenu("ResetPerks")]
    public void ResetPerks()
    {
        GetPucks();
        SetPerkState(PerkState.None);
    }

    /// <summary>
    /// Sets None on every gathered puck except the given one, which keeps its current perk. Unlike
    /// the parameterless overload, it does not clear PerkWasUsed.
    /// </summary>
    public void ResetPerks(PuckGeneric puck)
    {
        GetPucks();
        SetPerkState(PerkState.None, puck);
    }

    public void AddPerkDestroyer()
    {
        BuyPerkDestroyer(1);
    }

    public void AddPerkMultiply()
    {
        BuyPerkMultiply(1);
    }

    public void AddPerkBounce()
    {
        BuyPerkBounce(1);
    }

    /// <summary>
    /// Adds to the count only. The parameter shows the new total after the next spend or Init.
    /// </summary>
    public void BuyPerkDestroyer(int count)
    {
        CountOfDestroyerPerk += count;
    }

    public void BuyPerkMultiply(int count)
    {
        CountOfMultiplyPerk += count;
    }

    public void BuyPerkBounce(int count)
    {
        CountOfBouncePerk += count;
    }

    void CallShop()
    {
        Debug.LogFormat("Expression that call Shop into game");
    }

    void GetPucks()
    {
        // GetComponentsInChildren without includeInactive returns only active pucks, so pooled
        // pucks that are disabled are skipped.
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
    }

    void SetPerkState(PerkState state)
    {
        for (int i = 0; i < pucks.Length; i++)
        {
            pucks[i].Perks = state;

            // Only a reset to None clears PerkWasUsed. Applying a perk leaves the flag as it was.
            if (state == PerkState.None)
            {
                pucks[i].PerkWasUsed = false;
            }
        }
    }

    void SetPerkState(PerkState state, PuckGeneric exception)
    {
        for (int i = 0; i < pucks.Length; i++)
        {
            if (pucks[i] == exception)
            {
                continue;
            }
            pucks[i].Perks = state;
        }
    }

    void Awake()
    {
        Instance = this;
    }
}
