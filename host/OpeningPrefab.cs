// The start (host): the intro prefab "Prefabs/Opening" that the Title and Opening scenes spawn, as its prefab file
// held it: a StoryboardController with its Spine skeleton (off until the storyboard starts it; data
// Resources/Spine/opening.json) and its music source.
using UnityEngine;

namespace Host
{
    public static class OpeningPrefab
    {
        public const string Path = "Prefabs/Opening";

        /// <summary>Builds the prefab under the scene's prefab holder and registers it where the game loads it.</summary>
        public static StoryboardController Register()
        {
            GameObject root = Builder.Prefab("Opening");
            StoryboardController storyboard = Builder.Add<StoryboardController>(root);

            SkeletonAnimation skeleton = Builder.Child<SkeletonAnimation>("Storyboard", root);
            skeleton.skeletonDataAsset = Resources.Load("Spine/opening", typeof(SkeletonDataAsset)) as SkeletonDataAsset;
            skeleton.AnimationName = "opening";
            skeleton.loop = false;
            skeleton.enabled = false;

            AudioSource bgm = Builder.Child<AudioSource>("Bgm", root);
            bgm.clip = new AudioClip { name = "opening_bgm", length = 5f };
            bgm.playOnAwake = false;

            Builder.Set(storyboard, "animation", skeleton);
            Builder.Set(storyboard, "bgm", bgm);
            Resources.Register(Path, root);
            return storyboard;
        }
    }
}
