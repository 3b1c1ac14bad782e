/*
 * Base class that caches components of its GameObject behind Self properties. Each getter looks
 * its component up on first use and keeps it; when the object lacks it, the getter logs an error
 * and returns null, and the next read searches again because the cache is still empty. The setters
 * store the given value as the cached one, so later reads return it even if it belongs to another
 * object.
 */
using UnityEngine;

public class MimelixMonoBehaviour : MonoBehaviour
{
    Transform mTransform;
    Rigidbody mRigidbody;
    Rigidbody2D mRigidbody2D;
    Animator mAnimator;
    Animation mAnimation;
    Collider mCollider;
    Collider2D mCollider2D;
    SpriteRenderer mSpriteRenderer;
    ParticleSystem mParticleSystem;

    public Rigidbody SelfRigidbody
    {
        get
        {
            // Unity's null check is also true for a destroyed component, so a destroyed cached
            // Rigidbody leads to a fresh GetComponent.
            if (mRigidbody == null)
            {
                mRigidbody = GetComponent<Rigidbody>();
                if(mRigidbody == null)
                {
                    Debug.LogError("There is no Rigidbody on this gameObgect : " + gameObject.name);
                    // Returning null leaves mRigidbody empty, so every later read repeats
                    // GetComponent and the error log until a Rigidbody is attached.
                    return null;
                }
                return mRigidbody;
            }
            return mRigidbody;
        }
        set
        {
            // Every branch ends with value in the cache; they differ only in that an object with
            // no Rigidbody gets one added first, which stays attached while the cache holds value.
            if (mRigidbody == null)
            {
                mRigidbody = GetComponent<Rigidbody>();
                if (mRigidbody == null)
                {
                    mRigidbody = gameObject.AddComponent<Rigidbody>();
                    mRigidbody = value;
                }
                else
                {
                    mRigidbody = value;
                }
            }
            else
            {
                mRigidbody = value;
            }
        }
    }
    public Rigidbody2D SelfRigidbody2D
    {
        get
        {
            // Same lookup-and-cache pattern as SelfRigidbody, for the Rigidbody2D that
            // GenerateBase exposes as Rigidbody.
            if (mRigidbody2D == null)
            {
                mRigidbody2D = GetComponent<Rigidbody2D>();
                if (mRigidbody2D == null)
                {
                    Debug.LogError("There is no Rigidbody2D on this gameObgect : " + gameObject.name);
                    return null;
                }
                return mRigidbody2D;
            }
            return mRigidbody2D;
        }
        set
        {
            if (mRigidbody2D == null)
            {
                // As with SelfRigidbody, a Rigidbody2D is added when the object has none, yet the
                // cache then holds value, which may be null.
                mRigidbody2D = GetComponent<Rigidbody2D>();
                if (mRigidbody2D == null)
                {
                    mRigidbody2D = gameObject.AddComponent<Rigidbody2D>();
                    mRigidbody2D = value;
                }
                else
                {
                    mRigidbody2D = value;
                }
            }
            else
            {
                mRigidbody2D = value;
            }
        }
    }
    public Collider SelfCollider
    {
        get
        {
            if (mCollider == null)
            {
                // Any Collider subtype matches; when the object carries several, only the one
                // GetComponent returns is cached.
                mCollider = GetComponent<Collider>();
                if (mCollider == null)
                {
                    Debug.LogError("There is no Collider on this gameObgect : " + gameObject.name);
                    return null;
                }
                return mCollider;
            }
            return mCollider;
        }
        set
        {
            if (mCollider == null)
            {
                mCollider = GetComponent<Collider>();
                if (mCollider == null)
                {
                    mCollider = gameObject.AddComponent<Collider>();
                    mCollider = value;
                }
                else
                {
                    mCollider = value;
                }
            }
            else
            {
                mCollider = value;
            }
        }
    }
    public Collider2D SelfCollider2D
    {
        get
        {
            if (mCollider2D == null)
            {
                // Any Collider2D subtype matches, and only one of several is ever reached through
                // this property.
                mCollider2D = GetComponent<Collider2D>();
                if (mCollider2D == null)
                {
                    Debug.LogError("There is no Collider2D on this gameObgect : " + gameObject.name);
                    return null;
                }
                return mCollider2D;
            }
            return mCollider2D;
        }
        set
        {
            if (mCollider2D == null)
            {
                mCollider2D = GetComponent<Collider2D>();
                if (mCollider2D == null)
                {
                    mCollider2D = gameObject.AddComponent<Collider2D>();
                    mCollider2D = value;
                }
                else
                {
                    mCollider2D = value;
                }
            }
            else
            {
                mCollider2D = value;
            }
        }
    }
    public SpriteRenderer SelfSpriteRenderer
    {
        get
        {
            if (mSpriteRenderer == null)
            {
                // Same pattern for the SpriteRenderer; a missing one is logged on every read until
                // one is attached.
                mSpriteRenderer = GetComponent<SpriteRenderer>();
                if (mSpriteRenderer == null)
                {
                    Debug.LogError("There is no SpriteRenderer on this gameObgect : " + gameObject.name);
                    return null;
                }
                return mSpriteRenderer;
            }
            return mSpriteRenderer;
        }
        set
        {
            if (mSpriteRenderer == null)
            {
                mSpriteRenderer = GetComponent<SpriteRenderer>();
                if (mSpriteRenderer == null)
                {
                    mSpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
                    mSpriteRenderer = value;
                }
                else
                {
                    mSpriteRenderer = value;
                }
            }
            else
            {
                mSpriteRenderer = value;
            }
        }
    }
    public ParticleSystem SelfParticleSystem
    {
        get
        {
            if (mParticleSystem == null)
            {
                // Same pattern for the ParticleSystem.
                mParticleSystem = GetComponent<ParticleSystem>();
                if (mParticleSystem == null)
                {
                    Debug.LogError("There is no ParticleSystem on this gameObgect : " + gameObject.name);
                    return null;
                }
                return mParticleSystem;
            }
            return mParticleSystem;
        }
        set
        {
            if (mParticleSystem == null)
            {
                mParticleSystem = GetComponent<ParticleSystem>();
                if (mParticleSystem == null)
                {
                    mParticleSystem = gameObject.AddComponent<ParticleSystem>();
                    mParticleSystem = value;
                }
                else
                {
                    mParticleSystem = value;
                }
            }
            else
            {
                mParticleSystem = value;
            }
        }
    }

    public Transform SelfTransform
    {
        get
        {
            // Unlike the others this getter cannot fail: it falls back to the object's own
            // transform and never logs.
            if (mTransform == null)
            {
                mTransform = transform;
            }
            return mTransform;
        }

        set
        {
            if (mTransform == null)
            {
                mTransform = transform;
            }
            // The assigned transform replaces the cache, so GenerateBase.Position and SetPosition
            // then move that transform instead of this object's; assigning null makes the next
            // read fall back to the object's own transform.
            mTransform = value;
        }
    }
    public Animator SelfAnimator
    {
        get
        {
            if (mAnimator == null)
            {
                // Animator and Animation follow the same pattern, and the log names the missing
                // type.
                mAnimator = GetComponent<Animator>();
                if (mAnimator == null)
                {
                    Debug.LogError("There is no Animator on this gameObject : " + gameObject.name);
                    return null;
                }
                return mAnimator;
            }
            return mAnimator;
        }
        set
        {
            if (mAnimator == null)
            {
                mAnimator = GetComponent<Animator>();
                if (mAnimator == null)
                {
                    // An Animator is added only when neither a cached nor an attached one exists;
                    // value still replaces it in the cache.
                    mAnimator = gameObject.AddComponent<Animator>();
                    mAnimator = value;
                }
                else
                {
                    mAnimator = value;
                }
            }
            else
            {
                mAnimator = value;
            }
        }
    }
    public Animation SelfAnimation
    {
        get
        {
            if (mAnimation == null)
            {
                mAnimation = GetComponent<Animation>();
                if (mAnimation == null)
                {
                    Debug.LogError("There is no Animation on this gameObject : " + gameObject.name);
                    return null;
                }
                return mAnimation;
            }
            return mAnimation;
        }
        set
        {
            if (mAnimation == null)
            {
                mAnimation = GetComponent<Animation>();
                if (mAnimation == null)
                {
                    mAnimation = gameObject.AddComponent<Animation>();
                    mAnimation = value;
                }
                else
                {
                    mAnimation = value;
                }
            }
            else
            {
                mAnimation = value;
            }
        }
    }
}
