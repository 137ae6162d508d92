// Stand-in for the TabTale framework (not rebuilt): SoundManager keeps which clip plays on which layer and for how long (no sound here).
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public enum SoundLayer { Main }

    public class SoundManager
    {
        class Playing { public string clip; public SoundLayer layer; public bool loop; public float start, length; }

        readonly List<Playing> playing = new List<Playing>();

        // Every clip started, in order, for a test to read.
        public readonly List<string> Played = new List<string>();

        // Plays one clip picked at random from the list; a clip lasts as long as its AudioClip asset.
        public void PlaySound(List<string> clips, SoundLayer layer, bool loop)
        {
            if (clips == null || clips.Count == 0) return;
            string clip = clips[Random.Range(0, clips.Count)];
            var asset = Resources.Load<AudioClip>(clip);
            playing.Add(new Playing { clip = clip, layer = layer, loop = loop, start = Time.unscaledTime, length = asset != null ? asset.length : 0f });
            Played.Add(clip);
        }

        public bool IsClipPlaying(string clip, SoundLayer layer)
        {
            playing.RemoveAll(p => !p.loop && Time.unscaledTime - p.start >= p.length);
            return playing.Exists(p => p.clip == clip && p.layer == layer);
        }
    }
}
