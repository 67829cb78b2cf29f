// The start (host): prints the screen: the loaded scene, then each active object that shows something (label
// text, sprite or clip name, a sprite's width when set, fill and flip, Spine animation and skin, texture, alpha
// below 1, music playing, an invisible touch area), under its parents, indented by hierarchy. A world object
// (tk2d sprite, Spine skeleton) outside the view of the scene's camera is not shown.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class ScreenPrinter
    {
        /// <summary>A new widget's width (stubs/NGUI): a sprite sized otherwise (a bar the game stretches) shows its width.</summary>
        private const int DefaultWidth = 100;
        private static Camera view;

        public static void Print(TextWriter output)
        {
            output.WriteLine("scene " + Application.loadedLevelName);
            view = WorldCamera();
            foreach (GameObject root in EngineLoop.RootObjects()) Print(root, 1, new List<string>(), output);
        }

        /// <summary>The scene's camera that is not NGUI's (UI widgets are always on the screen), or null.</summary>
        private static Camera WorldCamera()
        {
            foreach (GameObject root in EngineLoop.RootObjects())
            {
                foreach (Camera camera in root.GetComponentsInChildren<Camera>())
                {
                    if (camera.enabled && camera.GetComponent<UICamera>() == null) return camera;
                }
            }
            return null;
        }

        /// <summary>A world object whose sprite (or position) lies more than 2 units outside the camera's orthographic view.</summary>
        private static bool OffScreen(GameObject go)
        {
            if (view == null || go.GetComponent<UIRect>() != null) return false;
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            if (sprite == null && go.GetComponent<SkeletonAnimation>() == null) return false;
            Bounds bounds = sprite != null && sprite.CurrentSprite != null ? sprite.CurrentSprite.GetUntrimmedBounds() : new Bounds(Vector3.zero, Vector3.zero);
            Vector3 d = go.transform.position + bounds.center - view.transform.position;
            float halfHeight = view.orthographicSize + 2f + bounds.extents.y;
            float halfWidth = view.orthographicSize * Screen.width / Screen.height + 2f + bounds.extents.x;
            return Mathf.Abs(d.x) > halfWidth || Mathf.Abs(d.y) > halfHeight;
        }

        private static void Print(GameObject go, int depth, List<string> parents, TextWriter output)
        {
            if (!go.activeInHierarchy) return;
            string shown = OffScreen(go) ? null : Describe(go);
            if (shown != null)
            {
                for (int i = 0; i < parents.Count; i++)
                {
                    if (parents[i] != null) output.WriteLine(new string(' ', 2 * (depth - parents.Count + i)) + parents[i]);
                    parents[i] = null;
                }
                output.WriteLine(new string(' ', 2 * depth) + go.name + ": " + shown);
            }
            parents.Add(shown == null ? go.name : null);
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, parents, output);
            parents.RemoveAt(parents.Count - 1);
        }

        /// <summary>What an object shows, or null when it shows nothing.</summary>
        public static string Describe(GameObject go)
        {
            List<string> parts = new List<string>();
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null && texture.enabled) parts.Add("texture " + (texture.mainTexture != null ? texture.mainTexture.name : "none"));
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled)
            {
                parts.Add("sprite " + (string.IsNullOrEmpty(sprite.spriteName) ? "none" : sprite.spriteName));
                if (sprite.fillAmount < 1f) parts.Add("fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                if (sprite.width != DefaultWidth) parts.Add("width " + sprite.width);
                if (sprite.flip != UIBasicSprite.Flip.Nothing) parts.Add("flip " + sprite.flip);
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled) parts.Add("label \"" + label.text.Replace("\n", "\\n") + "\"");
            UIRect rect = go.GetComponent<UIRect>();
            if (rect != null && rect.enabled && rect.alpha < 1f) parts.Add("alpha " + rect.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            tk2dBaseSprite tkSprite = go.GetComponent<tk2dBaseSprite>();
            if (tkSprite != null && tkSprite.enabled && tkSprite.CurrentSprite != null) parts.Add("sprite " + tkSprite.CurrentSprite.name);
            if (tkSprite != null && tkSprite.enabled && tkSprite.color.a < 1f) parts.Add("alpha " + tkSprite.color.a.ToString("0.00", CultureInfo.InvariantCulture));
            tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
            if (animator != null && animator.enabled && animator.CurrentClip != null) parts.Add("clip " + animator.CurrentClip.name);
            SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>();
            if (skeleton != null && skeleton.enabled && skeleton.state != null)
            {
                Spine.TrackEntry track = skeleton.state.GetCurrent(0);
                parts.Add("animation " + (track != null ? track.ToString() : "none"));
                if (skeleton.skeleton.Skin != null) parts.Add("skin " + skeleton.skeleton.Skin.Name);
            }
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.enabled && audio.isPlaying) parts.Add("playing " + audio.clip.name);
            Collider collider = go.GetComponent<Collider>();
            if (parts.Count == 0 && collider != null && collider.enabled && Touchable(go)) parts.Add("touch area");
            return parts.Count == 0 ? null : string.Join(", ", parts);
        }

        /// <summary>An object that takes clicks without showing anything of its own (an invisible button).</summary>
        private static bool Touchable(GameObject go)
        {
            return go.GetComponent<UIEventListener>() != null || go.GetComponent<UIButtonColor>() != null || go.GetComponent<UIEventTrigger>() != null;
        }
    }
}
