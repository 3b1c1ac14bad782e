/*
 * Describes one asset file from a template tag and loads it lazily on first access. Setup works
 * out the asset type from the type attribute, or failing that from the file extension, strips the
 * extension from the path, and registers the template by name in a static cache that FindResource
 * reads. Each As... accessor calls UpdateCache, which loads the asset once according to its type
 * and then keeps it. Accessors for any other type return null.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class TemplateUtResource : TemplateBase
{

    public enum ResourceType
    {
        Unknown,
        Animation,
        Texture,
        Audio,
        Text,
        SpriteResource,
    }

    private string mResourceFile;
    private bool mIsUpdated;

    public ResourceType Type { get; private set; }

    /// <summary>
    /// Shared across all instances and keyed by template name; a later template with the same name
    /// replaces the earlier entry.
    /// </summary>
    private static Dictionary<string, TemplateUtResource> mResourceCache = new Dictionary<string, TemplateUtResource>();

    private AnimationClip mAnimation;
    private Texture2D mTexture;
    private AudioClip mAudio;
    private TextAsset mText;
    private Sprite[] mSprite;

    public AnimationClip AsAnimation
    {
        get { UpdateCache(); return mAnimation; }
    }
    public Texture2D AsTexture
    {
        get { UpdateCache(); return mTexture; }
    }
    public AudioClip AsAudio
    {
        get { UpdateCache(); return mAudio; }
    }
    public TextAsset AsText
    {
        get { UpdateCache(); return mText; }
    }
    public Sprite[] AsSprite
    {
        get { UpdateCache(); return mSprite; }
    }

    public override void OnSetup(UTXmlParser.Tag tag)
    {

        Debug.Log("IT IS START OF TemplateUtResource __________");

        UTXmlParser.Attribute fileAttribute = Tag.FindAttribute("file");
        if (fileAttribute != null)
        {
            UTXmlParser.Attribute typeAttribute = Tag.FindAttribute("type");
            if (typeAttribute == null)
            {
                Type = ResourceType.Unknown;
            }
            else
            {
                // Only "text" and "sprite" are recognised, and any other value falls back to the
                // extension.
                Type = GetResourceType(typeAttribute.Value);
                mResourceFile = fileAttribute.Value;
            }

            if ( Type == ResourceType.Unknown )
            {
                // This also sets mResourceFile to the path without its extension.
                Type = ParseResourceType(fileAttribute.Value, out mResourceFile);
            }

            // Templates without a file attribute are never registered, so FindResource cannot find
            // them.
            mResourceCache[name] = this;
        }
    }

    private ResourceType GetResourceType( string t )
    {
        switch (t)
        {
            case "text":
                return ResourceType.Text;
            case "sprite":
                return ResourceType.SpriteResource;
        }

        return ResourceType.Unknown;
    }

    public static TemplateUtResource FindResource(string name)
    {
        if (mResourceCache.ContainsKey(name))
        {
            return mResourceCache[name];
        }
        else
        {
            Debug.LogError(string.Format("ResourceTemplate - couldn't find resource: {0}", name));
            return null;
        }
    }

    private ResourceType ParseResourceType(string file, out string resourceFileName)
    {
        if (file.Contains('.'))
        {
            // For example, "music/theme.ogg" splits into "music/theme" and "ogg", giving the file
            // name "music/theme" and the type Audio. Extensions are matched case-sensitively, so
            // "PNG" is unsupported.
            var tokens = file.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            // Replace removes every occurrence of the dot and extension in the path, not only the
            // last one.
            resourceFileName = file.Replace('.'+tokens.Last(), string.Empty);

            switch (tokens.Last())
            {
                case "jpg":
                case "bmp":
                case "png":
                case "dds":
                case "tga":
                case "psd":
                    return TemplateUtResource.ResourceType.Texture;

                case "anim":
                    return TemplateUtResource.ResourceType.Animation;
                case "mp3":
                case "ogg":
                case "wav":
                    return TemplateUtResource.ResourceType.Audio;
                case "txt":
                    return TemplateUtResource.ResourceType.Text;
            }
            Debug.LogError(string.Format("ResourceTemplate - unsupported resource extension {0} of the resource {1}", tokens.Last(), name));

            return TemplateUtResource.ResourceType.Unknown;
        }
        // A path without a dot gets an empty file name and the type Unknown.
        Debug.LogError(string.Format("ResourceTemplate - incorrect resource extension {0} of the resource {1}", file, name));
        resourceFileName = string.Empty;
        return TemplateUtResource.ResourceType.Unknown;
    }

    private void UpdateCache()
    {
        // Set after any matching branch even when the load returns null, so a failed load is not
        // retried. The type Unknown never sets it and loads nothing.
        if (mIsUpdated)
        {
            return;
        }

        switch (Type)
        {
            case TemplateUtResource.ResourceType.Animation:
                {
                    mAnimation = UTLoader.Load<AnimationClip>(mResourceFile);
                    mIsUpdated = true;
                    break;
                }
            case TemplateUtResource.ResourceType.Texture:
                {
                    mTexture = UTLoader.Load<Texture2D>(mResourceFile);
                    mIsUpdated = true;
                    break;
                }
            case TemplateUtResource.ResourceType.Audio:
                {
                    mAudio = UTLoader.Load<AudioClip>(mResourceFile);
                    mIsUpdated = true;
                    break;
                }
            case TemplateUtResource.ResourceType.Text:
                {
                    mText = UTLoader.Load<TextAsset>(mResourceFile);
                    mIsUpdated = true;
                    break;
                }

            case TemplateUtResource.ResourceType.SpriteResource:
                {
                    Debug.Log(mResourceFile);
                    // Sprites are loaded with Resources.LoadAll, which returns every Sprite at the
                    // path; the other types go through UTLoader.Load.
                    mSprite = Resources.LoadAll<Sprite>(mResourceFile);
                    mIsUpdated = true;
                    break;
                }
        }
    }
}
