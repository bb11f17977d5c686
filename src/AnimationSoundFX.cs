/*
 * Instance wrapper that passes a sound name straight to SoundManager.PlaySoundFX.
 */
using UnityEngine;

public class AnimationSoundFX : MonoBehaviour
{
    public void PlaySoundFX(string name)
    {
        SoundManager.PlaySoundFX(name);
    }
}
