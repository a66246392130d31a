using System.Collections;
using UnityEngine;

/// <summary>
/// Родительский класс для всех обработчиков состояний fsm
/// </summary>
public class BaseFSMStateHandler : MonoBehaviour {

    [SerializeField]
    protected AudioClipSettings stateClip;
    /// <summary>
    /// Created lazily on the first play or stop and then reused, so a stop matches the key used for
    /// playing.
    /// </summary>
    private AudioKey audioKey;
    
    /// <summary>
    /// Этот метод проигрывает звук при входе в состояние
    /// </summary>
    protected void PlayEnteredSound() {
        // With no clip assigned the state stays silent and no coroutine starts.
        if (stateClip.clip != null) {
            GenerateAudiokey();
            StartCoroutine(CR_PlayEnteredSound());
        }
    }

    /// <summary>
    /// Этот метод останавливает звук при входе в состояние
    /// </summary>
    public void StopEnteredSound() {
        if (stateClip.clip != null) {
            GenerateAudiokey();
            StopAllCoroutines();
            AudioManager.Instance.StopSoundClip(audioKey);
        }
        
    }

    private IEnumerator CR_PlayEnteredSound() {
        yield return new WaitForSeconds(stateClip.delay);
        AudioManager.Instance.PlaySound(audioKey, stateClip.volume, stateClip.pitch, stateClip.spatialBlend, stateClip.loop);
    }

    /// <summary>
    /// Метод создаёт ключ звука
    /// </summary>
    private void GenerateAudiokey() {
        // The key is built once per handler; changing stateClip.clip later does not update it.
        if (audioKey == null) {
            audioKey = new AudioKey() {
                clip = stateClip.clip,
                owner = this.gameObject
            };
        }    
    }
}
