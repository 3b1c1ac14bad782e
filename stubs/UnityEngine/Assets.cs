// Stand-in for Unity's asset classes (UnityEngine): TextAsset, Texture, Texture2D, Sprite,
// AudioClip, AnimationClip, Font and CharacterInfo. Nothing is drawn or played: art loads as a
// blank placeholder named after its path (see Resources).
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string mText;

        public TextAsset(string text)
        {
            mText = text;
        }

        public string text
        {
            get { return mText; }
        }
    }

    public class Texture : Object
    {
        internal int mWidth = 64;
        internal int mHeight = 64;

        public int width
        {
            get { return mWidth; }
        }

        public int height
        {
            get { return mHeight; }
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D mTexture;
        internal Rect mRect;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { mTexture = texture, mRect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }
    }

    public sealed class AnimationClip : Object
    {
        /// <summary>Seconds; a blank placeholder lasts 0 unless the host sets it.</summary>
        public float length { get; set; }
    }

    public sealed class Font : Object
    {
        /// <summary>Every character of the placeholder font is GlyphWidth wide.</summary>
        internal const int GlyphWidth = 10;

        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            info = new CharacterInfo { glyphWidth = GlyphWidth };
            return true;
        }
    }

    public struct CharacterInfo
    {
        public int glyphWidth;
    }
}
