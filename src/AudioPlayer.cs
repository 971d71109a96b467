/*
 * Awake adds one AudioSource; playSound plays on it every clip whose name equals the argument, and
 * plays nothing when none matches.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {
    public static AudioPlayer instance;
    public AudioClip[] clips = new AudioClip[0];
    private AudioSource source;

    void Awake () {
        instance = this;
        source = gameObject.AddComponent<AudioSource>();
    }

    public void playSound (string name) {
        foreach (AudioClip clip in clips) {
            if (clip.name == name)
                source.PlayOneShot(clip);
        }
    }
}
