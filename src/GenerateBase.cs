/*
 * Exposes a game object's animator, position and 2D rigidbody through the cached accessors of its
 * base, with empty state hooks for subclasses to override, and adds a helper that plays a sound
 * and shows a pooled "+score" text just below any IGenerate's position.
 */
using UnityEngine;

public class GenerateBase : MimelixMonoBehaviour, IGenerate
{
    public Animator Animator
    {
        get { return SelfAnimator; }
        set { SelfAnimator = value; }
    }

    public Vector3 Position
    {
        get { return SelfTransform.position; }
        set { SelfTransform.position = value; }
    }

    public Rigidbody2D Rigidbody
    {
        get { return SelfRigidbody2D; }
        set { SelfRigidbody2D = value; }
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    public virtual void SetPosition(Vector3 position)
    {
        SelfTransform.position = position;
    }

    public virtual void SetInitState() { }
    public virtual void SetNormalState() { }
}

public static class GenerateExtention
{
    public static void SetTextScore(this IGenerate generate, int score)
    {
        AudioController.Instance.PlayAudio("Money");
        var combo = PoolManagerCombo.Instance.GetObjectByHash("Combo") as ComboTextGuiController;
        // The text sits 1.5 units below the object; a score of 25 shows "+25".
        combo.SelfTransform.position = generate.Position - Vector3.up * 1.5f;
        combo.SetText("+" + score);
    }
}
